using System;
using UnityEngine;

/// <summary>
/// Handles Random access
/// </summary>
public static class Utility
{
    // decide a true or false value randomly
    public static bool RandomBoolean()
    {
        return UnityEngine.Random.value > 0.5f;
    }

    // decide a float between start and end
    public static float RandomFloat(float start, float end)
    {
        // Maps to [start, end]; for example, (-2.3, 2.3) gives value*4.6 - 2.3.
        return UnityEngine.Random.value * (end - start) + start;
    }

    // decide an int between start and end
    public static int RandomInt(int start, int end)
    {
        // The int overload excludes end: (1, 20) gives 1..19.
        return UnityEngine.Random.Range(start, end);
    }
}
