// Plain stand-in for Unity: the host's part, driving frames, time and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace UnityEngine {
public static class Host {
  public static float step = 0.02f;
  public static bool mouseHeld; public static Vector3 mousePosition; public static int touchCount; public static bool pointerOverUI;
  internal static List<GameObject> all = new();
  internal static List<Behaviour> behs = new();
  internal static List<Coroutine> co = new();
  internal static bool down, up, held;
  public static void Frame() {
    Time.time += step; Time.deltaTime = step; Time.frameCount++;
    down = mouseHeld && !held; up = !mouseHeld && held; held = mouseHeld;
    foreach (var b in behs.ToArray()) if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call(2); }
    foreach (var b in behs.ToArray()) if (b.started && b.isActiveAndEnabled) b.Call(3);
    foreach (var c in co.ToArray())
      if (!c.done && c.wait is not WaitForEndOfFrame && (c.wait is Coroutine w ? w.done : c.frame < Time.frameCount)) c.Step();
    foreach (var b in behs.ToArray()) if (b.started && b.isActiveAndEnabled) b.Call(4);
    foreach (var c in co.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) c.Step();
    co.RemoveAll(c => c.done);
  }
  public static void Tap(Vector2 screenPos) {
    mousePosition = screenPos; mouseHeld = true; Frame();
    mouseHeld = false; Frame();
  }
  public static bool RunUntil(Func<bool> done, float seconds = 10) {
    var end = DateTime.UtcNow.AddSeconds(seconds);
    while (!done() && DateTime.UtcNow < end) { Frame(); Thread.Sleep(1); }
    return done();
  }
  public static void Clear() {
    foreach (var g in all.Where(g => g.transform.parent is null).ToArray()) Object.Destroy(g);
  }
}
public static class Time {
  public static float time { get; internal set; }
  public static float deltaTime { get; internal set; }
  /// <summary>
  /// This returns the simulated game time, unlike Unity, where it is real elapsed time that does
  /// not depend on frames.
  /// </summary>
  public static float realtimeSinceStartup => time;
  public static int frameCount { get; internal set; }
}
public static class Input {
  /// <summary>
  /// Only button 0 is modelled, so buttons 1 and 2 always read as up in this stub, unlike Unity.
  /// </summary>
  public static bool GetMouseButton(int b) => b == 0 && Host.mouseHeld;
  public static bool GetMouseButtonDown(int b) => b == 0 && Host.down;
  public static bool GetMouseButtonUp(int b) => b == 0 && Host.up;
  public static Vector3 mousePosition => Host.mousePosition;
  public static int touchCount => Host.touchCount;
}
public static class Screen {
  public static int width = 720, height = 1280;
}
public static class GUI {
  public static bool Button(Rect r, string text) =>
    Input.GetMouseButtonUp(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
}
public static class Debug {
  public static void Log(object m) => Console.Out.WriteLine(m);
  public static void LogWarning(object m) => Console.Out.WriteLine("Warning: " + m);
  public static void LogError(object m) => Console.Out.WriteLine("Error: " + m);
  public static void LogException(Exception e) => LogError(e);
  public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
}
public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
public static class Application {
  /// <summary>
  /// The value is fixed here, not the platform the code is really running on.
  /// </summary>
  public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
  public static string version => "1.0";
}
}
