/*
 * A drop target that reparents the dragged object to itself and resets its position, unless the
 * object is already its child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestDropableGrid : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        GameObject go = eventData.pointerDrag;
        if (go.transform.parent != transform)
        {
            go.AddTo(gameObject).ResetPosition();
        }
    }
}
