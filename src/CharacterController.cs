using UnityEngine;

/// <summary>
/// Player controller that reads input in Update, applies movement in FixedUpdate and then moves the
/// camera, so the camera always follows the already-moved body.
/// </summary>
public class CharacterController : MonoBehaviour
{
    private GravityObject playerGravity;
    public Spawnpoint_Controller spawnpointController; // First comes from off screen scene so it doesn't need a value to exist.
    public PlayerCameraController playerCamera;

    private Rigidbody2D rigidbody2D;
    private Animator animator;

    public Grid grid;
    public BackWallDetector backWallDetector;
    public FrontWallDetector frontWallDetector;
    public CeilingDetector ceilingDetector;
    public GameObject ledgeGrabPoint;
    public GameObject ledgeGrabDetector;

    RaycastHit2D backUpSpace;
    RaycastHit2D frontUpSpace;
    RaycastHit2D underPlayer;
    RaycastHit2D abovePlayer;

    public ParticleSystem deathEffect;
    public ParticleSystem frontLeftDustEffect;
    public ParticleSystem frontRightDustEffect;
    public ParticleSystem backLeftDustEffect;
    public ParticleSystem backRightDustEffect;
    public ParticleSystem jumpBackRightDustEffect;
    public ParticleSystem jumpBackLeftDustEffect;
    public ParticleSystem landDustEffect;
    public ParticleSystem ledgeGrabEffect;


    public AudioClip jumpSound;
    public AudioClip landSound;
    public AudioClip ledgeGrabSound;
    public AudioClip deathSound;
    AudioSource audioSource;

    AnimationClip jumpingAnimationClip;

    private float horizontal;
    private float vertical;
    public float jump;
    private float respawn;

    /// <summary>
    /// Must match a clip name in the Animator controller exactly, or jumpingAnimationClip stays
    /// null and the airborne branch of Animate fails.
    /// </summary>
    private string jumpAnimationName = "Jumping Right Nordic Wind";
    private float frameToInitiateFallFromJump = 3;
    private float jumpSpeedToInitiateFallFromJump = 3.0f;
    private float baseVolume = 1;
    private float landingVolume = 0.5f;



    private float lookDirection = 1;
    /// <summary>
    /// Starts true so the first press can jump; it is reset only when the jump axis reads exactly
    /// zero, so holding the button never re-triggers a jump.
    /// </summary>
    private bool hasLetGoOfJumpButton = true;

    // Wspeed and jspeed; and any other types of variable are perfered to be public if you are testing a lot and Unity doesn't have to compile when saving them.
    public float wspeed = 12; 
    public float jspeed = 16;

    /// <summary>
    /// Releasing jump before this much jump time has passed does not cut the jump short, so a tap
    /// still gives a minimum hop.
    /// </summary>
    private float jumpBreakoffTime = 0.05f;
    private float currentJumpTime; // Temp value.
    private float walkAccelerateTimer;
    private bool newWalkAcceleration = true;
    /// <summary>
    /// Time to reach full walk speed from rest, e.g. after 0.14 s the input is clamped to 0.5,
    /// giving at most 6 of wspeed 12.
    /// </summary>
    private float maxWalkAccelerationTime = 0.28f;

    private bool lookDown;
    private float maxDownLookTimer = 0.5f;
    private float downLookTimer;

    private bool normalMovement = true;

    private bool ledgeGrab;
    private bool ledgeJump;
    private float afterLedgeJumpTimer;
    private float maxAfterLedgeJumpTime = 0.3f;

    private bool jumping;
    private bool canJump;
    private bool offGroundCanJump;
    /// <summary>
    /// Coyote time: after walking off an edge, jumping stays allowed for this long.
    /// </summary>
    private float maxGroundedLeeway = 0.1f;
    private float groundedLeewayTimer;
    private bool onGround;

    private bool canLedgeGrab = true;

    private bool backWallBump;
    private bool frontWallBump;
    private bool ceilingBump;

    private bool death = false;
    private float deathTimeCounter;
    private float maxDeathWaitTime = 1.1f;


    // Start is called before the first frame update
    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        playerGravity = new GravityObject();

        // Animation
        animator = GetComponent<Animator>();
        RetrieveAnimationClipsFromAnimator();

        // Audio
        audioSource = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxis("Horizontal");
        vertical = Input.GetAxis("Vertical");
        jump = Input.GetAxis("Jump");
        respawn = Input.GetAxis("Respawn");

