/*
 * A debug button that logs the names of all fonts installed on the OS in one line, each followed
 * by a comma.
 */
using System.Text;
using UnityEngine;

public class Test7 : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 50), "测试"))
        {
            string[] fonts = Font.GetOSInstalledFontNames();
            StringBuilder s = new StringBuilder();
            foreach (var item in fonts)
            {
                s.Append(item);
                s.Append(",");
            }
            Debug.Log(s.ToString());
        }
    }
}
