/*
 * Adds an Image extension that changes only the alpha, keeping its RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ImageExtensions
{
 
    public static void SetAlpha( this Image image , float alpha ) {
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }
 
}
