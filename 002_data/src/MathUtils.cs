public static class MathUtils
{
    /// <summary>
    /// Maps value linearly from the range fromMin..fromMax onto toMin..toMax, without clamping, so a
    /// value outside the first range lands outside the second. Either range may run downwards:
    /// Map(25, 0, 100, 1, 0) gives 0.75. When fromMin equals fromMax the range has no length and
    /// toMin is returned.
    /// </summary>
    public static float Map(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        float fromRange = fromMax - fromMin;
        if (fromRange == 0f)
        {
            return toMin;
        }
        return toMin + (value - fromMin) / fromRange * (toMax - toMin);
    }
}
