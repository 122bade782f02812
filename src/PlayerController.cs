/*
 * Drives the player along the game grid one physics step at a time, turning at grid point centers
 * according to held input, open entry points and remembered turn preferences. Charge sets both the
 * tint and the per-step speed, and it is lowered and raised by other code through Discharge and
 * Charge. Running out of charge marks the player dead and resets to the nearest start point one
 * frame later. After any reset the player stays frozen until a key has been pressed
 * smashTimesToStart times. Reset also moves the camera to room 0 and re-enables every
 * CrossableDropon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : Singleton<PlayerController>
{
    /// <summary>
    /// Heading the player moves in each physics step; it changes only at grid point centers, on
    /// reversal or on reset.
    /// </summary>
    private GridPointDirection currentDirection;
    /// <summary>
    /// Turn requested for the next center crossing; null means carry on straight where possible.
    /// </summary>
    private GridPointDirection? desiredDirection = null;
    /// <summary>
    /// Last horizontal choice, kept between steps and used to break ties at T-junctions whose two
    /// side exits are West and East.
    /// </summary>
    private bool prefersWest = false;
    private bool prefersSouth = false;
    /// <summary>
    /// Distance moved per FixedUpdate, set only from hiSpeed, medSpeed or lowSpeed by the current
    /// charge.
    /// </summary>
    private float currentSpeed = 0.0f;

    public SpriteRenderer spriteRenderer;
    public GameObject eyeSprite;
    private Vector3 defaultEyePosition;
    private float eyeJitterTimer;

    /// <summary>
    /// While true, FixedUpdate does nothing and Update counts key presses toward a restart.
    /// </summary>
    public bool isDead = false;


    /// <summary>
    /// Absolute raw axis value an input must exceed to count as a turn request.
    /// </summary>
    [SerializeField]
    public float movementThreshold = 0.5f;

    //Start at 3
    public int maxCharge = 3;
    /// <summary>
    /// Only the values 3, 2 and 1 select a speed; any other value leaves the previous speed in
    /// place.
    /// </summary>
    public int currentCharge = 3;

    //speeds for each stage
    public float lowSpeed = 0.04f;
    public float medSpeed = 0.06f;
    public float hiSpeed = 0.08f;

    /// <summary>
    /// Number of key presses needed after a reset before the player starts moving.
    /// </summary>
    public int smashTimesToStart = 5;
    private int smashCount = 0;

    public Color noChargeColor = Color.red;
    public Color fullChargeColor = Color.yellow;

    /// <summary>
    /// The eye's offset follows input at eyeMovementRadius, with random jitter of up to
    /// eyeJitterAmount added each eyeJitterSpeed seconds.
    /// </summary>
    public float eyeMovementRadius = 0.08f;
    public float eyeJitterAmount = 0.07f;
    public float eyeJitterSpeed = 0.05f;

    void Awake()
    {
        RegisterSingletonInstance(this);

        // Taken once, so every later eye offset is measured from the rest position rather than
        // from the last one.
        defaultEyePosition = eyeSprite.transform.localPosition;
    }

    // Start is called before the first frame update
    void Start()
    {
        ResetToBeginning();
    }

    /// <summary>
    /// Waiting one frame delays the reset until after the step that caused the death.
    /// </summary>
    IEnumerator ResetNextFrame()
    {
        yield return null;

        ResetToBeginning();
    }

    /// <summary>
    /// If no start point is found, nothing is reset and only a warning is logged.
    /// </summary>
    void ResetToBeginning()
    {
        //reset everything here
        GridPoint closestPoint = GameGrid.Get().GetClosestStartPoint(this.transform.position);

        if(closestPoint != null)
        {
            this.gameObject.transform.position = closestPoint.transform.position;
            // The start point supplies the initial heading, so the first move needs no input.
            this.currentDirection = closestPoint.StartingDirection;
            this.desiredDirection = null;

            this.currentCharge = maxCharge;
            UpdateChargeColorAndSpeed();

            spriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

            // Setting dead here freezes the player until the restart key count is reached.
            this.isDead = true;
            this.smashCount = 0;

            CameraController.Get().moveTo(0);

            var crossables = FindObjectsOfType<CrossableDropon>();
            foreach(var crossable in crossables)
            {
                // Re-enabling every crossable dropon lets tiles used before the reset act again.
                crossable.SetCanActivate(true);
            }
        }
        else
        {
            Debug.LogWarning("Could not find any start points");
        }
    }

    void Update()
    {
        // The && chain only increments smashCount while dead and a key went down this frame; with
        // the default 5, the fifth press frees the player.
        if (isDead && Input.anyKeyDown && ++smashCount >= smashTimesToStart)
        {
            isDead = false;
        }
    }

    void FixedUpdate()
    {
        if (isDead)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime gives the fixed step length, so the timer counts
        // physics time.
        eyeJitterTimer += Time.deltaTime;
        if(eyeJitterTimer > eyeJitterSpeed)
        {
            eyeJitterTimer = 0.0f;

            // Each case rotates the input axes into the sprite's local frame, which turns with the
            // heading, so the eye looks toward the pressed direction on screen. For example,
            // facing North (sprite rotated 180°), pressing right gives local x of -1, which points
            // right in world space.
            switch (currentDirection)
            {
                case GridPointDirection.North:
                    eyeSprite.transform.localPosition = defaultEyePosition + new Vector3(-Input.GetAxisRaw("Horizontal"), -Input.GetAxisRaw("Vertical"), 0.0f) * eyeMovementRadius;
                    eyeSprite.transform.localPosition += new Vector3(Random.insideUnitCircle.x, Random.insideUnitCircle.y, 0.0f) * eyeJitterAmount;
                    break;
                case GridPointDirection.East:
                    eyeSprite.transform.localPosition = defaultEyePosition + new Vector3(Input.GetAxisRaw("Vertical"), -Input.GetAxisRaw("Horizontal"), 0.0f) * eyeMovementRadius;
                    eyeSprite.transform.localPosition += new Vector3(Random.insideUnitCircle.x, Random.insideUnitCircle.y, 0.0f) * eyeJitterAmount;
                    break;
                case GridPointDirection.South:
                    eyeSprite.transform.localPosition = defaultEyePosition + new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0.0f) * eyeMovementRadius;
                    eyeSprite.transform.localPosition += new Vector3(Random.insideUnitCircle.x, Random.insideUnitCircle.y, 0.0f) * eyeJitterAmount;
                    break;
                case GridPointDirection.West:
                    eyeSprite.transform.localPosition = defaultEyePosition + new Vector3(-Input.GetAxisRaw("Vertical"), Input.GetAxisRaw("Horizontal"), 0.0f) * eyeMovementRadius;
                    eyeSprite.transform.localPosition += new Vector3(Random.insideUnitCircle.x, Random.insideUnitCircle.y, 0.0f) * eyeJitterAmount;
                    break;
            }
        }

        // Cleared every step, so a requested turn lasts only while input is held, or while it is
        // set during this step before the check at the center.
        this.desiredDirection = null;

        // Horizontal input wins over vertical, and a request that would reverse the current
        // heading is ignored.
        if (Input.GetAxisRaw("Horizontal") < -movementThreshold && 
            this.currentDirection != GridPointDirection.East)
        {
            this.desiredDirection = GridPointDirection.West;
            this.prefersWest = true;
        }
        else if (Input.GetAxisRaw("Horizontal") > movementThreshold && 
            this.currentDirection != GridPointDirection.West)
        {
            this.desiredDirection = GridPointDirection.East;
            this.prefersWest = false;
        }
        else if (Input.GetAxisRaw("Vertical") > movementThreshold && 
            this.currentDirection != GridPointDirection.South)
        {
            this.desiredDirection = GridPointDirection.North;
            this.prefersSouth = false;
        }
        else if (Input.GetAxisRaw("Vertical") < -movementThreshold && 
            this.currentDirection != GridPointDirection.North)
        {
            this.desiredDirection = GridPointDirection.South;
            this.prefersSouth = true;
        }

        // Without a grid point under the player, the turn logic is skipped and the player simply
        // keeps moving.
        GridPoint currentGridPoint = GameGrid.Get().GetGridPointAt(this.transform.position);

        if (currentGridPoint != null)
        {
            // Get direction to grid point
            Vector2 gridPointOffset = currentGridPoint.transform.position - this.transform.position;
            // Roughly 1 means the center lies ahead along the heading and roughly -1 means it has
            // been passed.
            float dotWithCurrentDir = Vector2.Dot(gridPointOffset.normalized, GridPoint.Vector2FromGridDirection(currentDirection));

            // Hacky bit of code that fixes a weird bug that can occur in game
            if (dotWithCurrentDir > -float.Epsilon &&
               dotWithCurrentDir < float.Epsilon)
            {
                // A zero offset normalizes to a zero vector and gives a dot of 0, as when the
                // player sits exactly on the center. Measuring from a point 0.001 back along the
                // heading puts the center ahead again, so the dot becomes about 1.
                GridPointDirection opposite = GridPoint.DirectionOppositeOf(currentDirection);
                var dir = GridPoint.Vector2FromGridDirection(opposite);

                gridPointOffset = ((Vector2)currentGridPoint.transform.position - ((Vector2)this.transform.position + dir * 0.001f));
                dotWithCurrentDir = Vector2.Dot(gridPointOffset.normalized, GridPoint.Vector2FromGridDirection(currentDirection));
            }

            float distToGridPoint = gridPointOffset.magnitude;

            // If pointing toward gridpoint
            if (dotWithCurrentDir >= 0.5f)
            {
                // True when this step would reach or pass the center; for example a distance of
                // 0.03 at speed 0.08 crosses it.
                if(distToGridPoint < currentSpeed)
                {
                    // The crossing is announced before any turn is chosen, so code it triggers
                    // runs while the player is still heading the old way.
                    currentGridPoint.NotifyCenterCrossed();

                    // Attempt to move onto a new grid point
                    if (this.desiredDirection.HasValue && 
                        currentGridPoint.HasEntryPoint(this.desiredDirection.Value))
                    {
                            // The part of the step left over after reaching the center is spent in
                            // the new direction; with speed 0.08 and distance 0.03, the player
                            // ends 0.05 past the center.
                            float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                            this.transform.position = 
                                (Vector2)currentGridPoint.transform.position + 
                                GridPoint.Vector2FromGridDirection(this.desiredDirection.Value) * 
                                distFromGridPointCenter;

                            // Returning here skips the straight move and the sprite rotation
                            // update; the sprite turns on the next step.
                            this.currentDirection = this.desiredDirection.Value;

                            // Go ahead and complete this frame's movement to allow ease
                            //  of access for curves
                            return;
                    }
                    else if(!currentGridPoint.HasEntryPoint(currentDirection))
                    {
                        // Reached only when there is no valid requested turn and no exit straight
                        // ahead, so the player must turn or reverse.
                        GridPointDirection right = GridPoint.DirectionRightFrom(currentDirection);
                        GridPointDirection left = GridPoint.DirectionLeftFrom(currentDirection);

                        if(currentGridPoint.HasEntryPoint(right) &&
                            currentGridPoint.HasEntryPoint(left))
                        {
                            // With exits on both sides, the remembered preference for that axis
                            // picks between them; vertical side exits use prefersSouth and
                            // horizontal ones use prefersWest.
                            if(right == GridPointDirection.North || 
                                right == GridPointDirection.South)
                            {
                                // For example, heading East gives right = South and left = North,
                                // so prefersSouth true turns South and false turns North.
                                if(prefersSouth)
                                {
                                    if (right == GridPointDirection.South)
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(right) *
                                            distFromGridPointCenter;

                                        this.currentDirection = right;
                                        return;
                                    }
                                    else
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(left) *
                                            distFromGridPointCenter;

                                        this.currentDirection = left;
                                        return;
                                    }
                                }
                                else
                                {
                                    if (right == GridPointDirection.North)
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(right) *
                                            distFromGridPointCenter;

                                        this.currentDirection = right;
                                        return;
                                    }
                                    else
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(left) *
                                            distFromGridPointCenter;

                                        this.currentDirection = left;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Heading North gives right = East and left = West, so prefersWest
                                // true turns West and false turns East.
                                if (prefersWest)
                                {
                                    if (right == GridPointDirection.West)
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(right) *
                                            distFromGridPointCenter;

                                        this.currentDirection = right;
                                        return;
                                    }
                                    else
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(left) *
                                            distFromGridPointCenter;

                                        this.currentDirection = left;
                                        return;
                                    }
                                }
                                else
                                {
                                    if (right == GridPointDirection.East)
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(right) *
                                            distFromGridPointCenter;

                                        this.currentDirection = right;
                                        return;
                                    }
                                    else
                                    {
                                        float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                                        this.transform.position =
                                            (Vector2)currentGridPoint.transform.position +
                                            GridPoint.Vector2FromGridDirection(left) *
                                            distFromGridPointCenter;

                                        this.currentDirection = left;
                                        return;
                                    }
                                }
                            }
                        }
                        else if(currentGridPoint.HasEntryPoint(right))
                        {
                            // Only one side is open, so that side is taken regardless of
                            // preference.
                            float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                            this.transform.position =
                                (Vector2)currentGridPoint.transform.position +
                                GridPoint.Vector2FromGridDirection(right) *
                                distFromGridPointCenter;

                            this.currentDirection = right;
                            return;
                        }
                        else if (currentGridPoint.HasEntryPoint(left))
                        {
                            float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                            this.transform.position =
                                (Vector2)currentGridPoint.transform.position +
                                GridPoint.Vector2FromGridDirection(left) *
                                distFromGridPointCenter;

                            this.currentDirection = left;
                            return;
                        }
                        else
                        {
                            // No exit on either side or ahead: the player bounces back the way it
                            // came, carrying over the leftover distance.
                            GridPointDirection opposite = GridPoint.DirectionOppositeOf(currentDirection);

                            float distFromGridPointCenter = currentSpeed - gridPointOffset.magnitude;

                            this.transform.position =
                                (Vector2)currentGridPoint.transform.position +
                                GridPoint.Vector2FromGridDirection(opposite) *
                                distFromGridPointCenter;

                            this.currentDirection = opposite;
                            return;
                        }
                    }
                }
            }
            else if(dotWithCurrentDir < -0.5f)
            {
                // Here we have overshot the grid point
                // If we haven't already, return to the center of the previous point

                GridPoint futureGridPoint = GameGrid.Get().GetGridPointAt((Vector2)this.transform.position + GridPoint.Vector2FromGridDirection(currentDirection) * currentSpeed);
                // Looks one step ahead; a different or missing grid point there means this step
                // would leave the current one.
                if (futureGridPoint == null || futureGridPoint != currentGridPoint)
                {
                    // Leaving needs a neighbor that accepts entry from this side and reports it
                    // can be crossed; otherwise the player reverses in place without moving this
                    // step.
                    GridPoint neighbor = currentGridPoint.GetNeighbor(currentDirection);
                    if(neighbor == null || 
                        !neighbor.HasEntryPoint(GridPoint.DirectionOppositeOf(currentDirection)) || 
                        !neighbor.CanCross())
                    {
                        this.currentDirection = GridPoint.DirectionOppositeOf(currentDirection);
                        return;
                    }
                    else
                    {
                        // The player is only announced as having left when the neighbor accepts
                        // it.
                        currentGridPoint.NotifyPlayerLeft();
                    }
                }
            }
            else
            {
                // A dot between -0.5 and 0.5 means the center is neither ahead of nor behind the
                // heading.
                Debug.LogError("This shouldn't happen :(  Dot: " + dotWithCurrentDir);
            }
        }

        // Straight movement in grid units per physics step, also used when passing through a
        // center with no turn.
        this.transform.position = (Vector2)this.transform.position + GridPoint.Vector2FromGridDirection(currentDirection) * currentSpeed;

        // A rotation of 0° matches South, so each heading turns the sprite relative to that.
        switch(currentDirection)
        {
            case GridPointDirection.North:
                this.spriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
                break;
            case GridPointDirection.South:
                this.spriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                break;
            case GridPointDirection.East:
                this.spriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
                break;
            case GridPointDirection.West:
                this.spriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
                break;
        }
    }

    /// <summary>
    /// Lowers charge without a lower bound; reaching 0 or below kills the player, after the tint
    /// and speed have already been updated.
    /// </summary>
    public void Discharge(int numCharges)
    {
        currentCharge -= numCharges;
        UpdateChargeColorAndSpeed();

        if (currentCharge < 1)
        {
            Die();
        }
    }

    /// <summary>
    /// Raises charge, capped at maxCharge, so extra charges beyond the cap are lost.
    /// </summary>
    public void Charge(int numCharges)
    {
        currentCharge += numCharges;

        if(currentCharge > maxCharge)
        {
            currentCharge = maxCharge;
        }

        UpdateChargeColorAndSpeed();
    }

    /// <summary>
    /// The reset is deferred by a coroutine, and isDead stops movement in the meantime.
    /// </summary>
    private void Die()
    {
        isDead = true;

        StartCoroutine("ResetNextFrame");
    }

    private void UpdateChargeColorAndSpeed()
    {
        // The fraction charge/maxCharge picks the tint; with the defaults, 2 of 3 gives about 67%
        // of the way from noChargeColor to fullChargeColor, and Color.Lerp clamps values outside 0
        // to 1.
        this.spriteRenderer.color = Color.Lerp(noChargeColor, fullChargeColor, (float)currentCharge / maxCharge);

        //gives you different speeds depending on how much energy you have
        if (currentCharge == 3)
        {
            this.currentSpeed = hiSpeed;
        }
        else if (currentCharge == 2)
        {
            this.currentSpeed = medSpeed;
        }
        else if (currentCharge == 1)
        {
            this.currentSpeed = lowSpeed;
        }
    }

    /// <summary>
    /// Read by tiles such as TransitionTile to see which way the player crosses them.
    /// </summary>
    public GridPointDirection GetCurrentDirection()
    {
        return currentDirection;
    }

    /// <summary>
    /// Overwritten by the clearing at the start of each FixedUpdate, so a call only has effect
    /// during a step after that clearing.
    /// </summary>
    public void SetDesiredDirection(GridPointDirection direction)
    {
        this.desiredDirection = direction;
    }
}
