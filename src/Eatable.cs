using UnityEngine;

/// <summary>
/// Pickup which a ball passes through, giving an extra ball
/// </summary>
public class Eatable : MonoBehaviour
{
    // movement
    private bool moving;
    private Vector3 movingTarget;

    // ball which touched it
    private GameObject touchingPlayer;

    // Update is called once per frame
    void Update()
    {
        // move towards target, as obstacles do
        if (moving)
            transform.position = Vector3.MoveTowards(transform.position, movingTarget, Obstacle.MOVING_SPEED * Time.deltaTime);
    }

    public void MoveTo(Vector3 target)
    {
        movingTarget = target;
        moving = true;
    }

    // trigger collision
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
            touchingPlayer = other.gameObject;
    }

    public bool ShouldDestroy()
    {
        return touchingPlayer != null;
    }

    public GameObject GetTouchingPlayer()
    {
        return touchingPlayer;
    }
}
