/*
 * Stretches t3 into a line from t1 to t2 each frame. It moves t3 to t1's anchored position, sets
 * its width to the distance between them, and rotates it by their direction's Atan2 angle in
 * degrees. Nothing happens until t1 and t2 are set.
 */
using UnityEngine;

public class Test6 : MonoBehaviour
{
    public RectTransform t1;
    public RectTransform t2;
    public RectTransform t3;

    void Update()
    {
        if (t1 == null || t2 == null)
        {
            return;
        }

        Vector2 str = t1.anchoredPosition;
        Vector2 end = t2.anchoredPosition;

        Vector2 dir = end - str;
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;

        t3.anchoredPosition = str;
        Vector2 size = t3.sizeDelta;
        size.x = Vector2.Distance(str, end);
        t3.sizeDelta = size;

        t3.eulerAngles = new Vector3(0, 0, angle);
    }
}
