// Plain stand-in for Unity: UI components and UnityEvent.
using System.Collections.Generic;
using UnityEngine.EventSystems;
namespace UnityEngine.UI {
public class Graphic : UIBehaviour { }
public class Image : Graphic {
  public Sprite sprite;
  public void SetNativeSize() { if (sprite && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size; }
}
public class Selectable : UIBehaviour {
  public bool interactable = true;
  public bool IsInteractable() {
    if (!interactable || !isActiveAndEnabled) return false;
    for (var t = transform; t is not null; t = t.parent)
      if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
    return true;
  }
}
public class Button : Selectable { }
/// <summary>
/// This canvas scaler only stores its mode and reference resolution and scales nothing, unlike
/// Unity's, which resizes the canvas from them.
/// </summary>
public class CanvasScaler : UIBehaviour {
  public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
  public ScaleMode uiScaleMode;
  public Vector2 referenceResolution = new(800, 600);
}
public class GraphicRaycaster : UIBehaviour { }
}
namespace UnityEngine.Events {
public delegate void UnityAction<T0>(T0 arg0);
public class UnityEvent<T0> {
  readonly List<UnityAction<T0>> calls = new();
  public void AddListener(UnityAction<T0> call) => calls.Add(call);
  public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
}
}
