/*
 * The object moves forward every frame unless it is stopped, and left-button mouse drags become
 * lane changes and jumps. GetSwipeMouse records the press and release points, then HandleMovement
 * compares their horizontal and vertical gaps with the serialized thresholds and calls Jump,
 * MovePlayerLeft or MovePlayerRight. Contact with "Track" colliders switches the jumping flag.
 * Triggers tagged "Coin" add to coinsCollected, and "Obstacle" calls Die, which halts forward
 * motion and blocks further swipes. phaseMovement sums the drag deltas and is shown in the text
 * field each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovementDebug : MonoBehaviour {

    public bool ShowInputDebug;
    public bool dontMove;

    [HideInInspector]
    public int coinsCollected;

    public Text text;

    [SerializeField]
    private float minSwipeDistX;
    [SerializeField]
    private float minSwipeDistY;
    [SerializeField]
    private float jumpForce;

    private Vector2 touchStartPos;
    private Vector2 touchEndPos;

    /// <summary>
    /// Lane index, kept between -1 and 1 by the move methods; SpawnPlayer sets it to 0 for the
    /// centre.
    /// </summary>
    private int currentTrack;
    private bool _stopPlayer;
    private bool _allowMovement = true;
    /// <summary>
    /// Starts true, so Jump does nothing until OnCollisionStay reports contact with a Track
    /// collider.
    /// </summary>
    private bool _isJumping = true;
    /// <summary>
    /// Sideways distance, in world units, for one lane change.
    /// </summary>
    private float movingStep = 1.5f;

    private Vector2 lastPosition = Vector2.zero;
    private Vector2 phaseMovement = Vector2.zero;

	void Start () {
	
	}
	
	void Update () {
	    if (!_stopPlayer && !dontMove)
	    {
	        MovePlayerForward();
	    }
        GetSwipeMouse();
        text.text = phaseMovement.ToString();
	}

    /// <summary>
    /// This runs on every physics step while touching the track, so the flag stays cleared until
    /// OnCollisionExit sets it again.
    /// </summary>
    void OnCollisionStay(Collision colInfo)
    {
        if (colInfo.collider.tag == "Track")
        {
            _isJumping = false;
        }
    }

    void OnTriggerEnter(Collider colInfo)
    {
        if (colInfo.tag == "Coin")
        {
            coinsCollected++;
        }

        if (colInfo.tag == "Obstacle")
        {
            Die();
        }
    }

    /// <summary>
    /// Nothing here resets the two flags, so the stop lasts until other code clears them.
    /// </summary>
    private void Die()
    {
        _stopPlayer = true;
        _allowMovement = false;
    }

    void OnCollisionExit(Collision colInfo)
    {
        if (colInfo.collider.tag == "Track")
        {
            _isJumping = true;
        }
    }

    public void SpawnPlayer()
    {
        // Resets position and lane only, so a stopped player stays stopped.
        this.transform.position = Vector3.zero;
        currentTrack = 0;
    }

    private void GetSwipeAndroid()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    phaseMovement = touch.position;
                    touchStartPos = touch.position;
                    break;
                case TouchPhase.Ended:
                    touchEndPos = touch.position;
                    Vector2 diff = touch.position - lastPosition;
                    lastPosition = Vector2.zero;
                    phaseMovement += diff;

                    HandleMovement();
                    break;
                case TouchPhase.Moved:
                    diff = touch.position - lastPosition;
                    lastPosition = touch.position;
                    phaseMovement += diff;
                    break;
            }
        }
    }

    private void GetSwipeMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStartPos = Input.mousePosition;
            // Starting at the negated press point cancels the first held-frame delta, which is
            // measured from a zero lastPosition. Example: press at (100,50), hold at (110,50)
            // gives (-100,-50)+(110,50) = (10,0), and release at (120,50) adds (10,0) for (20,0).
            phaseMovement = - touchStartPos;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            touchEndPos = Input.mousePosition;
            Vector2 diff = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastPosition;
            // Reset to zero so the next drag starts from the same base.
            lastPosition = Vector2.zero;
            phaseMovement += diff;

            HandleMovement();
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 diff = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastPosition;
            lastPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            phaseMovement += diff;
        }
    }

    private void HandleMovement()
    {
        if (!_allowMovement)
            return;

        // These are absolute per-axis gaps. For a start of (100,50) and an end of (300,70), X is
        // 200 and Y is 20. Both checks below run, so a diagonal swipe past both thresholds can
        // jump and change lane at once.
        float swipeDistanceY = (new Vector3(0, touchEndPos.y, 0) - new Vector3(0, touchStartPos.y, 0)).magnitude;
        float swipeDistanceX = (new Vector3(touchEndPos.x, 0, 0) - new Vector3(touchStartPos.x, 0, 0)).magnitude;

        PrintDebug("swipeDistanceX=" + swipeDistanceX + ", swipeDistanceY=" + swipeDistanceY);

        if (swipeDistanceY > minSwipeDistY)
        {
            float swipeValue = Mathf.Sign(touchEndPos.y - touchStartPos.y);
            if (swipeValue > 0)//up swipe
            {
                Jump();
            }
            else if (swipeValue < 0)
            {
                
            }
        }

        if (swipeDistanceX > minSwipeDistX)
        {
            float swipeValue = Mathf.Sign(touchEndPos.x - touchStartPos.x);
            if (swipeValue > 0)//right swipe
            {
                MovePlayerRight();
            }
            else if (swipeValue < 0)//left swipe
            {
                MovePlayerLeft();
            }
        }
    }

    private void PrintDebug(string msg)
    {
        if (ShowInputDebug)
        {
            Debug.Log("PlayerMovement.PrintDebug() - " + msg);
        }

    }

    /// <summary>
    /// Translate works in local space, so the player moves 15 units per second along its own z
    /// axis.
    /// </summary>
    private void MovePlayerForward()
    {
        transform.Translate(0, 0, 15 * Time.deltaTime);
    }

    private void MovePlayerLeft()
    {
        // From lane 0, two left swipes move once by -1.5 on x to lane -1; the second swipe is
        // ignored.
        if (currentTrack != -1)
        {
            transform.position += new Vector3(-movingStep, 0f, 0f);
            currentTrack--;
        }
    }

    private void MovePlayerRight()
    {
        if (currentTrack != 1)
        {
            transform.position += new Vector3(movingStep, 0f, 0f);
            currentTrack++;
        }
    }

    private void Jump()
    {
        if (_allowMovement && !_isJumping)
        {
            GetComponent<Rigidbody>().AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            // Set at once, although OnCollisionStay can clear it again while the body still
            // touches a Track collider.
            _isJumping = true;
        }
        
    }
   
}
