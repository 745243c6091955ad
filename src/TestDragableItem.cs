/*
 * A draggable UI item. On drag start it stops blocking raycasts so a drop target underneath can
 * receive the drop, and it records its parent and position. During the drag it moves by the
 * pointer delta times a scale factor. At the end it blocks raycasts again and snaps back if no
 * drop handler reparented it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestDragableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Transform mStartParent;
    private Vector3 mStartPosition;
    private float mFactor = 1;

    public void OnBeginDrag(PointerEventData eventData)
    {
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        mStartParent = transform.parent;
        mStartPosition = transform.position;
        var sc = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
        if (sc.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize)
        {
            // Converts screen pixels into reference units: a reference width of 720 on a 1440-wide
            // screen gives 0.5.
            mFactor = sc.referenceResolution.x / Screen.width;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.localPosition += (Vector3)(eventData.delta * mFactor);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        if (transform.parent == mStartParent)
        {
            transform.position = mStartPosition;
        }
        mStartParent = null;
    }
}
