// Replaces the outside script TextureScale (not part of this game, and not the Unity engine) that PreviewMaker calls:
// Bilinear resamples a texture's pixels bilinearly, in place.
using UnityEngine;

public class TextureScale
{
    /// <summary>Resamples <paramref name="tex"/> to newWidth x newHeight with bilinear filtering, writing the result back into it.</summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int oldWidth = tex.width, oldHeight = tex.height;
        Color[] source = tex.GetPixels();
        var result = new Color[newWidth * newHeight];

        if (oldWidth > 0 && oldHeight > 0)
        {
            // Pixel centres map onto pixel centres; samples beyond the edge are clamped to it.
            float ratioX = (float)oldWidth / newWidth, ratioY = (float)oldHeight / newHeight;
            for (int y = 0; y < newHeight; y++)
            {
                float sy = Mathf.Clamp((y + 0.5f) * ratioY - 0.5f, 0f, oldHeight - 1);
                int y0 = Mathf.FloorToInt(sy), y1 = Mathf.Min(y0 + 1, oldHeight - 1);
                float ty = sy - y0;
                for (int x = 0; x < newWidth; x++)
                {
                    float sx = Mathf.Clamp((x + 0.5f) * ratioX - 0.5f, 0f, oldWidth - 1);
                    int x0 = Mathf.FloorToInt(sx), x1 = Mathf.Min(x0 + 1, oldWidth - 1);
                    float tx = sx - x0;
                    Color bottom = Lerp(source[y0 * oldWidth + x0], source[y0 * oldWidth + x1], tx);
                    Color top = Lerp(source[y1 * oldWidth + x0], source[y1 * oldWidth + x1], tx);
                    result[y * newWidth + x] = Lerp(bottom, top, ty);
                }
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }

    static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
