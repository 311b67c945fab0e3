using UnityEngine;

/// <summary>
/// Handles input handling on requested objects: read whether touching or not, or pressing or not
/// </summary>
public class InputController : MonoBehaviour
{
    private Vector2 touchingPosition;

    private bool touching;
    private bool touched;

	// Use this for initialization
	void Start () {
        // setup variables to false
        touching = false;
        touched = false;
    }
	
	// unity method, called once per frame
	void Update () {
        // clear touched event
		if(touched)
        {
            touched = false;
        }

        // read touching info
        if(touching)
        {
            // Only the mouse button is read; Unity maps a single touch to button 0 on mobile by
            // default.
            if(Input.GetMouseButton(0))
            {
                // update touching position
                touchingPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else
            {
                // stop touching, set it as touched
                touching = false;
                touched = true;
            }
        }
        else
        {
            // check if touching or not
            touching = Input.GetMouseButton(0);
        }
	}

    public bool IsTouching() {
        return touching;
    }
    public Vector2 GetTouchingPosition() {
        return touchingPosition;
    }
    public bool IsTouched() {
        return touched;
    }
}
