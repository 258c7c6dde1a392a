/*
 * Holds one palette color in two linked forms. One is an RGB Color32; the other is an HSL triple
 * in which palletePosition.x is hue, palletePosition.y is lightness and saturation is stored
 * separately. Setting Color recomputes position and saturation. Setting Saturation or
 * PalletePosition recomputes Color from the other two values.
 */
using UnityEngine;

[System.Serializable]
public class PaleteCollor
{
    [SerializeField]
    private Color32 color;
    [SerializeField]
    [Range(0, 1)]
    private float saturation;
    [SerializeField]
    private Vector2 palletePosition;

    public PaleteCollor()
    {
        color = new Color32(255,255,255, 255);
        saturation = 1;
        palletePosition = new Vector2(0,0);
    }

    public Color32 Color
    {
        get
        {
            return color;
        }
        set
        {
            // Converts before storing. For a gray, hue is undefined and the previous position.x is
            // kept.
            CalculatePaleteDatFromCollor(value, ref palletePosition, ref saturation);
            color = value;
        }
    }

    public float Saturation
    {
        get
        {
            return saturation;
        }
        set
        {
            // GetColor returns a float Color, which becomes a Color32 here, so channels are
            // rounded to 0..255 steps.
            color = CalculateColorFromPaletePosition(palletePosition, value);
            saturation = value;
        }
    }

    public Vector2 PalletePosition
    {
        get
        {
            return palletePosition;
        }
        set
        {
            color = CalculateColorFromPaletePosition(value, saturation);
            palletePosition = value;
        }
    }

    Color CalculateColorFromPaletePosition(Vector2 pos, float saturation)
    {
        return GetColor(pos.x, pos.y, saturation);
    }

    /// <summary>
    /// HSL-to-RGB conversion. tmp1 and tmp2 are the upper and lower channel bounds, and each
    /// channel reads the hue shifted by about a third. For example, hue 0, lum 0.5 and sat 1 give
    /// tmp1 1 and tmp2 0. Then tmpR 0.333 gives r 1, tmpG 0 gives g 0, and tmpB wraps to 0.667;
    /// since 3*0.667 is not below 2, b is 0, which makes pure red.
    /// </summary>
    Color GetColor(float hue, float lum, float sat)
    {
        float tmp1 = 0;
        if (lum < 0.5)
        {
            tmp1 = lum * (1.0f + sat);
        }
        else
        {
            tmp1 = + lum + sat - lum * sat;
        }
        float tmp2 = 2.0f * lum - tmp1;
        float tmpR = hue + 0.333f;
        float tmpG = hue;
        float tmpB = hue - 0.333f;
        if (tmpR < 0)
        {
            tmpR += 1;
        }
        else if (tmpR > 1)
        {
            tmpR -= 1;
        }
        if (tmpG < 0)
        {
            tmpG += 1;
        }
        else if (tmpG > 1)
        {
            tmpG -= 1;
        }
        if (tmpB < 0)
        {
            tmpB += 1;
        }
        else if (tmpB > 1)
        {
            tmpB -= 1;
        }
        Color col = new Color();
        // Piecewise ramp: it rises below 1/6, stays at tmp1 below 1/2, falls below 2/3, and
        // otherwise stays at tmp2.
        if (6.0f * tmpR < 1)
        {
            col.r = tmp2 + (tmp1 - tmp2) * 6.0f * tmpR;
        }
        else if (2.0f * tmpR < 1)
        {
            col.r = tmp1;
        }
        else if (3.0f * tmpR < 2)
        {
            col.r = tmp2 + (tmp1 - tmp2) * (0.666f - tmpR) * 6.0f;
        }
        else
        {
            col.r = tmp2;
        }

        if (6.0f * tmpG < 1)
        {
            col.g = tmp2 + (tmp1 - tmp2) * 6.0f * tmpG;
        }
        else if (2.0f * tmpG < 1)
        {
            col.g = tmp1;
        }
        else if (3.0f * tmpG < 2)
        {
            col.g = tmp2 + (tmp1 - tmp2) * (0.666f - tmpG) * 6.0f;
        }
        else
        {
            col.g = tmp2;
        }

        if (6.0f * tmpB < 1)
        {
            col.b = tmp2 + (tmp1 - tmp2) * 6.0f * tmpB;
        }
        else if (2.0f * tmpB < 1)
        {
            col.b = tmp1;
        }
        else if (3.0f * tmpB < 2)
        {
            col.b = tmp2 + (tmp1 - tmp2) * (0.666f - tmpB) * 6.0f;
        }
        else
        {
            col.b = tmp2;
        }

        col.a = 1;
        return col;
    }

    /// <summary>
    /// RGB-to-HSL conversion. Here r holds the largest channel and g the smallest.
    /// </summary>
    void CalculatePaleteDatFromCollor(Color32 col, ref Vector2 position, ref float saturation)
    {
        Color c = col;
        float r = Mathf.Max(new float[] { c.r, c.g, c.b });
        float g = Mathf.Min(new float[] { c.r, c.g, c.b });

        float delta = r - g;
        float summ = r + g;
        float lum = summ / 2;

        float H = 0;

        // The hue sector depends on which channel is largest; ties favour blue, then green. For
        // example, magenta (1,0,1) gives 4+1 = 5, which becomes 5/6. A gray divides 0 by 0, which
        // yields NaN and is handled below.
        if (c.b == r)
        {
            H = 4 + (c.r - c.g) / (r - g);
        }
        else if (c.g == r)
        {
            H = 2 + (c.b - c.r) / (r - g);
        }
        else
        {
            H = (c.g - c.b) / (r - g);
        }
        // Converts sector units to 0..1 (60/360 is 1/6) and wraps negative hues.
        H *= 60;
        H /= 360;
        float actualHue = H < 0 ? 1 + H : H;

        position.x = float.IsNaN(actualHue) ? position.x : actualHue;
        position.y = lum;

        // HSL saturation: delta/summ below half lightness and delta/(2-summ) above it; a gray
        // gives 0.
        saturation = delta == 0 ? 0 : lum < 0.5 ? delta / summ : delta / (2 - summ);
    }
}
