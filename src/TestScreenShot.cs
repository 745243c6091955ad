/*
 * Captures the screen area under this object's RectTransform after a GUI button press and shows it
 * as a new Image child. The button only sets a flag. The Start coroutine checks that flag after
 * each WaitForEndOfFrame, when the frame is finished and ReadPixels can copy it. OnRenderImage
 * logs a line each time it is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestScreenShot : MonoBehaviour
{
    private bool needScreenShot;

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 50), "截屏"))
        {
            needScreenShot = true;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Debug.Log("-------------------");
    }

    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (needScreenShot)
            {
                needScreenShot = false;

                RectTransform trans = gameObject.GetRectTrans();
                Vector3[] corners = new Vector3[4];
                trans.GetWorldCorners(corners);
                // The bottom-left and top-right world corners are used directly as pixel
                // coordinates for the capture rectangle.
                Rect rect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
                Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                tex.ReadPixels(rect, 0, 0, false);
                tex.Apply();
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

                var image = "sss".NewUIObj<Image>().AddTo(gameObject).GetComponent<Image>();
                image.sprite = s;
                image.SetNativeSize();
                // The image is then forced to 720 by 1280, whatever size was captured.
                image.gameObject.GetRectTrans().sizeDelta = new Vector2(720, 1280);
            }
        }
    }
}
