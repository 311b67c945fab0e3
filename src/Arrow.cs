using UnityEngine;

/// <summary>
/// Aiming arrow at the launch point, which turns toward the touching position
/// </summary>
public class Arrow : MonoBehaviour
{
    public GameController gameController;
    public InputController inputController;

    // shooting angle as Player.Shoot takes it: 0 shoots straight down
    private float angle;

    // unity method, called once per frame
    void Update()
    {
        if (gameController.IsCanAim() && !gameController.IsPaused() && inputController.IsTouching())
        {
            // Player.Shoot adds 270 degrees, so 90 is added to the angle toward the touch
            angle = GameMath.GetAngleBetweenVectors(transform.position, inputController.GetTouchingPosition()) + 90.0f;
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
        }
    }

    public float GetAngle()
    {
        return angle;
    }
}
