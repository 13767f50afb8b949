using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class StoppableScrollRect : ScrollRect
{
    public bool interruptDragging;

    /// <summary>
    /// Handling for when the content is being dragged.
    /// </summary>
    /// <param name="eventData">Current event.</param>
    public override void OnDrag(PointerEventData eventData)
    {
        // Drags are ignored while interruptDragging is set or while two or more fingers touch, so
        // pinch gestures don't scroll.
        if(!interruptDragging && Input.touchCount <2)
             base.OnDrag(eventData);
    }
}
