/*
 * Helpers for building UI GameObjects that carry a RectTransform, and for reparenting, ordering,
 * moving and destroying them; most return the GameObject so calls can be chained.
 */
using UnityEngine;

/// <summary>
/// Builds UI objects and moves GameObjects in the tree.
/// </summary>
public static class VisualUtils
{
    public static GameObject NewUIObj(string name)
    {
        return new GameObject(name, typeof(RectTransform));
    }

    public static GameObject NewUIObj<T>(this string name) where T : Component
    {
        return new GameObject(name, typeof(RectTransform), typeof(T));
    }

    /// <summary>
    /// Parents go under parent, keeping its local values; resetPosition puts it on the parent's origin.
    /// </summary>
    public static GameObject AddTo(this GameObject go, GameObject parent, bool resetPosition = false)
    {
        // With worldPositionStays false, the local position, rotation and scale stay as they were,
        // so the object moves along with its new parent.
        go.transform.SetParent(parent.transform, false);
        return resetPosition ? go.ResetPosition() : go;
    }

    public static GameObject ToTop(this GameObject go)
    {
        // uGUI draws siblings in hierarchy order, so the last sibling is drawn on top of the
        // others.
        go.transform.SetAsLastSibling();
        return go;
    }

    public static GameObject Offset(this GameObject go, Vector3 offset)
    {
        go.transform.localPosition += offset;
        return go;
    }

    public static GameObject MoveTo(this GameObject go, Vector3 localPosition)
    {
        go.transform.localPosition = localPosition;
        return go;
    }

    public static GameObject ResetPosition(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    public static void RemoveSelf(this GameObject go)
    {
        // Destroy takes effect after the current Update loop, so the object still exists for the
        // rest of this frame.
        Object.Destroy(go);
    }

    public static RectTransform GetRectTrans(this GameObject go)
    {
        // This is null when the transform is not a RectTransform, for example on a GameObject made
        // with new GameObject(name).
        return go.transform as RectTransform;
    }
}
