/*
 * UI controller for an eight-color palette: a hue/lightness picker image, a saturation slider and
 * R/G/B sliders, all editing the selected PaleteCollor. Every input writes into the selected color
 * through its properties, pushes the recomputed values back to the other controls, and tints the
 * matching swatch button. Sliders are refreshed through properties that detach onValueChanged
 * while the value is set, so code-driven refreshes do not fire the slider listeners. The
 * generator's Saturation follows the selected color's saturation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PalleteControl : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    public ProceduralPalleteGenerator proceduralPalleteGenerator;

    public RectTransform paleteImageRectTransform;
    public Transform palleteCursor;

    public Slider sSlider;
    public Slider rSlider;
    public Slider gSlider;
    public Slider bSlider;

    public Text sValueText;
    public Text rValueText;
    public Text gValueText;
    public Text bValueText;

    /// <summary>
    /// Index into both colors and collorsButtons, from 0 to 7.
    /// </summary>
    private int actualCollorIndex;

    public Image[] collorsButtons = new Image[8];
    /// <summary>
    /// Awake seeds these from the button tints, so collorsButtons needs at least as many entries as
    /// colors.
    /// </summary>
    PaleteCollor[] colors = new PaleteCollor[8];

    /// <summary>
    /// The slider works in percent. The setter truncates, so 0.456 shows as 45.
    /// </summary>
    public float SaturationSlider
    {
        get
        {
            return sSlider.value / 100;
        }
        set
        {
            // The live listeners are parked in clickEvent while an empty event is installed, then
            // restored after the value is set.
            Slider.SliderEvent clickEvent = new Slider.SliderEvent();
            Slider.SliderEvent dummyEvent = new Slider.SliderEvent();

            clickEvent = sSlider.onValueChanged;
            sSlider.onValueChanged = dummyEvent;

            int sV = (int)(value * 100);
            sSlider.value = sV;
            sValueText.text = "" + sV;

            sSlider.onValueChanged = clickEvent;
        }
    }

    /// <summary>
    /// The getter casts the slider value to byte, which truncates any fraction.
    /// </summary>
    public byte RedSlider
    {
        get
        {
            return (byte)rSlider.value;
        }
        set
        {
            Slider.SliderEvent clickEvent = new Slider.SliderEvent();
            Slider.SliderEvent dummyEvent = new Slider.SliderEvent();

            clickEvent = rSlider.onValueChanged;
            rSlider.onValueChanged = dummyEvent;

            rSlider.value = value;
            rValueText.text = "" + value;

            rSlider.onValueChanged = clickEvent;
        }
    }

    public byte GreenSlider
    {
        get
        {
            return (byte)gSlider.value;
        }
        set
        {
            Slider.SliderEvent clickEvent = new Slider.SliderEvent();
            Slider.SliderEvent dummyEvent = new Slider.SliderEvent();

            clickEvent = gSlider.onValueChanged;
            gSlider.onValueChanged = dummyEvent;

            gSlider.value = value;
            gValueText.text = "" + value;

            gSlider.onValueChanged = clickEvent;
        }
    }

    public byte BlueSlider
    {
        get
        {
            return (byte)bSlider.value;
        }
        set
        {
            Slider.SliderEvent clickEvent = new Slider.SliderEvent();
            Slider.SliderEvent dummyEvent = new Slider.SliderEvent();

            clickEvent = bSlider.onValueChanged;
            bSlider.onValueChanged = dummyEvent;

            bSlider.value = value;
            bValueText.text = "" + value;

            bSlider.onValueChanged = clickEvent;
        }
    }

    /// <summary>
    /// Refreshes the cursor, generator and every slider from the newly selected color. It does not
    /// move the swatch highlight; the Up and Down methods do that.
    /// </summary>
    public int ActualCollorIndex
    {
        get
        {
            return actualCollorIndex;
        }
        set
        {
            actualCollorIndex = value;
            SetCursor(palleteCollor.PalletePosition);
            proceduralPalleteGenerator.Saturation = palleteCollor.Saturation;
            SaturationSlider = palleteCollor.Saturation;
            RedSlider = palleteCollor.Color.r;
            GreenSlider = palleteCollor.Color.g;
            BlueSlider = palleteCollor.Color.b;
        }
    }

    public void ActualCollorIndexUp()
    {
        // Wraps from 7 to 0, and Down wraps from 0 to 7. The first child of each swatch button is
        // active only on the selected one. SetColor0 through SetColor7 do not update these
        // children.
        ActualCollorIndex = actualCollorIndex + 1 < colors.Length ? actualCollorIndex + 1 : 0;
        for (int i = 0; i < collorsButtons.Length; i++)
        {
            collorsButtons[i].transform.GetChild(0).gameObject.SetActive(i == ActualCollorIndex);
        }
    }

    public void ActualCollorIndexDown()
    {
        ActualCollorIndex = actualCollorIndex - 1 >= 0 ? actualCollorIndex - 1 : colors.Length - 1;
        for (int i = 0; i < collorsButtons.Length; i++)
        {
            collorsButtons[i].transform.GetChild(0).gameObject.SetActive(i == ActualCollorIndex);
        }
    }

    public PaleteCollor palleteCollor
    {
        get
        {
            return colors[actualCollorIndex];
        }
        set
        {
            colors[actualCollorIndex] = value;
        }
    }

    public void SetColor0()
    {
        ActualCollorIndex = 0;
    }
    public void SetColor1()
    {
        ActualCollorIndex = 1;
    }
    public void SetColor2()
    {
        ActualCollorIndex = 2;
    }
    public void SetColor3()
    {
        ActualCollorIndex = 3;
    }
    public void SetColor4()
    {
        ActualCollorIndex = 4;
    }
    public void SetColor5()
    {
        ActualCollorIndex = 5;
    }
    public void SetColor6()
    {
        ActualCollorIndex = 6;
    }
    public void SetColor7()
    {
        ActualCollorIndex = 7;
    }

    /// <summary>
    /// Falls back to a generator on the same object. Each color is seeded through the Color setter,
    /// so its position and saturation are derived. Selecting index 0 must come last because it
    /// reads the filled array.
    /// </summary>
    void Awake()
    {
        if (!proceduralPalleteGenerator)
        {
            proceduralPalleteGenerator = GetComponent<ProceduralPalleteGenerator>();
        }
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = new PaleteCollor();
            colors[i].Color = collorsButtons[i].color;
        }
        ActualCollorIndex = 0;
    }

    /// <summary>
    /// Maps 0..1 to coordinates about the image center. For example, a width of 200 turns x 0.5
    /// into 0 and x 0 into -100.
    /// </summary>
    public void SetCursor(Vector2 position)
    {
        float size_x = position.x * paleteImageRectTransform.sizeDelta.x - paleteImageRectTransform.sizeDelta.x / 2;
        float size_y = position.y * paleteImageRectTransform.sizeDelta.y - paleteImageRectTransform.sizeDelta.y / 2;
        palleteCursor.localPosition = new Vector3(size_x, size_y, 0);
    }

    /// <summary>
    /// The inverse of SetCursor: with width 200, local x -100 maps back to 0.
    /// </summary>
    public Vector2 GetCursor(Vector2 localPos)
    {
        return new Vector2((localPos.x + paleteImageRectTransform.sizeDelta.x / 2) / paleteImageRectTransform.sizeDelta.x, (localPos.y + paleteImageRectTransform.sizeDelta.y / 2) / paleteImageRectTransform.sizeDelta.y);
    }

   /// <summary>
   /// Built from the user's slider values, so the text fields are set directly. Hue, lightness and
   /// saturation are then derived and pushed to the saturation slider, the generator and the
   /// cursor.
   /// </summary>
   public void UpdateRGBFromSliders()
    {
        palleteCollor.Color = new Color32(RedSlider, GreenSlider, BlueSlider, 255);
        rValueText.text = "" + RedSlider;
        gValueText.text = "" + GreenSlider;
        bValueText.text = "" + BlueSlider;
        proceduralPalleteGenerator.Saturation = SaturationSlider = palleteCollor.Saturation;
        SetCursor(palleteCollor.PalletePosition);
        collorsButtons[actualCollorIndex].color = palleteCollor.Color;
    }

   /// <summary>
   /// The sliders are refreshed from the stored Color32 rather than from the argument, so they show
   /// the rounded channels.
   /// </summary>
   public void SetColor(Color color)
   {
       palleteCollor.Color = color;
       RedSlider = palleteCollor.Color.r;
       GreenSlider = palleteCollor.Color.g;
       BlueSlider = palleteCollor.Color.b;
       proceduralPalleteGenerator.Saturation = SaturationSlider = palleteCollor.Saturation;
       SetCursor(palleteCollor.PalletePosition);
       collorsButtons[actualCollorIndex].color = palleteCollor.Color;
   }

    /// <summary>
    /// Keeps the hue and lightness position and recomputes RGB from the new saturation.
    /// </summary>
    public void UpdateSaturationFromSliders()
    {
        proceduralPalleteGenerator.Saturation = palleteCollor.Saturation = SaturationSlider;
        sValueText.text = "" + (int)(SaturationSlider * 100);
        collorsButtons[actualCollorIndex].color = palleteCollor.Color;

        RedSlider = palleteCollor.Color.r;
        GreenSlider = palleteCollor.Color.g;
        BlueSlider = palleteCollor.Color.b;
    }


    /// <summary>
    /// The pointer is converted into the image's local space, the cursor is placed there, and the
    /// point is normalised into hue and lightness through GetCursor.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 localPos = paleteImageRectTransform.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
        palleteCursor.localPosition = new Vector3(localPos.x, localPos.y, 0);

        palleteCollor.PalletePosition = GetCursor(localPos);
        collorsButtons[actualCollorIndex].color = palleteCollor.Color;
        SaturationSlider = palleteCollor.Saturation;
        RedSlider = palleteCollor.Color.r;
        GreenSlider = palleteCollor.Color.g;
        BlueSlider = palleteCollor.Color.b;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drags whose raycast is off the picker are ignored, so the cursor is never pushed outside
        // the image.
        if (eventData.pointerCurrentRaycast.gameObject != gameObject)
            return;

        Vector2 localPos = paleteImageRectTransform.InverseTransformPoint( new Vector3(eventData.position.x,eventData.position.y,0));
        palleteCursor.localPosition = new Vector3(localPos.x, localPos.y, 0);

        palleteCollor.PalletePosition = GetCursor(localPos);
        collorsButtons[actualCollorIndex].color = palleteCollor.Color;
        SaturationSlider = palleteCollor.Saturation;
        RedSlider = palleteCollor.Color.r;
        GreenSlider = palleteCollor.Color.g;
        BlueSlider = palleteCollor.Color.b;
    }

}
