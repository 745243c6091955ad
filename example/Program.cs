// The host's part, which a Unity scene and the engine do in the game: it builds the scene, adds
// SGGame and runs frames in real time, the log going to the console.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        foreach (var name in new[] { "WorldRoot", "ContentRoot", "ContentUpRoot", "PopRoot", "GuideRoot", "InfoRoot" })
        {
            var root = new GameObject(name, typeof(RectTransform));
            root.transform.SetParent(canvas.transform, false);
            var rt = (RectTransform)root.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
        }
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("SGGame", typeof(SGGame));
    }
}

public static class Program
{
    /// <summary>
    /// Runs for the given seconds (60 by default); after 5 seconds it presses Test5's button, which reloads the game.
    /// </summary>
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 60;
        Scene.Build();
        new GameObject("Test5", typeof(Test5));
        var clock = Stopwatch.StartNew();
        bool pressed = false;
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (!pressed && clock.Elapsed.TotalSeconds > 5)
            {
                pressed = true;
                Host.Tap(new Vector2(350, Screen.height - 325));
            }
            Host.Frame();
            Thread.Sleep((int)(Host.step * 1000));
        }
    }
}
