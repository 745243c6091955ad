// Plain stand-in for Unity's engine: object tree and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
public class Object {
  internal bool dead, dying;
  public virtual string name { get; set; }
  internal virtual void Kill() { }
  /// <summary>
  /// Destruction takes effect at once here, so the object tests false right after the call, unlike
  /// Unity, which destroys it at the end of the frame. A Transform is skipped silently, where Unity
  /// logs an error.
  /// </summary>
  public static void Destroy(Object o) {
    if (!o || o.dying || o is Transform) return;
    o.dying = true; o.Kill(); o.dead = true;
  }
  /// <summary>
  /// The body is empty here, while Unity moves the object into a scene that survives scene loads.
  /// </summary>
  public static void DontDestroyOnLoad(Object o) { }
  public static implicit operator bool(Object o) => o is not null && !o.dead;
  public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
  public static bool operator !=(Object a, Object b) => !(a == b);
  /// <summary>
  /// This gives the bare name, unlike Unity, which appends the type in brackets.
  /// </summary>
  public override string ToString() => name;
}
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public class GameObject : Object {
  internal List<Component> comps = new();
  Transform t;
  bool act = true;
  public Transform transform => t;
  public bool activeSelf => act;
  public bool activeInHierarchy => act && !dead && (t.p is null || t.p.go.activeInHierarchy);
  public GameObject(string name) : this(name, new Type[0]) { }
  public GameObject(string name, params Type[] components) {
    this.name = name;
    t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
    t.go = this; comps.Add(t); Host.all.Add(this);
    foreach (var c in components) if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
  }
  public void SetActive(bool v) { if (act != v) { act = v; RefreshTree(); } }
  internal void RefreshTree() {
    foreach (var c in comps.ToArray()) c.Refresh();
    foreach (var k in t.kids.ToArray()) k.go.RefreshTree();
  }
  public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
  public Component AddComponent(Type type) {
    for (var b = type; b != null; b = b.BaseType)
      foreach (RequireComponent r in b.GetCustomAttributes(typeof(RequireComponent), false))
        if (GetComponent(r.type) is null) AddComponent(r.type);
    if (typeof(Transform).IsAssignableFrom(type)) {
      if (type == typeof(RectTransform) && t is not RectTransform) {
        var o = t; var n = new RectTransform { go = this, p = o.p, kids = o.kids, lr = o.lr };
        if (o.p is not null) o.p.kids[o.p.kids.IndexOf(o)] = n;
        foreach (var k in n.kids) k.p = n;
        comps[0] = t = n; n.localPosition = o.localPosition; o.dead = true;
      }
      return t;
    }
    var c = (Component)Activator.CreateInstance(type, true);
    c.go = this; comps.Add(c);
    // As Unity's serializer does, serialized lists and arrays of a new component start empty.
    foreach (var f in JsonUtility.SerializedFields(type))
      if (f.GetValue(c) is null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
        f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
    if (c is Behaviour h) Host.behs.Add(h);
    c.Refresh();
    return c;
  }
  public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
  public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
  public T GetComponentInParent<T>() {
    for (var x = t; x is not null; x = x.p) if (x.go.GetComponent(typeof(T)) is Component c) return (T)(object)c;
    return default;
  }
  public static GameObject Find(string name) => Host.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
  public void BroadcastMessage(string method, SendMessageOptions o) => BroadcastMessage(method, null, o);
  public void BroadcastMessage(string method, object arg, SendMessageOptions o) {
    if (!Send(method, arg) && o == SendMessageOptions.RequireReceiver)
      Debug.LogError(method + " has no receiver");
  }
  bool Send(string m, object arg) {
    bool any = false;
    foreach (var c in comps.ToArray().OfType<MonoBehaviour>()) {
      MethodInfo f = null;
      for (var b = c.GetType(); b != null && f == null; b = b.BaseType)
        f = b.GetMethods(Component.DF).FirstOrDefault(x => x.Name == m && x.GetParameters().Length < 2);
      if (f == null) continue;
      any = true;
      try { f.Invoke(c, f.GetParameters().Length == 1 ? new[] { arg } : null); }
      catch (Exception e) { Debug.LogException(e.InnerException ?? e); }
    }
    foreach (var k in t.kids.ToArray()) if (k.go.activeInHierarchy) any |= k.go.Send(m, arg);
    return any;
  }
  internal override void Kill() {
    foreach (var c in comps.ToArray()) if (c != t) Destroy(c);
    foreach (var k in t.kids.ToArray()) Destroy(k.go);
    t.p?.kids.Remove(t); t.p = null;
    Host.all.Remove(this); t.dead = true;
  }
}
public class Component : Object {
  internal const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, DF = BF | BindingFlags.DeclaredOnly;
  /// <summary>
  /// LateUpdate and FixedUpdate are not in this list, so those methods on components never run in
  /// this stub, unlike in Unity.
  /// </summary>
  static readonly string[] magic = { "Awake", "OnEnable", "Start", "Update", "OnGUI", "OnDisable", "OnDestroy" };
  static readonly Dictionary<Type, MethodInfo[]> cache = new();
  internal GameObject go;
  internal bool awoken, live, started;
  public GameObject gameObject => go;
  public Transform transform => go.transform;
  public override string name { get => go.name; set => go.name = value; }
  public T GetComponent<T>() => go.GetComponent<T>();
  public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
  public void BroadcastMessage(string method, SendMessageOptions o) => go.BroadcastMessage(method, o);
  public void BroadcastMessage(string method, object arg, SendMessageOptions o) => go.BroadcastMessage(method, arg, o);
  internal void Call(int i) {
    var ty = GetType();
    if (!cache.TryGetValue(ty, out var ms)) {
      cache[ty] = ms = new MethodInfo[7];
      for (int k = 0; k < 7; k++)
        for (var b = ty; b != null && ms[k] == null; b = b.BaseType)
          ms[k] = b.GetMethod(magic[k], DF, null, Type.EmptyTypes, null);
    }
    if (ms[i] == null) return;
    try { if (ms[i].Invoke(this, null) is IEnumerator e && i == 2 && this is MonoBehaviour m) m.StartCoroutine(e); }
    catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
  }
  internal void Refresh() {
    if (dead || dying) return;
    bool a = go.activeInHierarchy;
    if (a && !awoken) { awoken = true; Call(0); }
    bool on = go.activeInHierarchy && (this is not Behaviour b || b.en);
    if (!a) foreach (var c in Host.co) if (c.owner == this) c.done = true;
    if (on != live) { live = on; Call(on ? 1 : 5); }
  }
  internal override void Kill() {
    go.comps.Remove(this);
    if (live) { live = false; Call(5); }
    if (awoken) Call(6);
    if (this is Behaviour b) Host.behs.Remove(b);
  }
}
public class Behaviour : Component {
  internal bool en = true;
  public bool enabled { get => en; set { if (en != value) { en = value; Refresh(); } } }
  public bool isActiveAndEnabled => en && !dead && go.activeInHierarchy;
}
public class MonoBehaviour : Behaviour {
  public Coroutine StartCoroutine(IEnumerator routine) {
    var c = new Coroutine { e = routine, owner = this };
    Host.co.Add(c); c.Step();
    return c;
  }
}
public class Coroutine {
  internal IEnumerator e;
  internal MonoBehaviour owner;
  internal bool done;
  internal object wait;
  internal int frame;
  internal void Step() {
    while (!done) {
      bool more = false;
      if (owner && owner.gameObject.activeInHierarchy)
        try { more = e.MoveNext(); } catch (Exception x) { Debug.LogException(x); }
      if (!more) { done = true; return; }
      var y = e.Current;
      if (y is IEnumerator ie) y = owner.StartCoroutine(ie);
      if (y is Coroutine c && c.done) continue;
      wait = y; frame = Time.frameCount; return;
    }
  }
}
public class WaitForEndOfFrame { }
public class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute { internal Type type; public RequireComponent(Type t) { type = t; } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
