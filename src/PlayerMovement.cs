/*
 * Moves a lane-runner player directly through its transform, with input, movement and end checks
 * all done in Update. A mouse swipe is collected and turned into one lane step or jump per press.
 * The player then eases toward a point ahead on the track surface, and it stops once it hits an
 * obstacle or passes the world's end. Coins are counted only in memory and shown in the world's
 * text object.
 */
using UnityEngine;

[RequireComponent(typeof(BoosterHandler))]
public class PlayerMovement : MonoBehaviour
{
    public bool ShowInputDebug;
    /// <summary>
    /// Skips input and forward motion only; the end-of-world check and coin text still run each
    /// frame.
    /// </summary>
    public bool dontMove;
    [HideInInspector] public int coinsCollected;

    [SerializeField] private float minSwipeDistX;
    [SerializeField] private float minSwipeDistY;
    [SerializeField] private float jumpForce;

    private Vector2 touchStartPos;
    private int currentTrack;
    private bool _stopPlayer;

    private bool moved;

    private bool _allowMovement = true;

    /// <summary>
    /// Starts true, so no jump is possible until a track collision has been reported.
    /// </summary>
    private bool _isJumping = true;
    /// <summary>
    /// Lane changes shift x by this fixed step, and currentTrack keeps the player within lanes -1
    /// to 1.
    /// </summary>
    private readonly float movingStep = 1.5f;
    private Vector2 phaseMovement = Vector2.zero;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (!_stopPlayer && !dontMove)
        {
            GetSwipeMouse();
            HandleMovement();
            MovePlayerForward();
        }

        // Checked every frame, even after stopping, so Die keeps running once the player is past
        // the end.
        if (transform.position.z > World.currentWorld.worldTotalLength) Die();

        // Rewritten every frame but only visible once Die enables the text object.
        World.currentWorld.textObject.text = "Coins collected: " + coinsCollected;
    }


    private void OnCollisionStay(Collision colInfo)
    {
        if (colInfo.collider.tag == "Track")
        {
            // Any continued contact with the track clears the jump flag so a new jump can start.
            _isJumping = false;
        }
    }

    private void OnTriggerEnter(Collider colInfo)
    {
        if (colInfo.tag == "Coin")
        {
            colInfo.gameObject.SetActive(false);
            // The count lives only in this component and is not saved.
            coinsCollected++;
        }

        if (colInfo.tag == "Obstacle" && !World.currentWorld.noObstacleCollider) Die();
    }

    private void Die()
    {
        // Both flags are needed: _stopPlayer halts input and motion in Update, and _allowMovement
        // blocks HandleMovement and Jump.
        _stopPlayer = true;
        _allowMovement = false;
        World.currentWorld.textObject.enabled = true;
    }

    private void OnCollisionExit(Collision colInfo)
    {
        if (colInfo.collider.tag == "Track")
        {
            _isJumping = true;
        }
    }

    public void SpawnPlayer()
    {
        // Spawn is offset from the track's start position by 2.5 sideways and 4 up.
        transform.position = DefaultTrack.WorldStartPosition + new Vector3(2.5f, 4, 0);
    }

    private void GetSwipeAndroid()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:

                    touchStartPos = touch.position;
                    phaseMovement = Vector2.zero;
                    moved = false;

                    break;

                case TouchPhase.Ended:

                    var swipeDelta1 = touchStartPos - touch.position;

                    phaseMovement += swipeDelta1;

                    break;
                case TouchPhase.Moved:

                    var swipeDelta = touchStartPos - touch.position;

                    touchStartPos = touch.position;

                    phaseMovement += swipeDelta;

                    break;
            }
        }
    }

    private void GetSwipeMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStartPos = Input.mousePosition;
            phaseMovement = Vector2.zero;
            moved = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            var swipeDelta = touchStartPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            phaseMovement += swipeDelta;
        }
        else if (Input.GetMouseButton(0))
        {
            var swipeDelta = touchStartPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            touchStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            phaseMovement += swipeDelta;
        }
    }

    private void HandleMovement()
    {
        if (!_allowMovement || moved) return;


        // Same dominant-axis rule as in PhysicsMovement: positive x goes left and negative y
        // jumps, while a positive y swipe reaches an empty Duck.
        if (Mathf.Abs(phaseMovement.x) > Mathf.Abs(phaseMovement.y) && Mathf.Abs(phaseMovement.x) > minSwipeDistX)
        {
            if (phaseMovement.x > minSwipeDistX)
                MovePlayerLeft();
            else if (phaseMovement.x < -minSwipeDistX) MovePlayerRight();

            phaseMovement.x = 0;
            moved = true;
        }
        else if (Mathf.Abs(phaseMovement.x) < Mathf.Abs(phaseMovement.y) &&
                 Mathf.Abs(phaseMovement.y) > minSwipeDistY)
        {
            if (phaseMovement.y > minSwipeDistY)
                Duck();
            else if (phaseMovement.y < -minSwipeDistY) Jump();

            phaseMovement.y = 0;
            moved = true;
        }
    }

    private void PrintDebug(string msg)
    {
        if (ShowInputDebug) Debug.Log("PlayerMovement.PrintDebug() - " + msg);
    }


    private void MovePlayerForward()
    {
        // Lerp with t = deltaTime covers that fraction of the way to a target playerMovementSpeed
        // ahead and 1 above the track there. For example, speed 6 and deltaTime 0.02 move z by
        // 0.12 this frame.
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x,
                BiathlonNoise.GetTrackHeightValue(transform.position.z + World.currentWorld.playerMovementSpeed) + 1f,
                transform.position.z + World.currentWorld.playerMovementSpeed),
            Time.deltaTime);
    }

    private void MovePlayerLeft()
    {
        if (currentTrack != -1)
        {
            // The move is instant, so no snapping to a lane centre is needed.
            transform.position = transform.position + new Vector3(-movingStep, 0, 0);
            currentTrack--;
        }
    }

    private void MovePlayerRight()
    {
        if (currentTrack != 1)
        {
            transform.position = transform.position + new Vector3(movingStep, 0, 0);
            currentTrack++;
        }
    }


    private void Jump()
    {
        if (_allowMovement && !_isJumping)
        {
            // A single upward impulse; _isJumping then blocks another jump until track contact
            // resets it.
            GetComponent<Rigidbody>().AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            _isJumping = true;
        }
    }

    private void Duck()
    {
    }
}
