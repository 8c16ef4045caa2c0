/*
 * Color utilities based on luminance with weights 0.299, 0.587 and 0.114.
 */
using UnityEngine;

public class ColorHelper : MonoBehaviour {
    //获取调色板黑白亮度 k1：缩放系数 k2：偏移
    public static float GetGreyValue(Color c,float k1,float k2)
    {
        return ((c.r * 0.299f) + (c.g * 0.587f) + (c.b * 0.114f)) * k1 + k2;
    }

    public static Color GetSelectColor(Color c)
    {
        float v = (c.r * 0.299f) + (c.g * 0.587f) + (c.b * 0.114f);
        // Dark colors are returned unchanged with their alpha. Bright ones lose 0.275 green and
        // become fully opaque, so white becomes (1, 0.725, 1, 1).
        if(v <= 0.753f)
        {
            return c;
        }
        else
        {
            return new Color(c.r, c.g - 0.275f, c.b, 1);
        }
    }

    public static Color GetNumberColor(Color c)
    {
        float v = (c.r * 0.299f) + (c.g * 0.587f) + (c.b * 0.114f);
        // Uses the same threshold as GetSelectColor: white text on dark colors, black on bright
        // ones.
        if (v <= 0.753f)
        {
            return Color.white;
        }
        else
        {
            return Color.black;
        }
    }

    public static Color GenColorAlpha(Color c, float a)
    {
        // Scales the existing alpha rather than replacing it.
        return new Color(c.r, c.g, c.b, c.a * a);
    }
}
