// Plain stand-in for Unity: assets, JSON, audio, canvas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace UnityEngine {
/// <summary>
/// isDone is fixed at true in this stub, unlike Unity, where it stays false until the operation has
/// finished.
/// </summary>
public class AsyncOperation { public bool isDone => true; }
public static class Resources {
  static readonly Dictionary<string, Object> cache = new();
  public static T Load<T>(string path) where T : Object {
    if (cache.TryGetValue(path, out var o)) return o as T;
    var d = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
    var f = Directory.Exists(d) ? Directory.GetFiles(d, Path.GetFileName(path) + ".*").Where(x => !x.EndsWith(".meta")).Min() : null;
    if (f == null) return null;
    var b = File.ReadAllBytes(f);
    Object r = typeof(T) == typeof(AudioClip) ? new AudioClip { len = WavLength(b) }
      : typeof(T).IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { bytes = b } : null;
    if (r == null) return null;
    r.name = Path.GetFileName(path);
    return (T)(cache[path] = r);
  }
  static float WavLength(byte[] b) {
    int rate = 0;
    for (int i = 12; i + 8 <= b.Length;) {
      string id = Encoding.ASCII.GetString(b, i, 4);
      int n = (int)Math.Min(BitConverter.ToUInt32(b, i + 4), (uint)(b.Length - i - 8));
      if (id == "fmt " && n >= 12) rate = BitConverter.ToInt32(b, i + 16);
      if (id == "data") return rate > 0 ? (float)n / rate : 0;
      i += 8 + n + (n & 1);
    }
    return 0;
  }
  public static void UnloadAsset(Object o) {
    foreach (var k in cache.Keys.ToList()) if (ReferenceEquals(cache[k], o)) cache.Remove(k);
  }
  /// <summary>
  /// This stub drops every cached asset at once and returns a finished operation, while Unity
  /// unloads only assets that nothing references and finishes over later frames.
  /// </summary>
  public static AsyncOperation UnloadUnusedAssets() { cache.Clear(); return new(); }
}
public class TextAsset : Object {
  public byte[] bytes { get; internal set; }
  public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
}
public static class JsonUtility {
  class Fields : DefaultContractResolver {
    protected override List<MemberInfo> GetSerializableMembers(Type t) => SerializedFields(t).ToList<MemberInfo>();
    protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms) {
      var p = base.CreateProperty(m, ms);
      p.Readable = p.Writable = true;
      return p;
    }
  }
  // The fields Unity serializes: public or [SerializeField], not readonly or [NonSerialized]; base types' first.
  internal static List<FieldInfo> SerializedFields(Type t) {
    var l = new List<FieldInfo>();
    for (var b = t; b != null && b != typeof(object); b = b.BaseType)
      l.InsertRange(0, b.GetFields(Component.DF).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
        && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
    return l;
  }
  static readonly JsonSerializerSettings set = new() { ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace };
  public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Formatting.None, set);
  public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, set);
  public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, set);
}
public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
public class AudioClip : Object {
  internal float len;
  public float length => len;
  public AudioDataLoadState loadState { get; private set; }
  public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
}
public class AudioSource : Behaviour {
  bool on; float t0;
  public AudioClip clip;
  public bool mute;
  public bool isPlaying => on && clip && Time.time < t0 + clip.length;
  public void Play() { on = true; t0 = Time.time; }
  public void Stop() => on = false;
}
public enum TextureFormat { RGB24, RGBA32 }
public class Texture2D : Object {
  public int width { get; }
  public int height { get; }
  public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
  /// <summary>
  /// The body is empty in this stub, so no pixels are copied, unlike Unity, which reads them from
  /// the active render target into the texture.
  /// </summary>
  public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
  /// <summary>
  /// This does nothing in the stub, unlike Unity, which uploads the texture's pixel changes to the
  /// GPU.
  /// </summary>
  public void Apply() { }
}
public class RenderTexture : Object { }
public class Sprite : Object {
  public Rect rect { get; private set; }
  public Texture2D texture { get; private set; }
  public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { texture = texture, rect = rect };
}
public class Font : Object {
  static readonly string[] ext = { ".ttf", ".otf", ".ttc", ".pfb", ".woff" };
  public static string[] GetOSInstalledFontNames() =>
    new[] { "/usr/share/fonts", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") }
    .Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*", new EnumerationOptions { RecurseSubdirectories = true }))
    .Where(f => ext.Contains(Path.GetExtension(f).ToLowerInvariant())).Select(Path.GetFileNameWithoutExtension)
    .Distinct().OrderBy(s => s, StringComparer.Ordinal).ToArray();
}
public class Camera : Behaviour { }
public class Canvas : Behaviour {
  public Camera worldCamera;
  void Awake() {
    if (transform is RectTransform rt) {
      rt.sizeDelta = new(Screen.width, Screen.height);
      rt.position = new(Screen.width / 2f, Screen.height / 2f, 0);
    }
  }
}
public class CanvasGroup : Behaviour {
  public float alpha = 1;
  public bool blocksRaycasts = true, interactable = true;
}
public static class RectTransformUtility {
  /// <summary>
  /// The camera is ignored and the point's x and y come back unchanged, unlike Unity, which
  /// projects the world point through the camera.
  /// </summary>
  public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;
}
}
