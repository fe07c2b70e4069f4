/*
 * Runs the skier on a three-lane sloped track. Update collects a mouse swipe into phaseMovement,
 * and FixedUpdate turns each press into at most one lane change, jump or duck, pushes the player
 * forward along the hill and snaps x onto the current lane centre. Collision and trigger callbacks
 * keep the grounded flag up to date and bank coins in PlayerPrefs. On obstacles they shake the
 * camera and either spend a medkit or mark the player hurt, and a further hit costs coins.
 * SpawnPlayer places the player, and movement stays off until ActivatePlayer runs, at once or
 * after a countdown on the first round.
 */
using System.Collections;
using UI;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened component is the one other classes reach, such
    /// as PlayerStats reading HurtSlowdownRatio.
    /// </summary>
    public static PhysicsMovement Instance;
    [HideInInspector] public int coinsCollected;

    [Header("Needed random objects")] public Animator _playerAnimator;

    [Header("Movement related")] public bool allowMovement;

    public AnimationCurve jumpCurve;
    [SerializeField] private float minSwipeDistX;
    [SerializeField] private float minSwipeDistY;
    /// <summary>
    /// PlayerStats multiplies its speed by this while Hurt; for example, Rookie speed 6 × 1.16 =
    /// 6.96 drops to 6.96 × 0.65 ≈ 4.52.
    /// </summary>
    public float HurtSlowdownRatio = 0.65f;
    public float jumpForce = 8.0f;
    public float jumpVelocity = 9.0f;
    public float jumpHeight = 3;
    public float duckTime = 1;

    public float shakeTime = 0.4f;
    public float shakeAmount = 1f;
    private bool _shaking;
    /// <summary>
    /// Kept so a new duck can stop the running duck coroutine before starting its own.
    /// </summary>
    private Coroutine _ducking;
    [HideInInspector] public Rigidbody _rigidbody;
    /// <summary>
    /// Set once a press has triggered an action and cleared on the next button down, so one press
    /// yields one action however far it is dragged.
    /// </summary>
    private bool moved;

    public bool isJumping;
    public bool grounded;
    public bool isDucking;

    /// <summary>
    /// Lane index from -1 to 1, with lane centres at x = 0.5, trackWidth / 2 and trackWidth - 0.5;
    /// for example, trackWidth 3 gives 0.5, 1.5 and 2.5.
    /// </summary>
    private int currentTrack;
    private Vector3 jumpDirection;
    private float jumpSpeedFallOff;

    private float jumpTimer;
    [HideInInspector] public int obstaclesHit;

    /// <summary>
    /// Sum of press start minus current pointer position, so positive x means the pointer moved
    /// left and positive y means it moved down.
    /// </summary>
    private Vector2 phaseMovement;

    private Vector2 touchStartPos;

    /// <summary>
    /// Passed with each lane centre to BiathlonMath.IsWithinRange when deciding whether to snap x.
    /// </summary>
    private readonly float sidewayPrecision = 0.25f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        // Copied once before the first frame so forward motion has a speed even before Update
        // runs.
        World.currentWorld.playerMovementSpeed = PlayerStats.Instance.PlayerMovementSpeed;

        if (WeatherControl.Instance != null)
        {
            WeatherControl.Instance.Rain = GameObject.FindGameObjectWithTag("Rain");
            WeatherControl.Instance.Snow = GameObject.FindGameObjectWithTag("Snow");
        }
    }

    private void Update()
    {
        // While the player is not hurt, the flashing started by HandleHurt is stopped again each
        // frame.
        if (PlayerStats.Instance != null && !PlayerStats.Instance.Hurt)
        {
            var t = GameObject.FindGameObjectWithTag("HurtIndicator").GetComponent<Flashing>();
            t.StopFlash();
        }

        if (allowMovement)
        {
            // Animator speed is the stage's display speed over 16, so Rookie unhurt gives 1.0,
            // Master gives 22 / 16 = 1.375 and hurt Rookie gives 10 / 16 = 0.625.
            _playerAnimator.SetFloat("Speed", PlayerStats.Instance.NormalizedPlayerMovementSpeed / 16f);
            // The run timer only advances while movement is allowed, so the countdown and time
            // after stopping are not counted.
            Timer.IncrementTime(Time.deltaTime);
            GetSwipeMouse();
        }

        // Re-copied every frame so changes of stage or hurt state reach the world's speed at once.
        World.currentWorld.playerMovementSpeed = PlayerStats.Instance.PlayerMovementSpeed;
    }

    private void FixedUpdate()
    {
        // During an airborne jump ActualJump calls the forward push itself, so it is skipped here
        // to avoid pushing twice.
        if (!isJumping || grounded) MovePlayerConstantlyForward();

        // Input is gathered in Update but acted on here, and phaseMovement carries the swipe
        // between the two loops.
        HandleMovement();
        // Runs after any lane change so the sideways slide started this step is checked against
        // the target lane.
        CheckXAxisMovementLimits();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Track") grounded = true;

        if (col.tag == "Coin")
        {
            col.gameObject.SetActive(false);
            // Each coin adds 10 to the saved total, and the first coin ever writes 10 because the
            // key does not exist yet.
            PlayerPrefs.SetInt("goldCoins",
                PlayerPrefs.HasKey("goldCoins") ? PlayerPrefs.GetInt("goldCoins") + 10 : 10);
            Vibration.Vibrate(50);
            Progression.CoinsCollected += 10;
        }

        if (col.tag == "Obstacle" && !World.currentWorld.noObstacleCollider) Die();
    }

    private void Die()
    {
        // Counting, shake, vibration and sound happen even when the world has NoHurt set; only the
        // hurt and coin penalty depend on it.
        Progression.ObstaclesHit++;
        StartCoroutine(ShakeCamera());
        Vibration.Vibrate(600);
        AudioHandler.Instance.PlayObstacleHit();

        if (!World.currentWorld.NoHurt)
        {
            // A hit while already Hurt first costs coins, and then HandleHurt decides between
            // spending a medkit and staying hurt.
            if (PlayerStats.Instance.Hurt) RemoveObstacleHitCoins();
            HandleHurt();
        }
    }

    private IEnumerator ShakeCamera()
    {
        // A hit during a shake lets that shake run on, so the camera goes back to where it began.
        if (_shaking) yield break;
        _shaking = true;
        var elapsed = 0.0f;
        // The start position is saved so every frame's offset is taken from it rather than piling
        // up on the last one.
        var camOrgPos = Camera.main.transform.localPosition;

        while (elapsed < shakeTime)
        {
            elapsed += Time.deltaTime;
            // Each frame the camera sits at a fresh random point within shakeAmount of the saved
            // position.
            Camera.main.transform.localPosition = camOrgPos + Random.insideUnitSphere * shakeAmount;
            yield return null;
        }

        Camera.main.transform.localPosition = camOrgPos;
        _shaking = false;
    }

    private void OnCollisionEnter(Collision col)
    {
        // Touching the track ends any jump, and ActualJump sees the cleared flag and leaves its
        // loop.
        if (col.collider.tag == "Track")
        {
            isJumping = false;
            grounded = true;
            Debug.Log("Grounded");
        }
    }

    private void OnCollisionStay(Collision col)
    {
        // Ignored while jumping so that a jump starting while contact lasts is not turned straight
        // back into grounded.
        if (col.collider.tag == "Track" && !isJumping)
        {
            grounded = true;
            Debug.Log("Grounded");
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (col.collider.tag == "Track") grounded = false;
    }

    private void CheckXAxisMovementLimits()
    {
        // MovePlayerLeft and MovePlayerRight only set a sideways velocity of ±8; this check stops
        // that slide once x comes near the target lane centre, pins x exactly and zeroes the x
        // velocity.
        switch (currentTrack)
        {
            case -1:
                if (BiathlonMath.IsWithinRange(transform.position.x, 0.5f, sidewayPrecision))
                {
                    transform.position = new Vector3(0.5f, transform.position.y, transform.position.z);
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }

                break;

            case 0:
                if (BiathlonMath.IsWithinRange(transform.position.x, World.currentWorld.trackWidth / 2f,
                    sidewayPrecision))
                {
                    transform.position =
                        new Vector3(World.currentWorld.trackWidth / 2f, transform.position.y, transform.position.z);
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }

                break;

            case 1:
                if (BiathlonMath.IsWithinRange(transform.position.x, World.currentWorld.trackWidth - 0.5f,
                    sidewayPrecision))
                {
                    transform.position = new Vector3(World.currentWorld.trackWidth - 0.5f, transform.position.y,
                        transform.position.z);
                    _rigidbody.velocity = new Vector3(0, _rigidbody.velocity.y, _rigidbody.velocity.z);
                }

                break;
        }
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

    /// <summary>
    /// On button down the swipe restarts. While the button is held, each frame adds the movement
    /// since the last frame and moves the start point. On release the last bit is added, so the
    /// total equals press start minus current position; for example, a press at x 500 dragged to
    /// 380 gives phaseMovement.x = 120.
    /// </summary>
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
        // Does nothing while input is disabled or after this press has already acted.
        if (!allowMovement || moved) return;


        // The larger axis wins, and equal magnitudes do nothing. Only the used axis is reset, and
        // moved then blocks any other action until the next press.
        if (Mathf.Abs(phaseMovement.x) > Mathf.Abs(phaseMovement.y) && Mathf.Abs(phaseMovement.x) > minSwipeDistX)
        {
            // A positive x (pointer moved left) goes left. Positive y (pointer moved down on
            // screen) ducks, and negative y jumps.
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


    private void MovePlayerLeft()
    {
        if (currentTrack != -1)
        {
            // currentTrack changes at once while the body is still sliding, so the lane index
            // leads the actual position until CheckXAxisMovementLimits stops it.
            _rigidbody.velocity = new Vector3(-8, _rigidbody.velocity.y, _rigidbody.velocity.z);
            currentTrack--;
        }
    }

    private void MovePlayerRight()
    {
        if (currentTrack != 1)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(8, GetComponent<Rigidbody>().velocity.y,
                GetComponent<Rigidbody>().velocity.z);
            currentTrack++;
        }
    }


    private void Jump()
    {
        // Only a grounded player can jump, and grounded is cleared here so a second swipe cannot
        // start another jump coroutine.
        if (grounded)
        {
            isJumping = true;
            grounded = false;
            jumpTimer = 0;

            StartCoroutine(ActualJump());
        }
    }

    private IEnumerator ActualJump()
    {
        // Track height here minus height 1 unit ahead; a negative value means the track rises
        // ahead. For example, heights 10 and 10.4 give -0.4, so jumps scale by 1.4, while flat or
        // downhill track scales by 1.
        var heightOffset = BiathlonNoise.GetTrackHeightValue(transform.position.z) -
                           BiathlonNoise.GetTrackHeightValue(transform.position.z + 1f);

        if (heightOffset < 0)
        {
            heightOffset = Mathf.Abs(heightOffset) + 1;
            Debug.Log("Jumping uphill, normalizing jump with " + heightOffset);
        }
        else
        {
            heightOffset = 1;
        }


        // Runs one second past the last curve key so the falling part of the curve can finish.
        // A landing on the track, which clears isJumping, ends the jump here too.
        while (isJumping && jumpTimer < jumpCurve.keys[jumpCurve.length - 1].time + 1f)
        {
            // The curve value is added straight to y each step as a displacement, not as a height;
            // for example, a curve value of 0.1 with jumpHeight 3 and heightOffset 1 raises y by
            // 0.3.
            jumpTimer += Time.deltaTime;
            jumpSpeedFallOff = jumpCurve.Evaluate(jumpTimer);

            transform.position = new Vector3(transform.position.x,
                transform.position.y + jumpSpeedFallOff * jumpHeight * heightOffset, transform.position.z);

            // FixedUpdate skips the forward push while airborne, so the jump supplies it here.
            MovePlayerConstantlyForward();

            // The jump lands early only on the falling part of the curve (value below 0), once the
            // next step would put y below track height plus 1.
            if (transform.position.y + jumpSpeedFallOff * jumpHeight <
                BiathlonNoise.GetTrackHeightValue(transform.position.z) + 1f && jumpCurve.Evaluate(jumpTimer) < 0)
            {
                isJumping = false;
                grounded = true;
                yield break;
            }

            // The very short wait means the loop resumes on a following frame, so in practice it
            // steps about once per frame.
            yield return new WaitForSeconds(0.001f);
        }

        // Reached when the curve time runs out or a track collision already cleared isJumping.
        isJumping = false;
    }

    private void Duck()
    {
        if (_ducking != null) StopCoroutine(_ducking);
        _ducking = StartCoroutine(actualDucking());
    }

    /// <summary>
    /// Keeps isDucking true for duckTime seconds; a new duck during an old one restarts the timer.
    /// </summary>
    private IEnumerator actualDucking()
    {
        // Holds elapsed time since the duck began.
        var startTime = 0.0f;
        isDucking = true;

        while (startTime < duckTime)
        {
            startTime += Time.deltaTime;
            yield return null;
        }

        isDucking = false;
    }

    private void MovePlayerConstantlyForward()
    {
        if (!allowMovement) return;

        // Speed along the slope is taken from two track samples 0.1 apart at the player's z.
        // HyperSpeed overrides it with 40. The result moves the world's player transform together
        // with the jump and duck flags.
        BiathlonPhysics.MoveObjectForwardOnTrack(World.currentWorld.player.transform,
            BiathlonPhysics.CalculateHillForwardVelocity(
                new Vector2(BiathlonNoise.GetTrackHeightValue(transform.position.z), transform.position.z),
                new Vector2(BiathlonNoise.GetTrackHeightValue(transform.position.z + 0.1f), transform.position.z + 0.1f),
                World.currentWorld.HyperSpeed ? 40 : World.currentWorld.playerMovementSpeed),
            isJumping, isDucking);
    }

    public void SpawnPlayer()
    {
        // Places the player in the middle lane at z = 2, 2 units above the track there.
        transform.position =
            new Vector3(World.currentWorld.trackWidth / 2f, BiathlonNoise.GetTrackHeightValue(2) + 2f, 2);
        // Only the first round shows the countdown; later rounds start moving at once.
        if (Counter.roundCounter == 0)
            StartCoroutine(StartTimer());
        else
            ActivatePlayer();
    }

    private void ActivatePlayer()
    {
        allowMovement = true;
        isJumping = false;
        grounded = true;
        // This sets gravity for the whole physics scene, not only for this body.
        Physics.gravity = Vector3.down * 0.5f;
        SkiingSound.Instance.StartPlaying();
    }

    private IEnumerator StartTimer()
    {
        var skiUI = GameObject.FindGameObjectWithTag("SkiUI").GetComponent<SkiUI>();
        skiUI.SetStartCountdownObjectState(true);
        skiUI.SetStartCountdownText(string.Empty);

        // One wait object is reused for every one-second pause.
        var timer = new WaitForSeconds(1.0f);


        yield return timer;

        skiUI.SetStartCountdownText("3");
        yield return timer;

        skiUI.SetStartCountdownText("2");
        yield return timer;

        skiUI.SetStartCountdownText("1");
        yield return timer;

        // "START" is shown when no localization is present, and the player is released at this
        // moment, about four seconds after the countdown begins.
        skiUI.SetStartCountdownText(NewLocalization.Instance == null ? "START" : NewLocalization.Instance.GetText("start"));
        ActivatePlayer();
        yield return timer;

        skiUI.SetStartCountdownObjectState(false);
    }

    public void HandleHurt()
    {
        // With no medkits, the first hit marks the player hurt and starts the flashing, and later
        // hits change nothing here.
        if (PlayerStats.Instance.MedKits == 0)
        {
            if (PlayerStats.Instance.Hurt) return;

            PlayerStats.Instance.Hurt = true;
            var t = GameObject.FindGameObjectWithTag("HurtIndicator").GetComponent<Flashing>();
            t.StartFlash();
        }
        else
        {
            // Both counters drop so that PlayerStats.GetStats, which reads
            // Progression.CurrentMedkits after the first shooting, sees the spent medkit.
            PlayerStats.Instance.MedKits--;
            Progression.CurrentMedkits--;
            MedkitAnimation.PlayAnimationOnce();
        }
    }

    private void RemoveObstacleHitCoins()
    {
        // The penalty takes 400 off the saved coins, floored at 0; for example, 650 becomes 250
        // and 300 becomes 0.
        if (!PlayerPrefs.HasKey("goldCoins")) return;

        if (PlayerPrefs.GetInt("goldCoins") > 400)
            PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") - 400);
        else
            PlayerPrefs.SetInt("goldCoins", 0);

        CoinAnimation.PlayAnimationOnce();
    }
}
