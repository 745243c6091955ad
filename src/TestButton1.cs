/*
 * An EventTrigger whose empty OnPointerClick override skips the base class's click entries.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestButton1 : EventTrigger
{
    public override void OnPointerClick(PointerEventData eventData)
    {
    }
}
