using System;
using UnityEngine;

/// <summary>
/// Code voor de beweging van het hoofdpersonage wanneer de game speelt.
/// Berekent de versnelling mits de jump-knop ingedrukt is,
///  en kijkt na of het object op een platform is.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class Platformer3DController : MonoBehaviour, INPCController
{

    /// <summary>
    /// De structuur voor de bewegingssnelheid van het personage.
    /// </summary>
    [System.Serializable]
    public class PlatformerControllerMovement
    {
        /// <summary>
        /// De verticale snelheid.
        /// </summary>
        [System.NonSerialized]
        public float verticalSpeed = 0.0F;

        /// <summary>
        /// De relatieve lopende snelheid.
        /// </summary>
        [System.NonSerialized]
        public float speed = 0.0F;

        /// <summary>
        /// Controleert de beweging van het personage.
        /// </summary>
        [System.NonSerialized]
        public bool isMoving = false;

        /// <summary>
        /// False dit mag niet lopen of rennen
        /// </summary>
        [System.NonSerialized]
        public bool isRunning = false;
        
        /// <summary>
        /// De botsingsvlaggen van de laatste beweging.
        /// </summary>
        [System.NonSerialized]
        public CollisionFlags collisionFlags;

        /// <summary>
        /// De verplaatsingsvector per seconde.
        /// </summary>
        [System.NonSerialized]
        public Vector3 velocity;

        /// <summary>
        /// De hoeveelheid tijd dat het personage in de lucht is.
        /// </summary>
        [System.NonSerialized]
        public float hangTime = 0.0F;


        /// <summary>
        /// De algemene wandelsnelheid.
        /// </summary>
        public float walkSpeed = 0.5F;
        
        /// <summary>
        /// Hoe effectief het personage kan bewegen terwijl in de lucht is.
        /// </summary>
        public float inAirControlAcceleration = 2.0F;

        /// <summary>
        /// De zwaartekracht.
        /// </summary>
        public float gravity = 10.0F;

		/// <summary>
		/// Maximale valsnelheid
		/// </summary>
		public float maxFallSpeed = 20.0F;

        /// <summary>
        /// Hoe snel het personage in een vooraf opgelegde snelheid geraakt (indien van toepassing).
        /// </summary>
        public float speedSmoothing = 15.0F;

        /// <summary>
        /// Hoe snel het personage op een vooraf opgelegde draaisnelheid komt (indien van toepassing).
        /// </summary>
        public float rotationSmoothing = 500.0F;


        /// <summary>
        /// De richting waarin gekeken wordt (gewoonlijk aan de rechterkant).
        /// </summary>
        [System.NonSerialized]
        public Vector3 direction = Vector3.zero;

        /// <summary>
        /// De snelheid in de lucht.
        /// </summary>
        [System.NonSerialized]
        public Vector3 inAirVelocity = Vector3.zero;
    }

    /// <summary>
    /// De structuur voor de sprongsnelheid van het personage.
    /// </summary>
    [System.Serializable]
    public class PlatformerControllerJumping
    {
        /// <summary>
        /// Heeft het personage sprongvermogen?
        /// </summary>
        public bool enabled = true;

        /// <summary>
        /// De hoeveelheid hoogte die door het personage kan worden bereikt.
        /// </summary>
        public float height = 0.6F;

        /// <summary>
        /// De extra hoogte die door het personage kan worden bereikt.
        /// </summary>
        public float extraHeight = 4.1F;

        /// <summary>
        /// De minimale tijd tussen twee sprongen.
        /// </summary>
        public float repeatTime = 0.5F;


        /// <summary>
        /// De wachttijd om opnieuw te kunnen springen.
        /// </summary>
        [System.NonSerialized]
        public float timeout = 0.15F;

        /// <summary>
        /// Controleert of het personage aan het springen is.
        /// </summary>
        [System.NonSerialized]
        public bool jumping = false;

        /// <summary>
        /// Controleert of het hoogste punt van de sprong bereikt is.
        /// </summary>
        [System.NonSerialized]
        public bool reachedApex = false;

        /// <summary>
        /// De beginhoogte van een sprong.
        /// </summary>
        [System.NonSerialized]
        public float lastStartHeight = 0.0F;


        /// <summary>
        /// De laatste tijd dat er wordt gesprongen.
        /// </summary>
        [System.NonSerialized]
        public float lastButtonTime = -10.0F;

        /// <summary>
        /// De laatste activiteit in de sprong.
        /// </summary>
        [System.NonSerialized]
        public float lastTime = -1.0F;
    }

    /// <summary>
    /// Controleert of het personage kan bewegen.
    /// </summary>
    public bool canControl = false;

    /// <summary>
    /// Controleert of het personage kan draaien in de bewegingsrichting.
    /// </summary>
    public bool canRotate = true;

    /// <summary>
    /// Geldige startpositie van het personage.
    /// </summary>
    public Transform spawnPoint;

    /// <summary>
    /// Zolang dit true is, blijft het personage stilstaan.
    /// </summary>
    [HideInInspector]
    public bool notYetGoodToGo = false;

    /// <summary>
    /// Hoe ver het personage rond zijn thuis waakt.
    /// </summary>
    public float homeRange = 1.0F;

    /// <summary>
    /// De bewegingssnelheid van het personage.
    /// </summary>
    public PlatformerControllerMovement movement;

    /// <summary>
    /// De sprongsnelheid van het personage.
    /// </summary>
    public PlatformerControllerJumping jump;

    /// <summary>
    /// Het platform waarop het personage staat.
    /// </summary>
    private Transform activePlatform;

    /// <summary>
    /// Het relatieve punt van het platform.
    /// </summary>
    private Vector3 activeLocalPlatformPoint;

    /// <summary>
    /// Het echte punt van het platform.
    /// </summary>
    private Vector3 activeGlobalPlatformPoint;

    /// <summary>
    /// De laatste snelheid van het platform.
    /// </summary>
    private Vector3 lastPlatformVelocity;

    /// <summary>
    /// De CharacterController van het personage, zodat het kan bewegen.
    /// </summary>
    private CharacterController myController;

    /// <summary>
    /// Controleert of de sprong-knop wordt ingedrukt.
    /// </summary>
    private bool jumpButton = false;

    /// <summary>
    /// De horizontale beweging van het personage.
    /// </summary>
    private float horizontalMovement = 0;

    /// <summary>
    /// De beweging van het personage naar voor en achteruit.
    /// </summary>
    private float verticalMovement = 0;

    /// <summary>
    /// Controleert de CharacterController die verplaatsingen regelt voor bepaalde personages.
    /// </summary>
    public CharacterController characterController
    {
        // The same controller that Update moves, so its flags and grounding match what this class
        // sees.
        get { return myController; }
    }

    /// <summary>
    /// Controleert de bewegingsvlag van het personage.
    /// </summary>
    public CollisionFlags collisionFlags
    {
        get { return myController.collisionFlags; }
    }

    /// <summary>
    /// Wordt één keer opgeroepen als het eerste frame in het spel wordt getekend.
    /// Deze code controleert de richting en de CharacterController van hoofdpersonage.
    /// </summary>
    void Awake()
    {
        // Seeds the facing from the transform so the LookRotation in Update never starts from the
        // zero vector this field is declared with.
        movement.direction = transform.TransformDirection(Vector3.forward);
        myController = (CharacterController) this.GetComponent( typeof( CharacterController ) );
    }

    void Start()
    {
    }


    /// <summary>
    /// Zet het hoofdpersonage terug naar zijn beginpositie.
    /// </summary>
    void Spawn()
    {
        // reset the character's speed
        movement.verticalSpeed = 0.0f;
        // Only the speeds and position are reset here; inAirVelocity and the jump state are kept.
        // spawnPoint must be assigned, or this throws.
        movement.speed = 0.0f;
        // update the position of the current character to
        // that of the spawnpoint
        transform.position = spawnPoint.position;
    }

    /// <summary>
    /// Om te kunnen springen.
    /// </summary>
    public void Jump()
    {
        // Only the first press is timed; while jumpButton stays true, repeated calls leave
        // lastButtonTime alone. ApplyJumping clears the flag whenever the character is grounded.
        if (jumpButton == false)
        {
            jumpButton = true;

            // Keep track of when the jump button was pressed.
            // Allows for a little lenience in the time the
            // jump button is pressed
            jump.lastButtonTime = Time.time;
        }
    }

    /// <summary>
    /// Beweging zonder controller.
    /// </summary>
    public void Move(Vector3 xzMove)
    {
        // Only x and z are read, so any vertical component of the input is ignored.
        xzMove.y = 0;

        horizontalMovement = xzMove.x;
        verticalMovement = xzMove.z;
    }

    /// <summary>
    /// Laat mij naar links gaan.
    /// </summary>
    /// <param name="speed">Snelheid naar links.</param>
    public void MoveLeft(float speed)
    {
        // The sign of the argument is dropped: MoveLeft(5) and MoveLeft(-5) both give -5.
        horizontalMovement = -Mathf.Abs(speed);

        verticalMovement = 0;
    }

    /// <summary>
    /// Laat mij naar rechts gaan.
    /// </summary>
    /// <param name="speed">Snelheid naar rechts.</param>
    public void MoveRight(float speed)
    {
        horizontalMovement = Mathf.Abs(speed);
        verticalMovement = 0;
    }

    /// <summary>
    /// Laat het personage naar links kijken.
    /// </summary>
    public void FaceLeft()
    {
        movement.direction = -Vector3.right;
    }

    /// <summary>
    /// Laat het personage naar rechts kijken.
    /// </summary>
    public void FaceRight()
    {
        movement.direction = Vector3.right;
    }

    /// <summary>
    /// Stop met bewegen.
    /// </summary>
    public void StopMove()
    {
        horizontalMovement = 0;
        verticalMovement = 0;
    }

    /// <summary>
    /// Zet het personage terug naar de beginpositie wanneer het sterft.
    /// </summary>
    private void OnDeath()
    {
        Spawn();
    }

    /// <summary>
    /// Update de richting van uit de snelheid van het personage.
    /// </summary>
    private void UpdateSmoothedMovementDirection()
    {
        // A 0.1 dead zone, so tiny input values do not count as moving.
        movement.isMoving = Mathf.Abs(horizontalMovement) > 0.1f || Mathf.Abs(verticalMovement) > 0.1f;// detect if the character has moved in two dimenion


        Vector3 wantedMovementDirection = (Vector3.right * horizontalMovement) + (Vector3.forward * verticalMovement);

        if (myController.isGrounded)
        {
            // If the player is moving, we also want to smoothly adjust the character to face
            // the desired direction (so she only runs as fast as they ask and in the direction they ask)
            if (wantedMovementDirection != Vector3.zero)
            {

				// Below 90% of walkSpeed (0.45 with the default 0.5), the facing snaps to the
				// input. At higher speeds it turns at most rotationSmoothing degrees per second.
				if (movement.speed < movement.walkSpeed * 0.9 && myController.isGrounded)
				{
					movement.direction = wantedMovementDirection.normalized;
                     
				}

				else {

                    // The large magnitude step leaves the length unconstrained, so the result is
                    // normalized right after.
                    movement.direction = Vector3.RotateTowards(movement.direction, wantedMovementDirection,
                                                      movement.rotationSmoothing * Mathf.Deg2Rad * Timer.deltaTime, 1000);
                    movement.direction = movement.direction.normalized;
                }
            }

            // Smooth directional change as well as pulling down on the speed (every frame) by the speed smoothing factor.
            float sSmoothing = movement.speedSmoothing * Timer.deltaTime;

            // Set the moving direction of the character
            float newSpeed = Mathf.Min(wantedMovementDirection.magnitude, 1.0f);
            // The Min above caps diagonal input, so (1,0,1), with length 1.41, still gives
            // walkSpeed and no more.
            newSpeed *= movement.walkSpeed;

            movement.speed = Mathf.Lerp(movement.speed, newSpeed, sSmoothing);
            movement.hangTime = 0f;
        }
        else
        {
            // Air control adds up for as long as the character is airborne. Update clears it once
            // the character is grounded again.
            movement.hangTime += Timer.deltaTime;
            if (movement.isMoving)
                movement.inAirVelocity += wantedMovementDirection.normalized * Timer.deltaTime * movement.inAirControlAcceleration;
        }

    }

    /// <summary>
    /// Wordt regelmatig opgeroepen om de simulatie te laten voortgaan.
    /// </summary>
    void FixedUpdate()
    {
    }

    /// <summary>
    /// Start een sprong wanneer het hoofdpersonage op de grond staat.
    /// </summary>
    public void ApplyJumping()
    {
        // Prevent jumping too fast after each other
        if (jump.lastTime + jump.repeatTime > Time.time)
            return;

        // Gated by repeatTime above: with lastTime set by DidJump, a new jump needs 0.5 s to pass.
        if (myController.isGrounded)
        {
            // Cleared on every grounded frame, even when no jump starts, so a held jumpButton
            // never survives a landing.
            jumpButton = false;
            // Jump
            // - Only when pressing the button down
            // - With a timeout so you can press the button slightly before landing
            if (jump.enabled && Time.time < jump.lastButtonTime + jump.timeout)
            {
                // v = sqrt(2·h·g); with height 0.6 and gravity 10 this is sqrt(12) ≈ 3.46 units
                // per second upward.
                movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
                // Jumping off a moving platform carries its last velocity into the air.
                movement.inAirVelocity = lastPlatformVelocity;
                // SendMessage also reaches this component's own DidJump, which sets jumping,
                // lastTime and lastStartHeight.
                SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Past de zwaartekracht toe op het personage.
    /// </summary>
    void ApplyGravity()
    {
        // Fires once per jump, on the first frame the upward speed reaches zero or below.
        if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0)
        {
            jump.reachedApex = true;
            SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
        }
        // While rising with jumpButton set, below the start height plus extraHeight (4.1), and not
        // blocked above, gravity is skipped entirely, so the upward speed stays constant.
        bool extraPowerJump = (jump.jumping && movement.verticalSpeed > 0.0) && jumpButton && transform.position.y < jump.lastStartHeight + jump.extraHeight && !IsTouchingCeiling();
        // Returning here also skips the fall-speed cap below; that cap only limits downward speed.
        if (extraPowerJump)
            return;

        // On the ground the speed is reset to one frame of gravity, so Move keeps pressing into
        // the floor and isGrounded stays true.
        if (myController.isGrounded)
            movement.verticalSpeed = -movement.gravity * Timer.deltaTime;
        else
            movement.verticalSpeed -= movement.gravity * Timer.deltaTime;

		// make sure our downward speed never exceeds our maxFallSpeed
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
    }

    /// <summary>
    /// Berekent de verticale beginsnelheid die nodig is om de gegeven hoogte te bereiken.
    /// </summary>
    float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
    }

    /// <summary>
    /// Zorgt ervoor dat er wordt gesprongen.
    /// </summary>
    public void DidJump()
    {
        jump.jumping = true;
        jump.reachedApex = false;
        jump.lastTime = Time.time;
        jump.lastStartHeight = transform.position.y;
        jump.lastButtonTime = -10.0f;
    }

    /// <summary>
    /// Wordt steeds opgeroepen als er een nieuw frame wordt getekend in het spel.
    /// Voert alle code uit die aan het spelobject is gekoppeld.
    /// </summary>
    void Update()
    {
        // Input is zeroed every frame while this holds. Speed still eases toward zero through the
        // smoothing step, instead of stopping at once.
        if (notYetGoodToGo)
            StopMove();


            UpdateSmoothedMovementDirection();


        // Apply gravity
        // - extra power jump modifies gravity
        // - controlledDescent mode modifies gravity
        ApplyGravity();

        // Apply jumping logic
        ApplyJumping();

        // Calculate actual motion
        if (activePlatform != null)
        {
            // Moves the character by the distance its stored contact point travelled with the
            // platform, including platform rotation.
            Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
            Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
            transform.position = transform.position + moveDistance;
            lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Timer.deltaTime;
        }
        else
        {
            lastPlatformVelocity = Vector3.zero;
        }
        // Cleared before Move; OnControllerColliderHit runs during Move and sets it again only
        // while the character still stands on the platform.
        activePlatform = null;

        // Save lastPosition for velocity calculation.
        Vector3 lastPosition = transform.position;

        // We always want the movement to be framerate independent.  Multiplying by Timer.deltaTime does this.
        Vector3 currentMovementOffset = (movement.direction * movement.speed + new Vector3(0,movement.verticalSpeed,0)+ movement.inAirVelocity) * Timer.deltaTime;

        // Move the character
        movement.collisionFlags = myController.Move(currentMovementOffset);

        // Calculate the velocity based on the current and previous position.  
        // This means our velocity will only be the amount the character actually moved as a result of collisions.
        movement.velocity = (transform.position - lastPosition) / Timer.deltaTime;

        // Moving platforms support
        if (activePlatform != null)
        {
            // Use the center of the lower most point of the capsule collider to find the active platform.
            activeGlobalPlatformPoint = transform.position;
            // Stored in platform space, so next frame TransformPoint gives where this point has
            // moved to.
            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
        }

        // Set rotation to the move direction
        if (myController.isGrounded)
        {
			if ( canRotate )
				transform.rotation = Quaternion.LookRotation(movement.direction);
		}
        else
        {
			if ( canRotate )
				transform.rotation = Quaternion.LookRotation( movement.direction);

        }

        // We are in jump mode but just became grounded
        if (myController.isGrounded)
        {
            // Any landing clears air velocity, jump or not; DidLand is sent only once per jump.
            movement.inAirVelocity = Vector3.zero;
            if (jump.jumping)
            {
                jump.jumping = false;
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Code die aangesproken wordt door het CharacterController-component.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Make sure we are really standing on a straight platform
        // Not on the underside of one and not falling down from it either!

        if (hit.moveDirection.y > 0.01)
        {
            // Ignores hits while moving upward, such as touching the underside of a platform.
            return;
        }
        if (hit.moveDirection.y < -0.9)
        {

            // Only a move mostly downward onto a surface whose normal has y above 0.9 (a slope
            // under about 26 degrees) counts as standing on a platform.
            if (hit.normal.y > 0.9)
            {
                activePlatform = hit.collider.transform;
            }
        }

    }

    /// <summary>
    /// De thuispositie van het personage: zijn spawnpunt.
    /// </summary>
    public Vector3 HomePosition
    {
        // Needs spawnPoint assigned.
        get { return spawnPoint.position; }
    }

    /// <summary>
    /// De kijkrichting van het personage thuis: die van zijn spawnpunt.
    /// </summary>
    public Vector3 HomeDirection
    {
        get { return spawnPoint.forward; }
    }

    /// <summary>
    /// Hoe ver het personage rond zijn thuis waakt.
    /// </summary>
    public float protectionRange
    {
        get { return homeRange; }
    }

    /// <returns>Geeft de snelheid van het hoofdpersonage terug.</returns>
    public float GetSpeed()
    {
        return movement.speed;
    }

    /// <returns>Geeft de bewegingssnelheid terug.</returns>
    public Vector3 GetVelocity()
    {
        return movement.velocity;
    }

    /// <returns><code>true</code> als het hoofdpersonage op de grond staat, anders <code>false</code>.</returns>
    public bool IsGrounded()
    {
        return myController.isGrounded;
    }

    /// <returns><code>true</code> als het hoofdpersonage beweegt, anders <code>false</code>.</returns>
    public bool IsMoving()
    {
        return movement.isMoving;
    }

    /// <returns><code>true</code> als het hoofdpersonage naar links beweegt, anders <code>false</code>.</returns>
    public bool IsMovingLeft()
    {
        // Reflects the last requested input, not the actual velocity after collisions.
        return horizontalMovement < 0;
    }

    /// <returns><code>true</code> als het hoofdpersonage naar rechts beweegt, anders<code>false</code>.</returns>
    public bool IsMovingRight()
    {
        return horizontalMovement > 0;
    }

    /// <returns><code>true</code> als het hoofdpersonage aan het springen is, anders <code>false</code>.</returns>
    public bool IsJumping()
    {
        return jump.jumping;
    }

    /// <returns><code>true</code> als het hoofdpersonage tegen het plafond stoot, anders <code>false</code>.</returns>
    public bool IsTouchingCeiling()
    {
        // Uses the flags stored after the last Move in Update.
        return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
    }

    /// <returns>Het richting van waar naartoe gekeken wordt.</returns>
    public Vector3 GetDirection()
    {
        return movement.direction;
    }

    /// <returns>Geeft de hoeveelheid tijd terug dat het personage in de lucht is.</returns>
    public float GetHangTime()
    {
        return movement.hangTime;
    }

    /// <summary>
    /// mogelijkheid om ervoor te zorgen dat het hoofdpersonage de controller naar de standaardinstellingen kan terugzetten.
    /// </summary>
    public void Reset()
    {
        // Reset is also an editor callback when the component is added or reset, so it does
        // nothing outside play mode.
        if (!Application.isPlaying)
            return;

        if (this.movement != null)
            movement.direction = this.transform.TransformDirection(Vector3.forward);
        canRotate = true;
    }

    /// <summary>
    /// Controleert hoofdpersonage of nog mag worden bewogen.
    /// </summary>
    /// <param name="controllable"><code>true</code> als het hoofdpersonage kan worden bewogen, anders <code>false</code>.</param>
    public void SetControllable(bool controllable)
    {
        canControl = controllable;
    }

}
