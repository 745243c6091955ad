// Plain stand-in for Unity: event system and pointer events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using static UnityEngine.EventSystems.EventTriggerType;
namespace UnityEngine.EventSystems {
public class UIBehaviour : MonoBehaviour { }
public class EventSystem : UIBehaviour {
  public static EventSystem current { get; set; }
  void OnEnable() => current = this;
  void OnDisable() { if (current == this) current = null; }
  /// <summary>
  /// This reads a flag that the host sets directly, instead of checking what lies under the pointer
  /// as Unity does.
  /// </summary>
  public bool IsPointerOverGameObject() => Host.pointerOverUI;
}
/// <summary>
/// The EventSystem argument is dropped in this stub, unlike Unity, which keeps it on the event
/// data.
/// </summary>
public class BaseEventData { public BaseEventData(EventSystem es) { } }
public class PointerEventData : BaseEventData {
  public GameObject pointerPress, pointerDrag;
  public Vector2 position, delta;
  public PointerEventData(EventSystem es) : base(es) { }
}
public class AxisEventData : BaseEventData {
  public Vector2 moveVector;
  public AxisEventData(EventSystem es) : base(es) { }
}
public interface IEventSystemHandler { }
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData d); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData d); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData d); }
public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData d); }
public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData d); }
public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData d); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData d); }
public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData d); }
public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData d); }
public static class ExecuteEvents {
  public delegate void EventFunction<T1>(T1 handler, BaseEventData d);
  static PointerEventData P(BaseEventData d) => (PointerEventData)d;
  public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(P(d));
  public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(P(d));
  public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(P(d));
  public static readonly EventFunction<IScrollHandler> scrollHandler = (h, d) => h.OnScroll(P(d));
  public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove((AxisEventData)d);
  public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(P(d));
  public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(P(d));
  public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(P(d));
  public static readonly EventFunction<IDropHandler> dropHandler = (h, d) => h.OnDrop(P(d));
  public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler {
    bool any = false;
    if (target && target.activeInHierarchy)
      foreach (var c in target.comps.ToArray())
        if (c is T h && (c is not Behaviour b || b.isActiveAndEnabled)) {
          any = true;
          try { f(h, data); } catch (Exception e) { Debug.LogException(e); }
        }
    return any;
  }
}
public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }
/// <summary>
/// Only nine of the trigger types reach Run here. Entries for PointerEnter, PointerExit,
/// UpdateSelected, Select, Deselect, InitializePotentialDrag, Submit and Cancel never fire, unlike
/// in Unity's EventTrigger.
/// </summary>
public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IScrollHandler,
  IMoveHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {
  public class TriggerEvent : UnityEvent<BaseEventData> { }
  public class Entry {
    public EventTriggerType eventID;
    public TriggerEvent callback = new();
  }
  public List<Entry> triggers = new();
  void Run(EventTriggerType id, BaseEventData d) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback?.Invoke(d); }
  public virtual void OnPointerDown(PointerEventData d) => Run(PointerDown, d);
  public virtual void OnPointerUp(PointerEventData d) => Run(PointerUp, d);
  public virtual void OnPointerClick(PointerEventData d) => Run(PointerClick, d);
  public virtual void OnScroll(PointerEventData d) => Run(Scroll, d);
  public virtual void OnMove(AxisEventData d) => Run(Move, d);
  public virtual void OnBeginDrag(PointerEventData d) => Run(BeginDrag, d);
  public virtual void OnDrag(PointerEventData d) => Run(Drag, d);
  public virtual void OnEndDrag(PointerEventData d) => Run(EndDrag, d);
  public virtual void OnDrop(PointerEventData d) => Run(Drop, d);
}
}