        // Only the first press starts a death; later presses are ignored until respawn clears the
        // flag.
        if (respawn > 0 && death == false)
        {
            death = true;

            // Effects
            PlayEffect("Death");
            PlaySound(deathSound, landingVolume);
        }


        if (jump == 0)
        {
            hasLetGoOfJumpButton = true;
        }

        // The axis is smoothed, so any positive reading is snapped to 1 to make jump a plain
        // on/off value.
        if (jump > 0)
        {
            jump = 1;
        }

        Timer();

        Animate();

    }

    private void FixedUpdate()
    {
        // The law of physics is first applied to the player, then the camera mimics the player rigidbody movement.
        CastRaycasts();

        // While dead, normal movement and input-driven camera moves are skipped until the wait
        // time runs out.
        if (death == false)
        {
            LedgeGrabMovement();

            if (normalMovement == true)
            {
                // --- MOVEMENT LIST ---
                // 1 = movement force effect.
                // 2 = movement side-, sliding animation.
                // 3 = lt and up, up leap and lower leaps.
                EvaluateLookDirection();
                Vector2 position = GetPosition();
                CalculatePlayerMovementX(position);
                CalculateJumpForce(position);
                playerGravity.NaturalForceChange();
                playerGravity.EvaluateBumps(backWallBump, frontWallBump, ceilingBump, onGround, lookDirection);
                position = playerGravity.CalculateVelocity(position);
                SetPositionRigidbody2D(position);
            }



            // Move Camera Afterwards - repeat after me "Move after the law of motion"!
            playerCamera.moveLookCamera(horizontal, vertical);
            playerCamera.moveForceCamera(onGround, ledgeGrab, playerGravity.GetXForce(), playerGravity.GetYForce());
            playerCamera.CalculateMoveCamera();
        }
        else if (death == true)
        {
            DeathPhysics();

            // Newly added respawn controls
            if (deathTimeCounter >= maxDeathWaitTime)
            {
                // spawnpointController must be assigned before the first death, since it is used
                // here without a check.
                spawnpointController.SpawnPlayer(this);
                deathTimeCounter = 0;
                SetDeath(false);
            }
        }
    }

    private void EvaluateLookDirection()
    {
        // Flipping the x scale mirrors the sprite and every child detector and effect with it; the
        // check against lookDirection flips only on a real change of direction.
        if (horizontal < 0 && lookDirection > 0)
        {
            lookDirection = -1;
            Vector3 trueScale = transform.localScale;
            trueScale.x = -transform.localScale.x;
            transform.localScale = trueScale;

            // Effects
            if (onGround == true)
            {
                PlayEffect("TurnOnGround");
            }
        }
        if (horizontal > 0 && lookDirection < 0)
        {
            lookDirection = 1;
            Vector3 trueScale = transform.localScale;
            trueScale.x = -transform.localScale.x;
            transform.localScale = trueScale;

            // Effects
            if (onGround == true)
            {
                PlayEffect("TurnOnGround");
            }
        }
    }

    public float GetLookDirection()
    {
        return lookDirection;
    }





    Vector2 GetPosition()
    {
        // Reads a fresh component on every call instead of the cached rigidbody2D; both refer to
        // the same body.
        return GetComponent<Rigidbody2D>().position;
    }

    public void SetPositionRigidbody2D(Vector2 position)
    {
        rigidbody2D.MovePosition(position); // Moves the player's position.
    }

    public void SetPositionGameObject(Vector2 position)
    {
        this.transform.position = position;
    }






    private void CalculatePlayerMovementX(Vector2 position)
    {
        // Pushing into a wall resets acceleration, so the walk ramps up again from zero once the
        // wall is gone.
        if (frontWallBump == true)
        {
            walkAccelerateTimer = 0;
            newWalkAcceleration = false;
        }

        if (frontWallBump == false && newWalkAcceleration == false)
        {
            newWalkAcceleration = true;
        }


        // Only caps walking while the x force is within walking speed; faster x force is left
        // alone.
        if (playerGravity.GetXForce() <= wspeed && playerGravity.GetXForce() >= -wspeed)
        {

            // The walkAccelerationTimer acts as an acceleration v = u + at, where u = 0.
            if (lookDirection < 0)
            {
                // The clamp limits input to the side the player faces and to the ramp fraction,
                // e.g. walkAccelerateTimer 0.07 gives a range of -0.25..0, so -1 input becomes -3.
                playerGravity.SetXForce(Mathf.Clamp(horizontal, -(walkAccelerateTimer / maxWalkAccelerationTime), 0) * wspeed);
            }
            if (lookDirection > 0)
            {
                playerGravity.SetXForce(Mathf.Clamp(horizontal, 0, walkAccelerateTimer / maxWalkAccelerationTime) * wspeed);
            }
        }
    }

    private void CalculateJumpForce(Vector2 position)
    {
        // Jump & Gravity With allowance for variable velocity jumps
        if (((jump > 0 && canJump == true) || ledgeJump == true) && hasLetGoOfJumpButton == true) // This adds "Jump buffer / Groudned window functionality"
        {
            // The greater than zero sign makes sure that jumping is terminated when the player stops pressing the jump button.
            jumping = true;
            playerGravity.SetYForce(jspeed);
            HasToLetGoOfJumpButton();
        }


        if (jumping == true)
        {
            currentJumpTime += Time.deltaTime;
        }

        if (jump == 0 && currentJumpTime > jumpBreakoffTime && jumping == true)
        {
            // Releasing jump early triples gravity so the jump ends lower; StopJump restores it
            // once the rise has stopped.
            playerGravity.gravity *= 3;
            jumping = false;
        }

        // This cuts the y velocity to zero when you stop jumping.
        if (playerGravity.GetYForce() <= 0)
        {
            StopJump();
        }
    }

    private void StopJump()
    {
        playerGravity.gravity = playerGravity.GetDeFaultGravity();
        jumping = false;
        currentJumpTime = 0;
    }

    private void HasToLetGoOfJumpButton()
    {
        hasLetGoOfJumpButton = false;
    }





    private void LedgeGrabMovement()
    {
        // Checks if a localLedgeGrab is valid, and then sets an underlying magnetic vector in place.
        if (frontWallBump == true && frontUpSpace.collider == null && underPlayer.collider == null && abovePlayer.collider == null && canLedgeGrab == true || ledgeGrab)
        {
            // Second check from the lower detector: a wall there with an open space above
            // (frontUpSpace empty) marks a ledge edge.
            RaycastHit2D lowerFrontSpace = Physics2D.Raycast(new Vector2(ledgeGrabDetector.transform.position.x, ledgeGrabDetector.transform.position.y), new Vector2(lookDirection, 0), 1, LayerMask.GetMask("Default"));

            if (lowerFrontSpace.collider != null)
            {
                StopJump();
                normalMovement = false;

                // Begin to grab the ledge.
                if (ledgeGrab == false)
                {
                    // Half a cell ahead of the hit point lands inside the ledge tile, so
                    // WorldToCell gives that tile's cell, and CellToWorld its bottom-left corner.
                    Vector3 gridCoordinate = grid.CellToWorld(grid.WorldToCell(lowerFrontSpace.point + new Vector2(lookDirection * 0.5f, 0)));
                    // The grab point is placed on the top corner of the tile facing the player;
                    // the difference from its normal local spot is how far the player must shift.
                    Vector2 locTileGrabPoint = ledgeGrabPoint.transform.localPosition; ledgeGrabPoint.transform.position = gridCoordinate + new Vector3(grid.cellSize.x / 2 + -lookDirection * (grid.cellSize.x / 2), grid.cellSize.y);
                    Vector2 tileGrabPoint = ledgeGrabPoint.transform.localPosition;
                    Vector2 moveToPoint = (locTileGrabPoint - tileGrabPoint);
                    // Moves the transform directly so the player snaps onto the corner; the grab
                    // point's local position is restored after.
                    this.transform.position = this.transform.position - new Vector3(lookDirection * moveToPoint.x, moveToPoint.y); // Moves the player's position.
                    ledgeGrabPoint.transform.localPosition = locTileGrabPoint;

                    // Effects
                    PlayEffect("LedgeGrab");
                    PlaySound(ledgeGrabSound, baseVolume);

                    ledgeGrab = true;
                    playerGravity.SetYForce(0);
                    playerGravity.SetXForce(0); // Keep the character from falling.

                }
            }
        }



        // Pole-vaulting jump & grab (very experimental)
        if (jump > 0 && ledgeGrab == true && normalMovement == false && hasLetGoOfJumpButton == true)
        {
            StopJump();
            ledgeJump = true;
            ledgeGrab = false;
            // Blocks a new grab until maxAfterLedgeJumpTime has passed or the player lands, so the
            // leap does not re-catch the same ledge.
            canLedgeGrab = false;
            // ledgeJump is true only for this call, so it forces one jump impulse even though
            // canJump may be false.
            CalculateJumpForce(GetPosition());
            ledgeJump = false;
            normalMovement = true;


            // Effects
            PlayEffect("Jumping");
            PlaySound(jumpSound, baseVolume);
        }
    }

    public void SetBackWallBump(bool yesno)
    {
        backWallBump = yesno;

    }

    public void SetFrontWallBump(bool yesno)
    {
        frontWallBump = yesno;
    }

    public void SetCeilingBump(bool yesno)
    {
        ceilingBump = yesno;
    }

    public void SetOnGround(bool yesno)
    {
        if (yesno == true)
        {
            canJump = true;
            onGround = true;

            // Effects
            PlayEffect("Landing");
            PlaySound(landSound, landingVolume);
        }
        if (yesno == false)
        {
            // Leaving the ground without a jump starts coyote time; leaving it by a jump removes
            // the ability to jump again at once.
            if (jumping == false)
            {
                offGroundCanJump = true;
                onGround = false;
            }
            else
            {
                canJump = false;
                onGround = false;

                // Effects
                PlayEffect("Jumping");
                PlaySound(jumpSound, baseVolume);
            }
        }
    }

    private void SetDeath(bool yesno)
    {
        death = yesno;
    }

    private void DeathPhysics()
    {
        // Zeroing forces each step freezes the body in place until respawn; the camera is still
        // updated from the zeroed forces.
        playerGravity.SetYForce(0);
        playerGravity.SetXForce(0); // Keep the character from falling.
        ledgeGrab = false;
        normalMovement = true;
        playerCamera.moveForceCamera(onGround, ledgeGrab, playerGravity.GetXForce(), playerGravity.GetYForce());
        playerCamera.CalculateMoveCamera();
    }



    // First comes the physical collison, afterwards the (kinetic) interraction.
    private void OnCollisionEnter2D(Collision2D tile)
    {
        if (tile.gameObject.tag == "Death")
        {
            SetDeath(true);

            // Effects
            PlayEffect("Death");
            PlaySound(deathSound, landingVolume);
        }
    }

    private void OnTriggerEnter2D(Collider2D tile)
    {
        if (tile.tag == "Respawn")
        {
            // This can be accomplished in a bunch of ways. The spawnpoint could have been made in a class and added to the 'Physics Element', but it could also be made into its own script. You shoudn't combine a Singleton with a Class since your basicly repeating the code twice more than you have to. 
            spawnpointController.moveSpawnpoint(tile.gameObject.GetComponent<Rigidbody2D>().position); // Moves the spawnpoint to this location.
        }
    }




    // Plays various particle efects
    private void PlayEffect(string effect = "Default")
    {
        // Names that match no case play nothing.
        if (effect == "Default")
        {
            deathEffect.Play();
        }
        if (effect == "Death")
        {
            deathEffect.Play();
        }
        if (effect == "FrontLeft")
        {
            frontLeftDustEffect.Play();
        }
        if (effect == "FrontRight")
        {
            frontRightDustEffect.Play();
        }
        if (effect == "BackLeft")
        {
            backLeftDustEffect.Play();
        }
        if (effect == "BackRight")
        {
            backRightDustEffect.Play();
        }
        if (effect == "TurnOnGround")
        {
            frontLeftDustEffect.Play();
            frontRightDustEffect.Play();
            backLeftDustEffect.Play();
            backRightDustEffect.Play();
        }
        if (effect == "JumpBackRight")
        {
            jumpBackRightDustEffect.Play();
        }
        if (effect == "JumpBackLeft")
        {
            jumpBackLeftDustEffect.Play();
        }
        if (effect == "Jumping")
        {
            jumpBackRightDustEffect.Play();
            jumpBackLeftDustEffect.Play();
        }
        if (effect == "Landing")
        {
            landDustEffect.Play();
        }
        if (effect == "LedgeGrab")
        {
            ledgeGrabEffect.Play();
        }
    }




    // Plays various animations - remember to assign the animations according to their names in the Animator window.
    private void Animate()
    {
        animator.SetFloat("MoveX", Mathf.Abs(horizontal));
        animator.SetBool("onGround", onGround);
        animator.SetBool("ledgeGrab", ledgeGrab);

        if (death == true)
        {
            animator.Play("Hurt");
        }
        else
        {
            if (onGround == false && ledgeGrab == false)
            {
                // Number of frames in the jump clip, e.g. 12 fps and 0.5 s give 6.
                float frameCount = Mathf.FloorToInt(jumpingAnimationClip.frameRate * jumpingAnimationClip.length);

                if (playerGravity.GetYForce() > jumpSpeedToInitiateFallFromJump)
                {
                    // Maps rising speed to the start of the clip: at jspeed 16 the position is 0,
                    // and it moves toward frameToInitiateFallFromJump as speed drops.
                    float normalizedForce = Mathf.Abs(playerGravity.GetYForce() / jspeed - 1);
                    float normalizedFrame = frameToInitiateFallFromJump / frameCount;
                    animator.Play("Jumping", 0, normalizedForce * normalizedFrame);
                }
                else if (playerGravity.GetYForce() <= jumpSpeedToInitiateFallFromJump && playerGravity.GetYForce() > 0)
                {
                    float normalizedFrame = (frameToInitiateFallFromJump - 1) / frameCount;
                    animator.Play("Jumping", 0, normalizedFrame);
                }
                else if (playerGravity.GetYForce() <= 0)
                {
                    PlayEffect("JumpBackRight");
                    PlayEffect("JumpBackLeft");

                    float normalizedForce = Mathf.Abs(playerGravity.GetYForce() / (playerGravity.GetYMaxForce() / 2.5f));
                    float normalizedFrame = (frameToInitiateFallFromJump - 1) / frameCount;
                    // Falling speed pushes the playback time past the fall frame; the absolute
                    // value keeps the start point positive.
                    animator.Play("Jumping", 0, normalizedForce * normalizedFrame + Mathf.Abs(normalizedFrame - 1));
                }
            }
        }
    }

    private void RetrieveAnimationClipsFromAnimator()
    {
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == jumpAnimationName)
            {
                jumpingAnimationClip = clip;
            }
        }
    }




    private void CastRaycasts()
    {
        // This Raycasts over the rigidbody and tells if there there is enough space to slip into.
        backUpSpace = Physics2D.Raycast(rigidbody2D.position + Vector2.up, new Vector2(-GetLookDirection(), 0), 1, LayerMask.GetMask("Default"));
        frontUpSpace = Physics2D.Raycast(rigidbody2D.position + Vector2.up, new Vector2(GetLookDirection(), 0), 1, LayerMask.GetMask("Default"));
        underPlayer = Physics2D.Raycast(rigidbody2D.position, new Vector2(0, -1), 1.5f, LayerMask.GetMask("Default"));
        abovePlayer = Physics2D.Raycast(rigidbody2D.position, new Vector2(0, 1), 1.5f, LayerMask.GetMask("Default"));
    }




    // Plays various audio.
    private void PlaySound(AudioClip clip, float volume)
    {
        // Setting volume changes the whole source, so a later sound also changes the volume of one
        // still playing.
        audioSource.volume = volume;
        audioSource.PlayOneShot(clip);
    }



    private void Timer()
    {
        // Coyote time ends after maxGroundedLeeway or as soon as a jump begins.
        if (offGroundCanJump == true)
        {
            groundedLeewayTimer += Time.deltaTime;
            if (groundedLeewayTimer > maxGroundedLeeway || jumping == true)
            {
                offGroundCanJump = false;
                canJump = false;
                groundedLeewayTimer = 0;
            }
        }

        if (canLedgeGrab == false)
        {
            afterLedgeJumpTimer += Time.deltaTime;
            if (maxAfterLedgeJumpTime < afterLedgeJumpTimer || onGround == true)
            {
                canLedgeGrab = true;
                afterLedgeJumpTimer = 0;
            }
        }

        if (death == true)
        {
            deathTimeCounter += Time.deltaTime;
        }

        if (newWalkAcceleration == true)
        {
            walkAccelerateTimer += Time.deltaTime;
            if (walkAccelerateTimer >= maxWalkAccelerationTime)
            {
                walkAccelerateTimer = maxWalkAccelerationTime;
                newWalkAcceleration = false;
            }
        }


        // Used to check if the player is looking down
        if (vertical < 0)
        {
            downLookTimer += Time.deltaTime;

            // Down must be held for maxDownLookTimer before lookDown turns on; releasing it resets
            // the count.
            if (downLookTimer >= maxDownLookTimer)
            {
                lookDown = true;
            }
        }
        if (vertical >= 0)
        {
            lookDown = false;
            downLookTimer = 0;
        }
    }
}
