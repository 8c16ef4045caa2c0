using UnityEngine;

public class UITexrureHelper
{
    /// <summary>
    /// A new size x size texture with picture alpha-blended over background, both stretched to the
    /// square by nearest sampling. Null when picture is missing; a missing background leaves the
    /// picture alone.
    /// </summary>
    public static Texture2D Combine(Texture2D picture, Texture2D background, int size)
    {
        if (picture == null)
        {
            return null;
        }
        Color[] pic = picture.GetPixels();
        Color[] bg = background != null ? background.GetPixels() : null;
        Color[] result = new Color[size * size];
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                Color p = pic[(y * picture.height / size) * picture.width + x * picture.width / size];
                // Without a background the picture's own colour shows through its transparent parts.
                Color b = bg != null ? bg[(y * background.height / size) * background.width + x * background.width / size] : new Color(p.r, p.g, p.b, 0f);
                float a = p.a + b.a * (1f - p.a);
                result[y * size + x] = new Color(p.r * p.a + b.r * (1f - p.a), p.g * p.a + b.g * (1f - p.a), p.b * p.a + b.b * (1f - p.a), a);
            }
        }
        Texture2D texture = new Texture2D(size, size);
        texture.SetPixels(result);
        texture.Apply();
        return texture;
    }
}
