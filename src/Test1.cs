/*
 * A debug button that logs the screen position of the object named BaseBtn, using the camera of
 * the object named Canvas.
 */
using FF.Worker;
using UnityEngine;

public class Test1 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 200, 100, 50), "测试"))
        {
            Canvas c = GameObject.Find("Canvas").GetComponent<Canvas>();
            RectTransform rtrans = GameObject.Find("BaseBtn").GetRectTrans();
            Debug.Log(RectTransformUtility.WorldToScreenPoint(c.worldCamera, rtrans.position));
        }
    }
}
