public class RandomHelper
{
    private static System.Random _random = new System.Random();

    /// <summary>
    /// A float from min up to, but not including, max.
    /// </summary>
    public static float Range(float min, float max)
    {
        return min + (float)_random.NextDouble() * (max - min);
    }
}
