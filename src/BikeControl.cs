/*
 * Runs one bike, either the player's or an AI one, moving it forward at _speed on every physics
 * step. While turningAllowed is set, touches in the bottom screen corners steer it sideways within
 * x -4..4. When no turn is held, the lean eases back to level, and a downward raycast decides
 * grounded state, gravity, engine sound and animation. Collision and trigger callbacks handle
 * ramps, crashes, pickups and station zones. A crash saves constraints, position and the obstacle
 * so that ResetBike can restore them. Boosters and shields share the global layer 8/9 collision
 * setting, ended later through Invoke timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeControl : MonoBehaviour
{
    /// <summary>
    /// Each bike's Awake overwrites this, so with several bikes in a scene it holds whichever woke
    /// last.
    /// </summary>
    public static BikeControl Instance;

    /// <summary>
    /// bikeSet and bodySet are used in parallel: Awake hides every entry, then shows the same index
    /// in both, so they need matching order and, for AI bikes, at least 8 entries.
    /// </summary>
    public GameObject[] bikeSet;
    public GameObject[] bodySet;

    [SerializeField]
    public float _speed = .2f, _orgSpeed = 30;
    public bool turningAllowed = true;

    /// <summary>
    /// The rotation the body is slerped toward each step, set by turns, lean easing and station
    /// snaps.
    /// </summary>
    Quaternion targRotation = Quaternion.identity;

    [HideInInspector]
    public bool isTurning, isSliding, isJumping;
    /// <summary>
    /// Sets yaw relative to lean, as -bikeDrift times the lean angle.
    /// </summary>
    float bikeDrift = 0.5f;

    [SerializeField]
    AudioSource _soundSource;

    [SerializeField]
    bool IsAI = false, KeyboardEnabled = true;

    [SerializeField]
    Transform tyre1, tyre2, handle;
    [SerializeField]
    Rigidbody _rigidBody;
    [SerializeField]
    ParticleSystem.EmissionModule _emission;
    [SerializeField]
    ParticleSystem.MainModule _mainMod;
    [SerializeField]
    ParticleSystem _particles;
    Quaternion handleRotation;
    /// <summary>
    /// Lean angle in degrees, positive for left and negative for right. Turns clamp it to ±30,
    /// while easing clamps within ±90 toward 0.
    /// </summary>
    float lean;
    [SerializeField]
    Animator _playerAnimator;
    [SerializeField]
    Animator _bikeAnimator;
    /// <summary>
    /// Set by StopBike and cleared by ResetBike. While set, FixedUpdate returns before any
    /// movement.
    /// </summary>
    bool playerStopped;

    /// <summary>
    /// Set true only when the ground ray hits layer 11. A hit on any other layer leaves the
    /// previous value, and JumpPlayer refuses to jump while false.
    /// </summary>
    [SerializeField]
    bool isGrounded;
    [HideInInspector]
    public bool LeftPressed, rightPressed;
    /// <summary>
    /// Constraints saved at the moment of a crash and restored by ResetBike after the crash frees
    /// all axes.
    /// </summary>
    RigidbodyConstraints lastConstraints;
    [HideInInspector]
    public bool boosterOn;

    [SerializeField]
    bool NeedCollision = true;
    Vector3 slide = Vector3.zero;
    Vector3 startSlide = Vector3.zero;
    /// <summary>
    /// Position saved at a crash; ResetBike respawns 1 unit above it.
    /// </summary>
    Vector3 lastCrashedPos = Vector3.zero;
    [SerializeField]
    Transform bikeBody;
    [SerializeField]
    Transform body2;
    /// <summary>
    /// The obstacle hit at the last crash, used by ResetBike to find and destroy its snake.
    /// </summary>
    GameObject lastTrain;
    /// <summary>
    /// Set when a slide obstacle causes a crash and cleared 5 seconds after ResetBike, so further
    /// slide obstacles pass during that window.
    /// </summary>
    bool isSliderSafe;

    [SerializeField]
    GameObject bikeLight, sheildEffect;

    void Awake()
    {
        Instance = this;

        _emission = _particles.emission;
        _mainMod = _particles.main;

        // Layer collision ignoring is a global Physics setting, so the true branch explicitly
        // re-enables 8/9 contact in case an earlier ignore is still in effect.
        if (!NeedCollision)
        {
            Physics.IgnoreLayerCollision(8, 9);
        }
        else
        {
            Physics.IgnoreLayerCollision(8, 9, false);

        }

        // Layers 8 and 10 never collide, whatever the mode.
        Physics.IgnoreLayerCollision(8, 10);

        // Modes other than these three keep the inspector _speed.
        if (GameManager._mode == GameMode.challenge)
        {
            _speed = 30f;
        }
        else if (GameManager._mode == GameMode.help)
        {
            _speed = 28f;
        }
        else if (GameManager._mode == GameMode.multiplay)
        {
            _speed = 35;
            // In multiplay, bikes sharing this layer pass through one another.
            Physics.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
        }

        _orgSpeed = _speed;

        // AI bikes keep their inspector turningAllowed; the player bike is always allowed to
        // steer.
        if (!IsAI)
        {
            turningAllowed = true;
        }

        sheildEffect.SetActive(false);

        foreach (var item in bikeSet)
        {
            item.SetActive(false);
        }

        foreach (var item in bodySet)
        {
            item.SetActive(false);
        }

        if (!IsAI)
        {
            bikeSet[UpgradeHandler.selectedBike].SetActive(true);
            bodySet[UpgradeHandler.selectedBike].SetActive(true);
        }
        else
        {
            // Random.Range with integers excludes the upper bound, so the index is 0 to 7.
            int rand = Random.Range(0, 8);
            bikeSet[rand].SetActive(true);
            bodySet[rand].SetActive(true);
        }
    }
    void FixedUpdate()
    {
        // While paused or stopped, the animator and engine sound are switched off and nothing
        // moves or steers.
        if (GameManager.isPause || playerStopped)
        {
            _bikeAnimator.enabled = false;
            _soundSource.enabled = false;
            return;
        }

        if (_speed < 5)
        {
            _bikeAnimator.enabled = false;
        }

        // With a rigidbody, the move is along the body's own forward at _speed per second; for
        // example, 30 at a 0.02 s step moves 0.6 units. The fallback moves _speed units along
        // world forward on each step.
        if (_rigidBody)
        {
            _rigidBody.transform.position += _rigidBody.transform.forward * (_speed * Time.deltaTime);
        }
        else
        {
            transform.position += Vector3.forward * _speed;
        }

        if (turningAllowed)
        {
            // Touch zones are the bottom 30% of the screen within the left or right 20%. For
            // example, on a 1920x1080 screen, a left turn needs x < 384 and y < 324.
            if (Input.GetMouseButton(0))
            {
                if (Input.mousePosition.x < Screen.width * 0.2f)
                {
                    if (Input.mousePosition.y < Screen.height * 0.3f)
                    {
                        LeftPressed = true;
                        rightPressed = false;
                        LeftTurn();

                        // Turn values used across this class: 0 riding straight, 1 right, 2 left,
                        // 3 slide, 4 jump.
                        _playerAnimator.SetInteger("Turn", 2);
                        _bikeAnimator.enabled = false;
                        if (PlayerHelp.Instance)
                        {
                            PlayerHelp.Instance.checkPlayerTurn();
                        }
                    }


                }
                if (Input.mousePosition.x > Screen.width * 0.8f)
                {
                    if (Input.mousePosition.y < Screen.height * 0.3f)
                    {
                        rightPressed = true;
                        LeftPressed = false;
                        RightTurn();

                        _playerAnimator.SetInteger("Turn", 1);
                        _bikeAnimator.enabled = false;
                        if (PlayerHelp.Instance)
                        {
                            PlayerHelp.Instance.checkPlayerTurn();
                        }
                    }
                }

            }
            // Releasing the button clears the turn flags, which starts the lean easing below on
            // the same step.
            if (!Input.GetMouseButton(0))
            {
                rightPressed = false;
                LeftPressed = false;
                isTurning = false;

            }

            // The animation returns to straight only when no turn, slide or jump is active.
            if (!rightPressed && !LeftPressed && !isTurning && !isSliding && !isJumping)

            {
                _playerAnimator.SetInteger("Turn", 0);
                _bikeAnimator.enabled = true;

            }


            // The lean eases back toward 0 by 1 per step. The clamp stops it at 0 instead of
            // overshooting, so a lean of 30 takes 30 steps to level.
            if (!isTurning)
            {
                if (lean > 0)
                {
                    lean--;
                    lean = Mathf.Clamp(lean, 0, 90);
                }
                else
                {
                    lean++;
                    lean = Mathf.Clamp(lean, -90, 0);
                }

                // The vector is scaled by the lean. With bikeDrift 0.5 and a lean of 30, that gives
                // yaw -15° and roll 30°.
                targRotation = Quaternion.Euler(new Vector3(transform.rotation.x, -bikeDrift, 1) * lean);
            }
        }

        // Help mode repeats the easing outside the turningAllowed check, so the lean still levels
        // while steering is locked. When both blocks run, the lean moves 2 per step, so a lean of
        // 30 levels in 15 steps.
        if (GameManager._mode == GameMode.help && !rightPressed && !LeftPressed && !isTurning && !isSliding && !isJumping)
        {
            _playerAnimator.SetInteger("Turn", 0);
            _bikeAnimator.enabled = true;

            if (!isTurning)
            {
                if (lean > 0)
                {
                    lean--;
                    lean = Mathf.Clamp(lean, 0, 90);
                }
                else
                {
                    lean++;
                    lean = Mathf.Clamp(lean, -90, 0);
                }

                targRotation = Quaternion.Euler(new Vector3(transform.rotation.x, -bikeDrift, 1) * lean);

            }
        }

        // Particles emit only while a turn is held.
        _emission.enabled = isTurning;

        // With a 0.02 s step the factor is 0.4, closing 40% of the remaining angle each step.
        transform.rotation = Quaternion.Slerp(transform.rotation, targRotation, Time.deltaTime * 20);

        // The handle turns opposite to the body: the z component of targRotation is halved and the
        // result inverted.
        handleRotation = new Quaternion(targRotation.x, targRotation.y, targRotation.z / 2, targRotation.w);
        handle.localRotation = Quaternion.Slerp(handle.localRotation, Quaternion.Inverse(handleRotation),
                                                 Time.deltaTime * 20);

        // Keeps the bike within the lane band x -4..4.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -4, 4), transform.position.y, transform.position.z);
        // Because & binds tighter than ||, this clears the turn flags when turning at the right
        // edge, or at any time at the left edge.
        if (isTurning & transform.position.x >= 4 || transform.position.x <= -4)
        {
            isTurning = false;
            LeftPressed = false;
            rightPressed = false;

        }


        // Wheels spin _speed × 0.1 degrees per step; for example, 30 gives 3°.
        tyre1.Rotate(Vector3.right * (_speed * .1f));
        tyre2.Rotate(Vector3.right * (_speed * .1f));

        // Caps physics velocity from ramps and jumps at 20; forward motion is by position, so it
        // is not limited here.
        _rigidBody.velocity = Vector3.ClampMagnitude(_rigidBody.velocity, 20);

        _soundSource.enabled = true;
        RaycastHit hit = new RaycastHit();

        // The ray starts 1 unit above the pivot and reaches 3 units down, so ground up to 2 units
        // below the pivot counts.
        if (Physics.Raycast(transform.position + Vector3.up * 1, -Vector3.up * 3f, out hit, 3))
        {
            if (hit.collider.gameObject.layer == 11)
            {
                isGrounded = true;
                if (!IsAI)
                {
                    // Gravity is global, so the player bike sets it for every rigidbody, AI bikes
                    // included: -25 on the ground and -50 in the air.
                    Physics.gravity = Vector3.up * -25;
                }
            }
        }
        else
        {
            isGrounded = false;
            if (!IsAI)
            {
                Physics.gravity = Vector3.up * -50;
            }

        }

        // These override every earlier enable in the step, so sound and bike animation run only
        // while grounded.
        _soundSource.enabled = isGrounded;
        _bikeAnimator.enabled = isGrounded;
    }
    public void JumpPlayer()
    {
        Debug.Log("Jump before " + isGrounded + " velocity " + _rigidBody.velocity.y);
        // Jumping works only from the ground. Velocity is zeroed first so each jump gets the same
        // 15000 push; isJumping stays set until SlideFinished.
        if (!isGrounded)
            return;

        Debug.Log("Jump");
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.AddForce(transform.up * 15000);

        isJumping = true;
        _playerAnimator.SetInteger("Turn", 4);
        if (PlayerHelp.Instance)
        {
            PlayerHelp.Instance.checkJumpAndSlide();
        }


    }
    public void SlidePlayer()
    {
        // Sliding needs no grounded check. Turn value 3 is what lets slide obstacles pass in
        // OnTriggerEnter.
        _playerAnimator.SetInteger("Turn", 3);
        isSliding = true;
        if (PlayerHelp.Instance)
        {
            PlayerHelp.Instance.checkJumpAndSlide();
        }

    }

    public void SetParticleColor()
    {
        _mainMod.startColor = TrackCreator.Instance.GetColor();
    }

    #region SLIDE Control
    public void SlideFinished()
    {
        // Clears both slide and jump, and restores the camera offset used outside stations.
        isSliding = false;
        isJumping = false;
        CamFollowSimple.Instance.offset.y = 2.7f;
        CamFollowSimple.Instance.offset.z = -3.5f;
        _playerAnimator.SetInteger("Turn", 0);
    }
    #endregion
    /// <summary>
    /// Reversing from a right lean snaps it to 0 first. For example, -20 + 2 clamps to 0.
    /// </summary>
    void LeftTurn()
    {
        transform.position = transform.position - Vector3.right * .1f;

        // Each held step moves 0.1 left and adds 2, so lean goes from 0 to the 30 cap in 15 steps.
        lean = lean + 2;
        lean = Mathf.Clamp(lean, 0, 30);
        targRotation = Quaternion.Euler(new Vector3(0, -bikeDrift, 1) * lean);
        isTurning = true;

    }
    public void LeftTurnAI()
    {
        transform.position = transform.position - Vector3.right * .1f;

        // Adds 4 per call, reaching the 30 cap from 0 in 8 calls (28 after 7, then 32 clamped to
        // 30).
        lean = lean + 4;
        lean = Mathf.Clamp(lean, 0, 30);
        targRotation = Quaternion.Euler(new Vector3(0, -bikeDrift, 1) * lean);
        isTurning = true;
    }
    public void NormalizeTurn()
    {
        // Does nothing while a turn is held; otherwise it eases 4 per call, four times the rate of
        // FixedUpdate.
        if (!isTurning)
        {
            if (lean > 0)
            {
                lean -= 4;
                lean = Mathf.Clamp(lean, 0, 90);
            }
            else
            {
                lean += 4;
                lean = Mathf.Clamp(lean, -90, 0);
            }

            targRotation = Quaternion.Euler(new Vector3(transform.rotation.x, -bikeDrift, 1) * lean);

        }
    }
    void RightTurn()
    {
        transform.position = transform.position + Vector3.right * .1f;

        // Mirror of LeftTurn: the lean goes negative, and a left lean snaps to 0 first.
        lean = lean - 2;
        lean = Mathf.Clamp(lean, -30, 0);
        targRotation = Quaternion.Euler(new Vector3(0, -bikeDrift, 1) * lean);
        isTurning = true;

    }

    public void RightTurnAI()
    {
        transform.position = transform.position + Vector3.right * .1f;

        lean = lean - 4;
        lean = Mathf.Clamp(lean, -30, 0);
        targRotation = Quaternion.Euler(new Vector3(0, -bikeDrift, 1) * lean);
        isTurning = true;
    }
    public void PointerDown(bool isLeft)
    {
        // Clearing first ensures only one side stays pressed; this sets flags only and moves
        // nothing.
        PointerUp();

        if (isLeft)
        {
            LeftPressed = true;
        }
        else
        {
            rightPressed = true;
        }
    }
    public void PointerUp()
    {
        LeftPressed = false;
        rightPressed = false;
        isTurning = false;

    }
    void OnCollisionEnter(Collision cols)
    {
        if (GameManager.isPause)
            return;
        // Every collision while not paused zeroes motion first, so ramp impulses start from rest.
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = Vector3.zero;

        if (cols.collider.CompareTag("Ramp"))
        {

            // A small ramp gives a 5000 impulse along the bike's up and counts a jump; a big ramp
            // gives 10000 and counts none.
            _rigidBody.AddRelativeForce(Vector3.up * 5000, ForceMode.Impulse);

            _bikeAnimator.enabled = false;
            GameManager.Instance.jumps++;
            Debug.Log("Ramp Jump");

        }
        if (cols.collider.CompareTag("RampBig"))
        {

            _rigidBody.AddRelativeForce(Vector3.up * 10000, ForceMode.Impulse);

            _bikeAnimator.enabled = false;
            Debug.Log("Ramp Jump Big");


        }
        // Crash sequence: report failure, disable the obstacle's collider so it cannot hit again,
        // save state for ResetBike, free all axes so the bike tumbles, push it away from the
        // obstacle's centre, and detach the camera from the player.
        if (cols.collider.CompareTag("Danger") && !boosterOn)
        {
            _bikeAnimator.enabled = false;
            SoundManager.obj.PlaySource3Clip(3, 0, " no char sound");

            GameManager.Instance.Fail(transform.GetComponent<BikeControl>(), "TRY AGAIN");
            cols.collider.enabled = false;
            lastConstraints = _rigidBody.constraints;
            lastCrashedPos = transform.position;
            lastTrain = cols.gameObject;
            _rigidBody.constraints = RigidbodyConstraints.None;
            _rigidBody.velocity = Vector3.zero;
            _rigidBody.angularVelocity = Vector3.zero;
            Vector3 dir = (transform.position - cols.transform.position).normalized;
            _rigidBody.AddForce(dir * 1500, ForceMode.Force);

            if (!IsAI)
                CamFollowSimple.Instance.player = null;



        }

        // Unlike Danger, this ignores boosterOn, records the obstacle's parent, and leaves the
        // camera following.
        if (cols.collider.CompareTag("Danger2"))
        {
            GameManager.Instance.Fail(transform.GetComponent<BikeControl>(), "TRY AGAIN");
            _bikeAnimator.enabled = false;
            cols.collider.enabled = false;
            lastConstraints = _rigidBody.constraints;
            lastCrashedPos = transform.position;
            lastTrain = cols.transform.parent.gameObject;
            _rigidBody.constraints = RigidbodyConstraints.None;
            Vector3 dir = (transform.position - cols.transform.position).normalized;
            _rigidBody.AddForce(dir * 1500, ForceMode.Force);
            Debug.Log("lastTrain" + lastTrain.transform.root.name);
            SoundManager.obj.PlaySource3Clip(1, 0, " no char sound");
        }

        // Centres the bike on the station in x, locks steering and jump/slide, and straightens it
        // until StationTriggerExit.
        if (cols.collider.CompareTag("StationTrigger"))
        {
            CamFollowSimple.Instance.offset.y = 2.1f;
            CamFollowSimple.Instance.offset.z = -3f;
            transform.position = new Vector3(cols.transform.position.x, transform.position.y, transform.position.z);
            turningAllowed = false;
            JumpSliderControl.Instance.jumpSlideAllowed = false;
            transform.rotation = Quaternion.identity;
            targRotation = Quaternion.identity;
            _bikeAnimator.enabled = false;
            _playerAnimator.SetInteger("Turn", 0);

        }

    }

    public void StopBounce()
    {
        _bikeAnimator.SetBool("bounce", false);
    }

    public void StopBike()
    {
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = Vector3.zero;
        // FixedUpdate halts until ResetBike clears this.
        playerStopped = true;
        Debug.Log("Stop bike" + transform.name);
    }
    public void ResetBike()
    {
        // The snake is looked up in order: a SnakeControler on the root, the SnakeShell's _root,
        // then the object itself.
        if (lastTrain)
        {
            if (lastTrain.transform.root.GetComponent<SnakeControler>())
            {
                lastTrain.transform.root.GetComponent<SnakeControler>().DestroyMe();
            }
            else if (lastTrain.transform.root.GetComponent<SnakeShell>())
            {
                lastTrain.transform.root.GetComponent<SnakeShell>()._root.GetComponent<SnakeControler>().DestroyMe();
            }
            else if (lastTrain.GetComponent<SnakeControler>())
            {
                lastTrain.GetComponent<SnakeControler>().DestroyMe();
            }
        }


        Debug.Log("Reset Bike " + IsAI);
        if (!IsAI)
        {
            CamFollowSimple.Instance.player = transform;
        }
        // Constraints are restored before repositioning, so the bike stops tumbling at the respawn
        // point.
        _rigidBody.constraints = lastConstraints;
        _rigidBody.velocity = Vector3.zero;
        _rigidBody.angularVelocity = Vector3.zero;

        transform.position = new Vector3(lastCrashedPos.x, lastCrashedPos.y + 1, lastCrashedPos.z);
        body2.localPosition = Vector3.zero;
        if (!IsAI)
        {
            turningAllowed = true;
        }
        JumpSliderControl.Instance.jumpSlideAllowed = true;
        _playerAnimator.SetInteger("Turn", 0);
        _speed = _orgSpeed;
        // Slide obstacles stay harmless for 5 seconds after a respawn.
        Invoke("DisableSliderSafe", 5);
        if (NeedCollision)
        {
            Physics.IgnoreLayerCollision(8, 9, false);
        }
        // Multiplay respawns with a 4 s shield at normal speed. Other modes get a 10 s booster,
        // which raises _speed again right after it was reset.
        if (GameManager._mode == GameMode.multiplay)
        {
            EnableShield();
        }
        else
        {
            EnableBooster();
        }
        playerStopped = false;

    }



    void OnTriggerEnter(Collider cols)
    {
        if (cols.CompareTag("Coin"))
        {
            // AI bikes pass through coins and leave them in place.
            if (!IsAI)
            {
                Destroy(cols.gameObject);
                GameManager.Instance.AddCoin();
                SoundManager.obj.PlaySource3Clip(4, 0, " no char sound");
            }

        }

        // AI bikes leave fuel in place, as they do coins.
        if (cols.CompareTag("Fuel") && !IsAI)
        {
            cols.enabled = false;
            Destroy(cols.gameObject);

            GameManager.Instance.AddFuel(50);
            SoundManager.obj.PlaySource3Clip(2, 0, " no char sound");
        }
        // As the collision version, but steering, jump/slide and the camera are left unchanged.
        if (cols.CompareTag("StationTrigger"))
        {
            transform.position = new Vector3(cols.transform.position.x, transform.position.y, transform.position.z);
            transform.rotation = Quaternion.identity;
            targRotation = Quaternion.identity;
            _bikeAnimator.enabled = false;
            _playerAnimator.SetInteger("Turn", 0);

        }
        if (cols.CompareTag("StationTriggerExit"))
        {
            CamFollowSimple.Instance.offset.y = 2.7f;
            CamFollowSimple.Instance.offset.z = -3.5f;

            if (!IsAI)
            {
                turningAllowed = true;
            }
            JumpSliderControl.Instance.jumpSlideAllowed = true;

        }
        // Any bike, AI included, can take a booster.
        if (cols.CompareTag("Booster"))
        {
            Destroy(cols.gameObject);
            EnableBooster();

        }
        if (cols.CompareTag("Danger"))
        {
            // Returning here skips the remaining tag checks for this collider.
            if (boosterOn)
            {
                return;
            }
            _bikeAnimator.enabled = false;

            GameManager.Instance.Fail(transform.GetComponent<BikeControl>(), "TRY AGAIN");
            cols.enabled = false;
            lastConstraints = _rigidBody.constraints;
            lastCrashedPos = transform.position;
            lastTrain = cols.gameObject;
            _rigidBody.constraints = RigidbodyConstraints.None;
            _rigidBody.velocity = Vector3.zero;
            _rigidBody.angularVelocity = Vector3.zero;
            Vector3 dir = (transform.position - cols.transform.position).normalized;
            _rigidBody.AddForce(dir * 1500, ForceMode.Force);

            if (!IsAI)
                CamFollowSimple.Instance.player = null;

            SoundManager.obj.PlaySource3Clip(1, 0, " no char sound");
        }
        if (cols.CompareTag("NightTrigger"))
        {
            GameManager.Instance.SetNightMode();

        }
        if (cols.CompareTag("SlideObstacle"))
        {
            Debug.Log("-- slide Obstacle " + _playerAnimator.GetInteger("Turn"));

            // The bike passes if the slide animation is playing, the safe window is open, or a
            // booster is on. The obstacle's collider stays enabled, and isSliderSafe blocks repeat
            // failures.
            if (_playerAnimator.GetInteger("Turn") == 3 || isSliderSafe || boosterOn)
                return;

            _bikeAnimator.enabled = false;
            EnableSliderSafe();
            GameManager.Instance.Fail(transform.GetComponent<BikeControl>(), "TRY AGAIN");
            lastConstraints = _rigidBody.constraints;
            lastCrashedPos = transform.position;
            lastTrain = cols.gameObject;
            _rigidBody.constraints = RigidbodyConstraints.None;
            _rigidBody.velocity = Vector3.zero;
            _rigidBody.angularVelocity = Vector3.zero;
            Vector3 dir = (transform.position - cols.transform.position).normalized;
            _rigidBody.AddForce(dir * 1500, ForceMode.Force);

            if (!IsAI)
                CamFollowSimple.Instance.player = null;

            SoundManager.obj.PlaySource3Clip(1, 0, " no char sound");
        }

    }

    void DisableSliderSafe()
    {
        isSliderSafe = false;
    }
    void EnableSliderSafe()
    {
        isSliderSafe = true;
    }
    public void SwitchOnLight(bool action)
    {
        bikeLight.SetActive(action);
    }
    public void EnableBooster()
    {
        boosterOn = true;
        Physics.IgnoreLayerCollision(8, 9);
        // For example, an _orgSpeed of 30 gives 45 while boosted.
        _speed = _orgSpeed * 1.5f;
        // A new booster runs its full 10 seconds from now.
        CancelInvoke("StopBooster");
        Invoke("StopBooster", 10);
        Debug.Log("booster activated");
        GameManager.Instance.CollectEffect();
        sheildEffect.SetActive(true);
        GameManager.Instance.boosterEffect.gameObject.SetActive(true);
        SoundManager.obj.PlaySource3Clip(0, 0, " no char sound");
        // Swaps in the boosted engine clip; StopBooster restores clip 0 and restarts playback.
        _soundSource.clip = SoundManager.obj.source4clips[1];
    }
    void EnableShield()
    {
        // Protects like a booster but keeps the current speed, and ends after 4 seconds.
        boosterOn = true;
        Physics.IgnoreLayerCollision(8, 9);
        sheildEffect.SetActive(true);
        Invoke("DisableShield", 4);
    }
    void DisableShield()
    {
        boosterOn = false;
        // 8/9 collision comes back only when NeedCollision is set, matching Awake.
        if (NeedCollision)
        {
            Physics.IgnoreLayerCollision(8, 9, false);
        }
        sheildEffect.SetActive(false);
    }
    void StopBooster()
    {
        boosterOn = false;
        if (NeedCollision)
        {
            Physics.IgnoreLayerCollision(8, 9, false);
        }
        // Speed returns to _orgSpeed whatever it was raised to.
        _speed = _orgSpeed;
        sheildEffect.SetActive(false);
        GameManager.Instance.boosterEffect.gameObject.SetActive(false);
        _soundSource.clip = SoundManager.obj.source4clips[0];
        _soundSource.Play();
    }

}
