// Plain stand-in for Unity: transforms (no scale).
using System;
using System.Collections.Generic;
namespace UnityEngine {
public class Transform : Component {
  internal Transform p;
  internal List<Transform> kids = new();
  internal Vector3 lp;
  internal Quaternion lr = Quaternion.identity;
  internal Transform() { }
  public Transform parent { get => p; set => SetParent(value, true); }
  public void SetParent(Transform p) => SetParent(p, true);
  public void SetParent(Transform np, bool worldPositionStays) {
    Vector3 wp = position; Quaternion wr = rotation;
    p?.kids.Remove(this);
    p = np; np?.kids.Add(this);
    if (worldPositionStays) { position = wp; rotation = wr; }
    go.RefreshTree();
  }
  public int childCount => kids.Count;
  public Transform GetChild(int i) => kids[i];
  public void SetAsLastSibling() { if (p is not null) { p.kids.Remove(this); p.kids.Add(this); } }
  public virtual Vector3 localPosition { get => lp; set => lp = value; }
  public Quaternion localRotation { get => lr; set => lr = value; }
  public Vector3 position {
    get => p is null ? localPosition : p.TransformPoint(localPosition);
    set => localPosition = p is null ? value : p.InverseTransformPoint(value);
  }
  public Quaternion rotation {
    get => p is null ? lr : p.rotation * lr;
    set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value;
  }
  public Vector3 eulerAngles {
    get {
      var q = rotation;
      static float D(double r) => ((float)r * 180 / Mathf.PI + 360) % 360;
      return new(D(Math.Asin(Mathf.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1))),
        D(Math.Atan2(2 * (q.x * q.z + q.w * q.y), 1 - 2 * (q.x * q.x + q.y * q.y))),
        D(Math.Atan2(2 * (q.x * q.y + q.w * q.z), 1 - 2 * (q.x * q.x + q.z * q.z))));
    }
    set => rotation = Quaternion.Euler(value);
  }
  public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
  public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
  public void Translate(Vector3 v) => position += rotation * v;
  /// <summary>
  /// Points map by rotation and position only, unlike Unity's TransformPoint, which also applies
  /// lossyScale.
  /// </summary>
  public Vector3 TransformPoint(Vector3 v) => position + rotation * v;
  public Vector3 InverseTransformPoint(Vector3 v) => Quaternion.Inverse(rotation) * (v - position);
}
public class RectTransform : Transform {
  public Vector2 anchorMin = new(.5f, .5f), anchorMax = new(.5f, .5f), pivot = new(.5f, .5f), sizeDelta = new(100, 100), anchoredPosition;
  internal RectTransform() { }
  Rect PR => p is RectTransform r ? r.rect : default;
  Vector2 Anchor { get { var r = PR; return r.min + r.size * (anchorMin + (anchorMax - anchorMin) * pivot); } }
  public Rect rect {
    get {
      var s = PR.size * (anchorMax - anchorMin) + sizeDelta;
      return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
    }
  }
  public override Vector3 localPosition {
    get { var v = Anchor + anchoredPosition; return new Vector3(v.x, v.y, lp.z); }
    set { anchoredPosition = (Vector2)value - Anchor; lp.z = value.z; }
  }
  public void GetWorldCorners(Vector3[] c) {
    var r = rect; Vector2 a = r.min, b = r.max;
    c[0] = TransformPoint(a); c[1] = TransformPoint(new Vector2(a.x, b.y));
    c[2] = TransformPoint(b); c[3] = TransformPoint(new Vector2(b.x, a.y));
  }
}
}
