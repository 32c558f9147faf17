using UnityEngine;

public class PlayerCameraController : MonoBehaviour
{
    public GameObject player;

    // vectors for storing desired values of pan outcome
    public Vector3 tempVector3;
    public Vector3 finalVector3;

    // lr direction
    public float direction = 1;

    // Original Camera Swing Values
    public float swing = 2;
    public float upBias = 1.6f; // Note, up bias 2.6 is my desired max height
    private float maxForceYDownPan = -8;
    private float maxDownLookPan = -8;

    // force pan settings
    private float maxXForcePan = 6;
    private float xForcePanSpeed = 0.7f;
    private float xForceMinimumPanSpeed = 0.1f;

    // add down velocity pan Settings
    private float downAddUpStartLimit = -4.5f;

    // swing Settings
    private float maxSwingTime = 1;
    private float maxSwingingTime = 2;
    private bool startSwinging = true;

    // Last swing position;
    private Vector3 lastSwingPosition;
    private Vector3 furthestLastSwingPosition;
    private float lastXForcePan;

    // lr change var checker
    private float rememberSwing;
    private float rememberupBias;

    // down timing
    private float downAddUp;
    private float previousDownAddUp;
    private float downAddUpStart;
    private float newSwingTimer;
    private bool startSwingTimer;
    private float swingingTime;
    private float downAddUpSmoothingTimer;
    private float maxDownAddUpSmoothingTimer = 2;
    private bool startDownAddUpSmoothing;

    private void Start()
    {
        // set up first temp and main final vector 3
        tempVector3 = new Vector3(0, upBias, 0);
        finalVector3 = new Vector3(0, upBias, 0);
        lastSwingPosition = new Vector3(swing, upBias, 0);
        furthestLastSwingPosition = new Vector3(swing, upBias, 0);
        rememberSwing = swing;
        rememberupBias = upBias;
    }

    private void Update()
    {
        // finally apply the transform changes!!
        transform.position = player.transform.position + finalVector3;
    }

    private void FixedUpdate()
    {
        Timer();
    }

    /// <summary>
    /// Call after all move and pan methods each step, since they only add into tempVector3 and this
    /// both publishes and clears it.
    /// </summary>
    public void CalculateMoveCamera()
    {
        finalVector3 = tempVector3;
        EmptyTempCamera();
    }

    public void moveLookCamera(float lright, float vertical) // give the direction of: the player right or the direction leading towards the next level
    {
        if (lright != 0)
        {
            direction = lright;
        }

        if (direction > 0) // this is the direction the player will go they'll face right
        {
            // rememberSwing holds +swing or -swing for the side last settled on, so equality means
            // no turn is in progress.
            if (rememberSwing == swing) // this is the last position the player was right, never being directed to move left since the other if statements will register directing the swing direction
            {
                SwingLeftOrRight("right");
                rememberSwing = swing;
                rememberupBias = upBias;
                startSwingTimer = false;
            }
            else if (rememberSwing != swing)
            {
                SwingLeftOrRight("left");
                rememberupBias = upBias;

                // The turn is only committed once newSwingTimer reaches maxSwingTime; until then
                // the camera keeps swinging toward the old side's target path.
                startSwingTimer = true;
                if (newSwingTimer >= maxSwingTime)
                {
                    rememberSwing = swing;
                    rememberupBias = upBias;
                    swingingTime = 0;
                    startSwinging = true;
                    // Restarting the lerp from where it stopped keeps the swing continuous when
                    // the player turns again mid-swing.
                    furthestLastSwingPosition = lastSwingPosition;
                }
            }
        }
        else if (direction < 0) // player faces left
        {
            if (rememberSwing == -swing)// player faces left and their last camera position was also left
            {
                SwingLeftOrRight("left");
                rememberSwing = -swing;
                rememberupBias = upBias;
                startSwingTimer = false;
            }
            else if (rememberSwing != -swing) // last camera position was already right
            {
                SwingLeftOrRight("right");
                startSwingTimer = true;
                rememberupBias = upBias;
                if (newSwingTimer >= maxSwingTime)
                {
                    rememberSwing = -swing;
                    rememberupBias = upBias;
                    swingingTime = 0;
                    startSwinging = true;
                    furthestLastSwingPosition = lastSwingPosition;
                }
            }
        }

        PanUpOrDown(vertical);
    }

