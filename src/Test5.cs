/*
 * A debug button that calls SGGame.Ins.Reload when pressed.
 */
using UnityEngine;

public class Test5 : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(300, 300, 100, 50), "测试"))
        {
            SGGame.Ins.Reload();
        }
    }
}
