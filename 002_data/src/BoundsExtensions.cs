using UnityEngine;

public static class BoundsExtensions
{
    /// <summary>
    /// The highest y of the bounds.
    /// </summary>
    public static float Top(this Bounds bounds)
    {
        return bounds.max.y;
    }

    /// <summary>
    /// The lowest y of the bounds.
    /// </summary>
    public static float Bottom(this Bounds bounds)
    {
        return bounds.min.y;
    }
}
