/*
 * Turns pointer input on a UI area into map panning and zooming: a press records the pointer, each
 * drag moves the map by the change since the last event, scrolling zooms, and both refresh the
 * preview.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseNewCreativeMapControl : MonoBehaviour, IPointerDownHandler, IDragHandler, IScrollHandler
{
    public NewCreativeMap newCreativeMap;
    public float scrollSensibility = 1;

    Vector2 oldMousePosition;

    public void OnPointerDown(PointerEventData eventData)
    {

        oldMousePosition = Input.mousePosition;

    }

    public void OnDrag(PointerEventData eventData)
    {

        Vector2 direction = oldMousePosition - (Vector2)Input.mousePosition;
        oldMousePosition = Input.mousePosition;
        newCreativeMap.MoveMap(direction);
        newCreativeMap.UpdatePreview();

    }

    public void OnScroll(PointerEventData eventData)
    {
        newCreativeMap.Zoom(eventData.scrollDelta.y * scrollSensibility);
        newCreativeMap.UpdatePreview();
    }
}
