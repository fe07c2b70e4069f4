/*
 * Runs a three-lane runner player on a Rigidbody. While movement is allowed, Update adds mouse
 * drag into phaseMovement. FixedUpdate then snaps the player onto its target lane, holds forward
 * speed at MovementSpeed, and turns the drag into at most one lane change, jump or duck per press.
 * Trigger and collision callbacks keep grounded and isJumping in step with contact on Track-tagged
 * objects, count coins and count obstacle hits with a camera shake and vibration. Start caches the
 * Rigidbody, and SpawnPlayer places the player, enables movement and sets gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMovement : MonoBehaviour
{

    public bool allowMovement;
    public float SidewayMovementLimit;
    public float MovementSpeed;

    public AnimationCurve jumpCurve;

    [HideInInspector]
    public int coinsCollected;

    public float jumpForce = 8.0f;
    public float jumpVelocity = 9.0f;
    public float jumpHeight = 3.0f;

    public float duckTime = 1.0f;

    private float sidewayPrecision = 0.25f;

    [SerializeField]
    private float minSwipeDistX = 0;
    [SerializeField]
    private float minSwipeDistY = 0;

    [HideInInspector]
    public Rigidbody _rigidbody;

    /// <summary>
    /// Cleared when a press begins and set once HandleMovement acts, so one press yields one
    /// action.
    /// </summary>
    private bool moved;

    public bool isJumping;
    public bool grounded;
    public bool isDucking;
    /// <summary>
    /// Lane index: -1 left, 0 middle, 1 right. Only MovePlayerLeft and MovePlayerRight change it,
    /// and both stop at the ends.
    /// </summary>
    private int currentTrack;


    public float shakeTime = 0.4f;
    public float shakeAmount = 1f;
    private bool _shaking;
    private Coroutine _ducking;

    private Vector3 jumpDirection;
    private float jumpSpeedFallOff;
    private float jumpTimer;  

    [HideInInspector]
    public int obstaclesHit;

    /// <summary>
    /// Drag is summed as start minus current position, so positive x means the pointer moved left
    /// and positive y means it moved down.
    /// </summary>
    private Vector2 phaseMovement;
    private Vector2 touchStartPos;

    // Use this for initialization
    void Start()
    {
  

        _rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (allowMovement)
        {
            GetSwipeMouse();

        }
    }

    void FixedUpdate()
    {
        CheckXAxisMovementLimits();

        MovePlayerConstantlyForward();

        HandleMovement();


    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Track")
        {
            grounded = true;

        }

        if (col.tag == "Coin")
        {
            // Deactivating the coin stops it from triggering again, so each coin is counted once.
            col.gameObject.SetActive(false);
           
            coinsCollected++;
      

        }

        if (col.tag == "Obstacle")
        {
            if (!World.currentWorld.noObstacleCollider)
            {

                Die();
            }
        }
    }

    /// <summary>
    /// The run does not end here: the hit is counted, the camera shakes and the device vibrates.
    /// </summary>
    void Die()
    {
        obstaclesHit++;
        StartCoroutine(ShakeCamera());
        Vibration.Vibrate(600);
    }

    IEnumerator ShakeCamera()
    {
        // A hit during a shake lets that shake run on, so the camera goes back to where it began.
        if (_shaking) yield break;
        _shaking = true;
        float elapsed = 0f;
        // The position before the shake is kept so it can be restored exactly when the loop
        // finishes.
        Vector3 camOrgPos = Camera.main.transform.localPosition;
        while (elapsed < shakeTime)
        {
            elapsed += Time.deltaTime;
            Camera.main.transform.localPosition = camOrgPos + Random.insideUnitSphere * shakeAmount;
            yield return null;
        }
       

        Camera.main.transform.localPosition = camOrgPos;
        _shaking = false;
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag == "Track")
        {
            // This is the only place isJumping is cleared, so a jump ends on the first new contact
            // with the track.
            isJumping = false;
            grounded = true;
        }
    }


    void OnCollisionStay(Collision col)
    {
        if (col.collider.tag == "Track")
        {
            // While a jump is under way, staying in contact with the track does not restore
            // grounded. The print runs on every physics step spent in contact.
            if (!isJumping)
            {
                grounded = true;
                print("Grounded");
            }
        }


    }

    void OnCollisionExit(Collision col)
    {
        if (col.collider.tag == "Track")
        {

            // Leaving the track clears grounded, so Jump is refused until contact resumes.
            grounded = false;
        }

    }

    void CheckXAxisMovementLimits()
    {
        // Lane centres are the track's middle and SidewayMovementLimit either side. Once x comes within
        // sidewayPrecision of the current lane's centre, x is snapped there and sideways velocity
        // stopped. Sideways travel per physics step (2 × MovementSpeed × fixed timestep) must stay
        // under 2 × sidewayPrecision = 0.5, or the player can step past the window. With speed 10
        // and a 0.02 step that is 0.4.
        switch (currentTrack)
        {
            //left
            case -1:
                // Example: with trackWidth 10 and SidewayMovementLimit 3, the lane centres are x =
                // 2, 5 and 8.
                if (BiathlonMath.IsWithinRange(transform.position.x, World.currentWorld.trackWidth / 2f - SidewayMovementLimit, sidewayPrecision))
                {
                    transform.position = new Vector3(World.currentWorld.trackWidth / 2f - SidewayMovementLimit, transform.position.y, transform.position.z);
                    // Only sideways velocity is zeroed, so forward and vertical motion go on.
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }
                break;
            case 0:
                if (BiathlonMath.IsWithinRange(transform.position.x, World.currentWorld.trackWidth / 2f, sidewayPrecision))
                {
                    transform.position = new Vector3(World.currentWorld.trackWidth / 2f, transform.position.y, transform.position.z);
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }

                break;
            case 1:
                if (BiathlonMath.IsWithinRange(transform.position.x, World.currentWorld.trackWidth / 2f + SidewayMovementLimit, sidewayPrecision))
                {
                    transform.position = new Vector3(World.currentWorld.trackWidth / 2f + SidewayMovementLimit, transform.position.y, transform.position.z);
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }
                break;
        }

    }

    void GetSwipeAndroid()
    {
        // Follows the first touch only and adds drag the same way GetSwipeMouse does.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchStartPos = touch.position;
                    phaseMovement = Vector2.zero;
                    moved = false;
                    break;
                case TouchPhase.Ended:
                    Vector2 touchMoveDistEnded = touchStartPos - touch.position;
                    phaseMovement += touchMoveDistEnded;
                    break;

                case TouchPhase.Moved:
                    Vector2 touchMoveDistMoved = touchStartPos - touch.position;
                    // Moving the start point to the current position means each step adds only new
                    // motion, so the sum equals the whole drag since the press.
                    touchStartPos = touch.position;
                    phaseMovement += touchMoveDistMoved;
                    break;
            }
        }

    }

    void GetSwipeMouse()
    {

        if (Input.GetMouseButtonDown(0))
        {
            touchStartPos = Input.mousePosition;
            phaseMovement = Vector2.zero;
            moved = false;
        }

        else if (Input.GetMouseButtonUp(0))
        {
            // Adds the last bit of motion between the previous held frame and the release.
            Vector2 touchMoveDistEnded = touchStartPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            phaseMovement += touchMoveDistEnded;
        }

        else if (Input.GetMouseButton(0))
        {
            Vector2 touchMoveDistCanceled = touchStartPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            touchStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            phaseMovement += touchMoveDistCanceled;
        }
    }

    /// <summary>
    /// The drag builds up in Update while this runs in FixedUpdate, so an action can fire before
    /// release, as soon as the threshold is passed.
    /// </summary>
    void HandleMovement()
    {
        if (allowMovement && !moved)
        {


            // The larger axis wins and must beat its threshold. Example: drag (40, -10) with
            // minSwipeDistX 30 gives 40 > 10 and 40 > 30, so the player moves left. With equal
            // magnitudes neither branch runs.
            if (Mathf.Abs(phaseMovement.x) > Mathf.Abs(phaseMovement.y) && Mathf.Abs(phaseMovement.x) > minSwipeDistX)
            {
                if (phaseMovement.x > minSwipeDistX)
                    MovePlayerLeft();
                else if (phaseMovement.x < -minSwipeDistX)
                    MovePlayerRight();

                // Only the axis just used is cleared. moved blocks any further action until the
                // next press.
                phaseMovement.x = 0;

                moved = true;
            }
            else if (Mathf.Abs(phaseMovement.x) < Mathf.Abs(phaseMovement.y) && Mathf.Abs(phaseMovement.y) > minSwipeDistY)
            {
                if (phaseMovement.y > minSwipeDistY)
                    Duck();
                else if (phaseMovement.y < -minSwipeDistY)
                    Jump();

                phaseMovement.y = 0;
                moved = true;
            }
        }
    }

    void MovePlayerLeft()
    {
        if (currentTrack != -1)
        {
            // The player moves sideways at twice MovementSpeed until CheckXAxisMovementLimits
            // snaps x at the new lane. currentTrack changes at once, so the snap aims at the new
            // lane.
            _rigidbody.velocity = new Vector3(-MovementSpeed * 2, _rigidbody.velocity.y, _rigidbody.velocity.z);
        
            currentTrack--;
        }
    }

    void MovePlayerRight()
    {
        if (currentTrack != 1)
        {
            // Mirror of MovePlayerLeft, stopping at lane 1.
            GetComponent<Rigidbody>().velocity = new Vector3(MovementSpeed * 2, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);

          
            currentTrack++;
        }
    }


    void Jump()
    {

        // grounded is cleared at once, so a second swipe before landing cannot add more lift.
        if (grounded)
        {
            isJumping = true;
            grounded = false;

            jumpTimer = 0;

            StartCoroutine(ActualJump());
           
        }

    }

    IEnumerator ActualJump()
    {
        // Adds jumpHeight to the upward velocity in one step. The gravity set in SpawnPlayer
        // brings the player back down.
        _rigidbody.velocity += Vector3.up * (jumpHeight);
        yield return null;

    }



    void Duck()
    {
        // A duck during another restarts its time instead of ending with the first.
        if (_ducking != null) StopCoroutine(_ducking);
        // The handle is kept so that a later Duck can stop this run.
        _ducking = StartCoroutine(actualDucking());

    }

    IEnumerator actualDucking()
    {
        float startTime = 0;
        isDucking = true;

        // Adds up scaled frame time, so isDucking stays true for about duckTime seconds.
        while (startTime < duckTime)
        {
            startTime += Time.deltaTime;
            yield return 0;

        }

        isDucking = false;


    }

    // Move constantly along the z-axis
    void MovePlayerConstantlyForward()
    {
        if (!allowMovement) return;

        // Forward speed is forced every physics step. Sideways and vertical velocity are kept.
        _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, _rigidbody.velocity.y, MovementSpeed);
    }

    public void SpawnPlayer()
    {
        // Starts in the middle lane at z = 2, two units above the value
        // BiathlonNoise.GetTrackHeightValue gives for 2.
        transform.position = new Vector3(World.currentWorld.trackWidth / 2f, BiathlonNoise.GetTrackHeightValue(2) + 2, 2);

        allowMovement = true;
        isJumping = false;
        grounded = true;
        // Physics.gravity is global, so this weaker pull applies to every Rigidbody in the scene.
        Physics.gravity = Vector3.down * 0.5f;

        // Sends the level, round, seeds and generation settings of the current world to analytics
        // when the run starts.
        AnalyticManager.StartSkiingLevel(Counter.level, Counter.roundCounter, World.currentWorld.worldSeed, World.currentWorld.trackSeed, World.currentWorld.curveSeed, World.currentWorld.objectSeed,
            World.currentWorld.worldScale, World.currentWorld.trackScale, World.currentWorld.worldMultiplier, World.currentWorld.trackMultiplier, World.currentWorld.curveDistance, World.currentWorld.minCurveDistance,
            World.currentWorld.safeZone, World.currentWorld.playerMovementSpeed);
    }


}