    public void SwingLeftOrRight(string lright) // swing the camera to the given side
    {
        if (lright == "right")
        {
            // Lerps x from the furthest point reached toward +swing as swingingTime runs
            // 0..maxSwingingTime; e.g. from -2 with swing 2, at 1s of 2s x = -2 - (-4)*0.5 = 0.
            lastSwingPosition.x = furthestLastSwingPosition.x - (furthestLastSwingPosition.x - swing) * (swingingTime / maxSwingingTime);
            tempVector3 += new Vector3(lastSwingPosition.x, upBias, 0);
        }
        else if (lright == "left")
        {
            // Same lerp toward -swing; e.g. from 2 at 1s of 2s, x = 2 - 4*0.5 = 0, reaching -2 at
            // 2s.
            lastSwingPosition.x = furthestLastSwingPosition.x - (furthestLastSwingPosition.x + swing) * (swingingTime / maxSwingingTime);
            tempVector3 += new Vector3(lastSwingPosition.x, upBias, 0);
        }
    }

    public void PanUpOrDown(float vertical)
    {
        if (vertical < 0)
        {
            // vertical is negative here, so the offset is negative; e.g. vertical -1 gives -8
            // down.
            tempVector3 += new Vector3(0, -maxDownLookPan * vertical, 0);
        }
    }


    public void moveForceCamera(bool grounded, bool ledgeGrab, float xForce = 0, float yForce = 0) // allow the camera to have adifferent type of pan, for example when the player gains forward x force then the camera should pan temporarily ahead of the player, setting them into blindness for what's to come
    {
        //Calculate where player is trying to go
        float xForceDifference = xForce - lastXForcePan;
        // Eases the x pan toward xForce by a fraction per frame, so a jump in force is followed
        // gradually rather than snapped.
        lastXForcePan += xForceDifference * xForcePanSpeed * Time.deltaTime;

        // Clamp the overly high fastness to the x axis pan:
        if (downAddUpStart < downAddUpStartLimit && !grounded && !ledgeGrab)
        {
            startDownAddUpSmoothing = false;
            tempVector3 += new Vector3(Mathf.Clamp(lastXForcePan, -maxXForcePan, maxXForcePan), Mathf.Clamp(downAddUp, maxForceYDownPan, 0), 0);
            // Force up Pan!
            downAddUp += (Time.deltaTime * (yForce / 2));
            // Saved so the later ease-back starts from the clamped value.
            previousDownAddUp = Mathf.Clamp(downAddUp, maxForceYDownPan, 0);
            return;
        }

        tempVector3 += new Vector3(Mathf.Clamp(lastXForcePan, -maxXForcePan, maxXForcePan), Mathf.Clamp(downAddUp, maxForceYDownPan, 0), 0);


        if (downAddUp < 0 && !startDownAddUpSmoothing)
        {
            downAddUpSmoothingTimer = 0;
            startDownAddUpSmoothing = true;
        }

        // Eases from the saved offset back to zero over maxDownAddUpSmoothingTimer; e.g. -8 at 1s
        // of 2s gives -4.
        downAddUp = previousDownAddUp - previousDownAddUp * (downAddUpSmoothingTimer / maxDownAddUpSmoothingTimer);
        if (yForce < 0)
        {
            downAddUpStart += Time.deltaTime * yForce;
        }


        if (grounded || ledgeGrab)
        {
            // Landing or grabbing a ledge resets the fall accumulator so the next fall must build
            // up again.
            downAddUpStart = 0f;
        }
    }

    public void EmptyTempCamera()
    {
        tempVector3 = new Vector3(0, 0, 0);
    }

    private void Timer()
    {
        if (startSwingTimer)
        {
            newSwingTimer += Time.deltaTime;
        }
        else
        {
            newSwingTimer = 0;
        }

        // Clamps so the lerp factors never exceed 1 and stop advancing once complete.
        if (swingingTime > maxSwingingTime)
        {
            swingingTime = maxSwingingTime;
            startSwinging = false;
        }
        else if (startSwinging)
        {
            swingingTime += Time.deltaTime;
        }

        if (downAddUpSmoothingTimer > maxDownAddUpSmoothingTimer)
        {
            downAddUpSmoothingTimer = maxDownAddUpSmoothingTimer;
            startDownAddUpSmoothing = false;
        }
        else if (startDownAddUpSmoothing)
        {
            downAddUpSmoothingTimer += Time.deltaTime;
        }
    }
}
