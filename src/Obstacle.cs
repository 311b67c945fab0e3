/*
 * An obstacle whose remaining hit count is shown as text and encoded in its color. Setup has to
 * run before the first Update, because it fetches the renderer, text and animation references that
 * Update and the collision handler use. MoveTo slides the obstacle toward a target at a fixed
 * speed and can queue a warning animation that plays on arrival. Each ball hit lowers the count,
 * nudges the obstacle away from the ball and back, and flashes the text white; at zero it removes
 * its collider and plays a removal animation, which ShouldDestroy waits on before GameController
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Obstacles, which would be hit and eventually destroyed if the hits are finished
/// </summary>
public class Obstacle : MonoBehaviour {
    // atributes
    public static readonly float MOVING_SPEED = 2.0f;

    /// <summary>
    /// Seconds the hit text stays white after a hit.
    /// </summary>
    private static readonly float COLOR_RESTORATION_TIME = 0.075f;

    /// <summary>
    /// Shade change per hit within each color band in UpdateColor.
    /// </summary>
    private static readonly float COLOR_STEP = 0.05f;

    // ball-square
    private int hits;
    /// <summary>
    /// 0 means ball and anything else square; it picks the warning animation and the scale restored
    /// after a hit.
    /// </summary>
    private int type;

    // movement
    private bool moving;
    /// <summary>
    /// When set, reaching movingTarget redirects the obstacle to movingBackTarget instead of
    /// stopping.
    /// </summary>
    private bool movingBack;
    private Vector3 movingTarget;
    /// <summary>
    /// The last MoveTo target, which a nudge returns to.
    /// </summary>
    private Vector3 movingBackTarget;

    // adaptative colors
    private bool rColorStep;
    private bool  bColorStep;
    private bool  gColorStep;
    // color change
    private bool restoreColor;
    private float colorRestorationTime;

    // warning trigger
    private bool triggerWarning;

    // references
    private SpriteRenderer spriteRenderer;
    private Text hitsText;
    private GameObject hitsTextObject;
    private Animation animationPlayer;

    // methods

    // Use this for initialization
    void Start () {
        triggerWarning = false;
    }

    public void Setup(int hits, int type)
    {
        // configure health, color and text
        this.type = type;
        spriteRenderer = GetComponent<SpriteRenderer>();
        hitsTextObject = transform.Find("Text").gameObject;
        hitsText = hitsTextObject.GetComponent<Text>();
        animationPlayer = GetComponent<Animation>();

        // Random.Range over ints excludes the top, so a base of 3 gives 3 or 4 hits.
        this.hits = Random.Range(hits, hits + 2);
        UpdateText();
        UpdateColor();
    }

    // Update is called once per frame
    void Update () {
        // rotation
        transform.Rotate(0.0f, 0.0f, 0.65f);
        // Counter-rotates the text so it stays upright while the obstacle spins.
        hitsTextObject.transform.Rotate(0.0f, 0.0f, -0.65f);

        // movement
        if(moving)
        {
            // At 2 units per second, a full 1.15 step takes about 0.575 s.
            float move = MOVING_SPEED * Time.deltaTime;
            // move towards target
            transform.position = Vector3.MoveTowards(transform.position, movingTarget, move);

            // check whether finish move or if need auto move
            if(transform.position.x == movingTarget.x)
            {
                if(transform.position.y == movingTarget.y)
                {
                    // The nudge is done, so the obstacle now heads back to its resting target.
                    if (movingBack)
                    {
                        // stop moving
                        movingTarget = movingBackTarget;
                        movingBack = false;
                    }
                    else
                    {
                        // stop moving
                        moving = false;

                        // A warning queued by MoveTo plays only after the obstacle has arrived.
                        if(triggerWarning)
                        {
                            if (type == 0)
                                animationPlayer.Play("ObstacleWarning", PlayMode.StopAll);
                            else
                                animationPlayer.Play("SquareWarning", PlayMode.StopAll);

                            triggerWarning = false;
                        }
                    }
                }
            }
        }

        // update color
        if(restoreColor)
        {
            colorRestorationTime += Time.deltaTime;
            if(colorRestorationTime >= COLOR_RESTORATION_TIME)
            {
                hitsText.color = Color.black;
                restoreColor = false;
            }
        }
	}

    /// <summary>
    /// A target at 2.8 or higher queues the warning; a row settling at -2.9 first reaches 2.85
    /// after five steps, one step before GameController's death line at 3.6.
    /// </summary>
    public void MoveTo(Vector3 target)
    {
        // move
        movingTarget = target;
        // Stored so that a nudge during or after this move returns here.
        movingBackTarget = target;
        moving = true;
        movingBack = false;

        // check if need to trigger warning signal
        if (target.y >= 2.8f)
            triggerWarning = true;
    }

    /// <summary>
    /// movingBackTarget is left unchanged, so a hit during a MoveTo first goes to the nudge point
    /// and then on to the MoveTo target.
    /// </summary>
    public void MoveToAndBack(Vector3 target)
    {
        // move
        movingTarget = target;
        moving = true;
        movingBack = true;
    }

    /// <summary>
    /// Derives the color from the hit count in bands: r and b step through bands of 8 hits, and g
    /// through bands of 5. For 3 hits, r = 0.9 - 0.15 = 0.75, g = 0.5 + 0.15 = 0.65, and b = 0.1 +
    /// 0.15 = 0.25.
    /// </summary>
    void UpdateColor()
    {
        // update r
        float r = 1.0f;
        // r and b use opposite band tests, so in each 8-hit band one rises from a low value while
        // the other falls from 0.9; at 8 hits, r is 0 and b is 0.9.
        rColorStep = (hits / 8) % 2 == 1;
        int v = hits % 8;
        if (rColorStep)
            r = 0.0f + (COLOR_STEP * v);
        else
            r = 0.9f - (COLOR_STEP * v);

        // update g
        float g = 1.0f;
        gColorStep = (hits / 5) % 2 == 0;
        v = hits % 5;
        if (gColorStep)
            g = 0.5f + (COLOR_STEP * v);
        else
            g = 1.0f - (COLOR_STEP * v);

        // update b
        float b = 1.0f;
        bColorStep = (hits / 8) % 2 == 0;
        v = hits % 8;
        if (bColorStep)
            b = 0.1f + (COLOR_STEP * v);
        else
            b = 0.9f - (COLOR_STEP * v);
        Color newColor = new Color(r, g, b);

        // replace to renderer
        spriteRenderer.color = newColor;
    }

    void UpdateText()
    {
        // replace to renderer
        hitsText.text = "" + hits;
    }

    /// <summary>
    /// Only collisions with objects tagged Player count as hits.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        // only affect if hit with player
        if (collision.gameObject.tag == "Player") 
        {
            // decrease hitcount
            --hits;
            // get angle
            Vector3 thisPosition = transform.position;
            Vector3 collisionPosition = collision.gameObject.transform.position;
            // The angle points from the obstacle to the ball, so subtracting its cosine and sine
            // nudges the obstacle 0.1 away from the ball.
            float angle = GameMath.GetAngleBetweenVectors(thisPosition, collisionPosition) * Mathf.Deg2Rad;

            // move then back
            MoveToAndBack(new Vector3(thisPosition.x - 0.1f * Mathf.Cos(angle), thisPosition.y - 0.1f * Mathf.Sin(angle), thisPosition.z));

            // update text and color, change to white
            UpdateText();
            UpdateColor();
            hitsText.color = Color.white;

            // restore text color
            restoreColor = true;
            // Update turns the text back to black after COLOR_RESTORATION_TIME.
            colorRestorationTime = 0.0f;

            // check if triggering warning
            if(animationPlayer.IsPlaying("ObstacleWarning") || animationPlayer.IsPlaying("SquareWarning"))
            {
                // A hit during a warning stops the animation and sets the scale back to 0.35 for a
                // ball or 0.3 for a square.
                animationPlayer.Stop();

                if (type == 0)
                    transform.localScale = new Vector3(0.35f, 0.35f, 1.0f);
                else
                    transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
            }

            // destroy if need
            if (ShouldDestroy())
            {
                // destroy box collider
                Destroy(GetComponent<Collider2D>());

                // With the collider gone, no further hits can reach this obstacle while the
                // removal animation plays.
                animationPlayer.Play("ObstacleRemoval");
            }
        }
    }

    public bool ShouldDestroy()
    {
        // Inside the collision handler the animation has not started yet, so this returns true and
        // starts it; after that it stays false until the animation ends, and only then does
        // GameController destroy the object.
        return hits <= 0 && !animationPlayer.IsPlaying("ObstacleRemoval");
    }
}
