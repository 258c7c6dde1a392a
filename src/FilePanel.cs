/*
 * A file-browser row that tints all its images and texts with the highlight colors while the
 * pointer is over it, and with the normal colors otherwise, starting from normal in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class FilePanel : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IScrollHandler
{

    public Color normalImageColor;
    public Color highlightImageColor;
    public Color normalTextColor;
    public Color highlightTextColor;
    public Image[] images;
    public Text[] texts;

    void Awake()
    {
        SetColor(normalImageColor,normalTextColor);
    }

    /// <summary>
    /// Click, down, up and select are handled with empty methods; FileBrowser attaches the row's
    /// click action through an EventTrigger on the same object.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetColor(highlightImageColor, highlightTextColor);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetColor(normalImageColor, normalTextColor);
    }

    public void OnSelect(BaseEventData eventData)
    {
    }

    /// <summary>
    /// Because this row handles scroll events, they stop here, so they are passed on by SendMessage
    /// to the object three levels up.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        //Send message for scroll
        transform.parent.parent.parent.SendMessage("OnScroll",eventData);
    }

    //Set color
    private void SetColor(Color ci,Color ct)
    {
        foreach(Image value in images)
        {
            value.color = ci;
        }
        foreach (Text value in texts)
        {
            value.color = ct;
        }
    }
}
