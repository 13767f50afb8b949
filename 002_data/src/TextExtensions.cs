using UnityEngine;
using UnityEngine.UI;

public static class TextExtensions
{
    /// <summary>
    /// Color is a struct, so it is copied, changed and assigned back, keeping RGB.
    /// </summary>
    public static void SetAlpha(this Text text, float alpha)
    {
        var color = text.color;
        color.a = alpha;
        text.color = color;
    }

    /// <summary>
    /// Takes red, green and blue from rgb and keeps the text's own alpha.
    /// </summary>
    public static void SetRGB(this Text text, Color rgb)
    {
        var color = text.color;
        color.r = rgb.r;
        color.g = rgb.g;
        color.b = rgb.b;
        text.color = color;
    }
}
