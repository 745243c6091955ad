/*
 * A debug button that unloads unused assets and then runs a garbage collection.
 */
using System;
using UnityEngine;

public class Test9 : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 100), "GC"))
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
