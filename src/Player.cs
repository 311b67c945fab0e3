using UnityEngine;

/// <summary>
/// Player which can or not bounce, and be able to destroy obstacles on hit
/// </summary>
public class Player : MonoBehaviour {
    // attributes
    private static readonly float SHOOTING_FORCE = 550.0f;
    /// <summary>
    /// Negative, so a force built from the angle toward the other body pushes away from it.
    /// </summary>
    public static readonly float BOUNCE_FORCE = -300.0f;

    // rigidbody
    Rigidbody2D rigidBody;

	// Use this for initialization
	void Start () {
        // get rigidBody ref
        rigidBody = GetComponent<Rigidbody2D>();
        // set sorting stuff
        GetComponent<TrailRenderer>().sortingLayerName = "Player";
        GetComponent<TrailRenderer>().sortingOrder = 5;

        GetComponent<Animation>().Play(PlayMode.StopAll);
	}

    // disable physics for shooting
    public void DisableForShooting(bool disable)
    {
        if(disable)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0.0f;
            GetComponent<Collider2D>().enabled = false;
        }
        else
        {
            GetComponent<Rigidbody2D>().gravityScale = 2.0f;
            GetComponent<Collider2D>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update () { }

    // misc

    // shoot me like you do
    public void Shoot(float angle)
    {
        // compute angle
        float angleRad = Mathf.Deg2Rad * (angle + 270.0f);
        // impulse
        GetComponent<Rigidbody2D>().AddForce(new Vector2(SHOOTING_FORCE * Mathf.Cos(angleRad), SHOOTING_FORCE * Mathf.Sin(angleRad)));

        // Physics is turned back on only after the impulse; while queued, balls float with gravity
        // off and collisions disabled.
        DisableForShooting(false);
    }

    // trigger collision
    void OnCollisionEnter2D(Collision2D collision)
     {
         if (collision.gameObject.tag == "Obstacle" || collision.gameObject.tag == "Player")
         {
            // compute angle
            Vector3 thisPosition = transform.position;
            Vector3 collisionPosition = collision.gameObject.transform.position;
            float angle = GameMath.GetAngleBetweenVectors(thisPosition, collisionPosition) * Mathf.Deg2Rad;

            // bounce
            rigidBody.velocity = new Vector2();
            rigidBody.AddForce(new Vector3(BOUNCE_FORCE * Mathf.Cos(angle), BOUNCE_FORCE * Mathf.Sin(angle), thisPosition.z));
         }
     }
}
