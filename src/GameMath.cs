/*
 * Static 2D helpers that ignore z: a spacing test scaled by an object's width, plain distance, and
 * direction in degrees.
 */
using UnityEngine;

/// <summary>
/// Better tools to manage game logic
/// Advanced logic
/// </summary>
public class GameMath {
    public static bool IsInRange(Vector3 position1, Vector3 position2, Vector3 size, float range)
    {
        return Mathf.Abs((float)GetDistanceBetweenVectors(position1, position2)) < ((size.x) * range);
    }

    public static double GetDistanceBetweenVectors(Vector3 firstVector, Vector3 secondVector)
    {
        Vector2 newVector = new Vector2(secondVector.x - firstVector.x, secondVector.y - firstVector.y);
        return Mathf.Sqrt(newVector.x * newVector.x + newVector.y * newVector.y);
    }

    public static float GetAngleBetweenVectors(Vector2 origin, Vector2 target)
    {
        float angle = Mathf.Atan2(target.y - origin.y, target.x - origin.x) * Mathf.Rad2Deg;
        // Atan2 returns -180 to 180 degrees; negative angles are shifted, so straight down (-90)
        // becomes 270.
        return angle < 0.0f ? angle + 360.0f : angle;
    }
}
