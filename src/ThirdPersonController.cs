/*
 * Moves a hoverboard player by changing its transform directly: it reads inputs from an
 * InputSystem singleton, turns them into forward (SpeedZ), side (SpeedX) and vertical (SpeedY)
 * speeds, and raycasts ahead of each step to stop, deflect or kill the player on walls and
 * terrain. Update runs, in order, input, terrain-type effects, air tricks and scoring, boost
 * effects, speed input and then the raycast movement chain. FixedUpdate applies friction, releases
 * stored speed and boost, and adds slope acceleration. LateUpdate smooths the visible meshes and
 * feeds the character, board and score Animators. Shared fields such as SpeedZ, grounded, drifting
 * and the trick flags link these stages, and Start must run first because it builds the player and
 * fetches every component the rest reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThirdPersonController : MonoBehaviour
{
    public bool UsingController = false;

    private BoardActions boardActions;
    private AudioController audioController;
    private TrailRenderer BoardTrailRend;
    
    
    /// <summary>
    /// Replaced in Start by the scene object named "Lines"; its ParticleSystem plays while boost
    /// effects run.
    /// </summary>
    public GameObject WarpEfObj;
    private ParticleSystem WarpEfSys;
    /// <summary>
    /// Receives the "activateDistBlast" trigger when a landing banks more than 300 points.
    /// </summary>
    private Animator TrickWaveAnim;
    public GameObject TrickWaveObj;

    private Animator ScoreAnimator;
    /// <summary>
    /// Replaced in Start by the scene object named "ScoreManager", whose Animator gets the score
    /// flags each LateUpdate.
    /// </summary>
    public GameObject OScoreAnimator;

    /// <summary>
    /// PauseBoost and ResumeBoost walk its direct children, so each child must carry a
    /// ParticleSystem.
    /// </summary>
    public GameObject BoostEffect;
    /// <summary>
    /// True only in frames where boost is held, the meter is above zero and the board is grounded
    /// (set in SupportInput).
    /// </summary>
    bool Boosting = false;
    
    
    public GameObject sparksLeft;
    public GameObject sparksRight;
    /// <summary>
    /// Spark start colours picked by drift charge tier in Drift: orange when low, blue in the
    /// middle, white when high.
    /// </summary>
    public Color White;
    public Color Orange;
    public Color Blue;

    private ParticleSystem ESparksLeft;
    private ParticleSystem ESparksRight;
    
    /// <summary>
    /// meshX is pitched and meshY yawed by air input during tricks; while grounded all three slerp
    /// back to the body rotation, and meshX's down axis is used for the faceplant check.
    /// </summary>
    public GameObject meshX;
    public GameObject meshY;
    public GameObject mesh;
    public GameObject speedMeterFill;

    private GameObject boardObj;
    private Animator boardanimator;
    /// <summary>
    /// CreatePlayer hands back the board object and the object holding the character Animator.
    /// </summary>
    public PlayerCreator playerCreator;

    private GameObject AnimatorHolder;
    private Animator animator;

    private AudioSource audio;

    private InputSystem inputSystem;

    //SpeedVariables
    public float MaxSpeed = 400f;
    /// <summary>
    /// Boost only adds speed while SpeedZ is at or below shiftSpeed * speedscale * MagnetBoostMult
    /// * BoardSpeed, e.g. 70 by default or 91 on a magnetic track.
    /// </summary>
    public float shiftSpeed = 70f;
    /// <summary>
    /// Nose-down pitch rate in degrees per second while airborne and the nose is between 30 and 140
    /// degrees from world up.
    /// </summary>
    public float gravityRot = 10f;
    /// <summary>
    /// Forward speed before speedscale, BoardSpeed and NegTrackMult are applied; negative values
    /// roll the board backward.
    /// </summary>
    private float SpeedZ = 1f;
    public float acceleration = 5f;
    public float deceleration = 0.1f;
    float SpeedY, SpeedX;
    /// <summary>
    /// Slope acceleration per degree of pitch away from level, used in DownhillAcceleration.
    /// </summary>
    public float angleAcc = 100f;
    private float RotSpeedY;
    public float jumpSpeed = 8f;
    /// <summary>
    /// Airborne fall distance per second; it also sets the length of the landing probe.
    /// </summary>
    public float gravity = 10f;
    public float speedscale = 1f;
    /// <summary>
    /// Speed and boost queued to be released gradually by SpeedControl instead of being applied at
    /// once.
    /// </summary>
    private float speedholder;
    private float boostholder;
    private bool boostIncreasing;
    /// <summary>
    /// Forward speed above which a near head-on hit calls PlayerDeath.
    /// </summary>
    public float MinCollideDeathSpeed = 220f;
    /// <summary>
    /// Board stats from SetBoardVariables: speed scales forward travel, handling scales steering
    /// and side travel, tricks scales mesh spin and point gain.
    /// </summary>
    public float BoardSpeed = 1f;
    public float BoardHandling = 1f;
    public float BoardTricks = 1f;
    /// <summary>
    /// Scales forward travel and the reported speed; it is raised by one per second toward 1 only
    /// while no ground lies within 10 units below.
    /// </summary>
    private float NegTrackMult = 1f;
    /// <summary>
    /// Set by GroundTypeBehaviour: on magnetic track these raise the boost speed cap by 30%, make
    /// the ground check reach ten times as far and align to the surface ten times faster.
    /// </summary>
    private float MagnetBoostMult = 1f;
    private float MagnetGroundedMult = 1f;
    private float rSpeedM = 1f;
    /// <summary>
    /// True while the body's up axis is within 90 degrees of world up.
    /// </summary>
    private bool upTdownF = true;

    //Physics Varaibles
    public float maxDistance = 100f;
    private Rigidbody rigidbody;
    private Transform transform;
    /// <summary>
    /// hitFront and hitLeft are reused as scratch by many casts, so their contents depend on which
    /// cast wrote them last in the frame.
    /// </summary>
    private RaycastHit hit, hitFront, hitBack, hitRight, hitLeft, meshHitDown, hitFloat, WallDetect, TerrainTypeHit;
    private Quaternion to, tilt;
    public LayerMask TerrainLayer;
    public LayerMask WallLayer;
    /// <summary>
    /// Base lerp rate for aligning the body to the averaged surface normal, multiplied by rSpeedM
    /// (10 on magnetic track).
    /// </summary>
    public float rSpeed = 0.1f;
    public float rotSpeed = 5f;
    /// <summary>
    /// 0.625 while drifting and 1 otherwise; it scales steering yaw in physicsMovement.
    /// </summary>
    public float DriftTurnScale;
    public float meshRotSpeed = 10f;
    float hitAverage;
    /// <summary>
    /// Angle between body forward and world up: 90 when level, above 90 when nose down (e.g. 110
    /// for a 20 degree dive), below 90 when nose up.
    /// </summary>
    float ForwardAngle;
    /// <summary>
    /// Angle between body right and world up: 90 when not rolled, so values past 85 or 95 trigger
    /// the roll correction in DownhillAcceleration.
    /// </summary>
    float UpwardAngle;
    bool grounded;
    /// <summary>
    /// Drift charge grows while drifting; the multiplier is chosen by charge tier and applied when
    /// the charge is cashed in as speed.
    /// </summary>
    float DriftBoost; float DriftBoostMultip = 1f;
    public float DriftBoostMax = 75f;
    public float boostDepletion = 100f;
    private float currentBoostAmount = 100f;
    public float maxBoostAmount = 100f;
    /// <summary>
    /// points is the banked score; pointHolder collects points during the current jump;
    /// TempPointHolder keeps a copy that survives the landing reset.
    /// </summary>
    float points;
    public float pointMultiplier = 100f;
    float pointHolder, TempPointHolder;
    float TrickPointMultiplier = 1f;
    Vector3 hitNormAvrg;
    private bool drifting, collided, MagneticTrack;
    private bool Landed = false;
    /// <summary>
    /// Set true when a drift starts with the stick pushed negative and false when it is pushed
    /// positive; Drift takes it to choose slide and yaw direction.
    /// </summary>
    bool RightTLeftF;
    bool TurnRight = false, TurnLeft = false;

    //Animation Control
    bool PreJump = false, JumpRelease = false, Turning = false;
    bool Trick1 = false, Trick2 = false, Trick3 = false, Trick4 = false;
    /// <summary>
    /// TrickSuccess and TrickFail are set on landing and cleared on the next airborne frame, so the
    /// score Animator sees them only between a landing and the next jump.
    /// </summary>
    bool TrickSuccess = false, TrickFail = false, TrickIncreasing;
   
    private bool scoreActive;
    

    PlayerActions playerActions;

    private float horizontalGroundValue, verticalGroundValue, horizontalAirValue, verticalAirValue;

    private bool driftUp, driftDown, driftValue;
    private bool boostUp, boostDown, boostValue;
    private bool switchUp, switchDown, switchValue;
    private bool Trick1Down, Trick1Up;
    private bool Trick2Down, Trick2Up;
    private bool Trick3Down, Trick3Up;
    private bool Trick4Down, Trick4Up;

    /// <summary>
    /// Requests read by ApplyBoostEffects; applyBoost comes from cashing in a drift or from
    /// setBoostBool.
    /// </summary>
    private bool applyBoost;
    private bool stopBoost;
    /// <summary>
    /// boostToggle2 is true while BoostEffectTimer runs, which stops PauseBoost(false) from
    /// stopping the warp lines the timer owns.
    /// </summary>
    private bool boostToggle, boostToggle2;
    float dpadX, dpadY;
    /// <summary>
    /// Only the sign of this value is compared, to choose turn direction and drift side.
    /// </summary>
    float JoystickDir;
    bool rtlf;
    /// <summary>
    /// When false, throttle, steering, drift, boost and switch input are skipped and the Animators
    /// are not updated.
    /// </summary>
    public bool PlayerControlsOn = true;
    public float startPitch = 0.8f;
    public float fastPitch = 2.5f;

    /// <summary>
    /// Refreshed every frame from GameController; 0 makes AirBehaviour read trick buttons and 1
    /// makes it read the trick axes.
    /// </summary>
    int inputSet = 1;



    /// <summary>
    /// Must finish before the first Update: TrickWaveObj, sparksLeft, sparksRight, BoostEffect and
    /// playerCreator must be assigned, and the scene objects "Lines" and "ScoreManager" must exist,
    /// or the lookups here throw. CreatePlayer runs before the animator and BoardActions lookups
    /// because those read the objects it outputs.
    /// </summary>
    private void Start()
    {
        TrickWaveAnim = TrickWaveObj.GetComponent<Animator>();
        audioController = this.GetComponent<AudioController>();
        WarpEfObj = GameObject.Find("Lines");
        WarpEfSys = WarpEfObj.GetComponent<ParticleSystem>();
        WarpEfSys.Stop();
        
        OScoreAnimator = GameObject.Find("ScoreManager");
        ScoreAnimator = OScoreAnimator.GetComponent<Animator>();

        
        audio = this.GetComponent<AudioSource>();
        audio.pitch = startPitch;

        playerCreator.CreatePlayer(out boardObj, out AnimatorHolder);

        playerActions = this.GetComponent<PlayerActions>();
        
        animator = AnimatorHolder.GetComponent<Animator>();
        boardanimator = boardObj.GetComponent<Animator>();
        boardActions = boardObj.GetComponent<BoardActions>();

        rigidbody = GetComponent<Rigidbody>();
        transform = GetComponent<Transform>();

        ESparksLeft = sparksLeft.GetComponent<ParticleSystem>();
        ESparksLeft.Stop();
        ESparksRight = sparksRight.GetComponent<ParticleSystem>();
        ESparksRight.Stop();

        //playerInput
        inputSystem = InputSystem.instance;

        currentBoostAmount = maxBoostAmount;
        // With boostToggle2 still false this stops the warp lines and every boost child system, so
        // no boost effect plays at spawn.
        PauseBoost(false);
    }

    bool paused = false;
    public bool x;
    bool sparksLeftPaused = false, sparksRightPaused = false, boostPaused = false;
    /// <summary>
    /// Freezes the character Animator and pauses only the particle systems that are alive or
    /// boosting, recording each one so Resume restarts exactly those.
    /// </summary>
    private void Pause()
    {
        paused = true;
        animator.enabled = false;

        if(ESparksLeft.IsAlive())
        {
            ESparksLeft.Pause();
            sparksLeftPaused = true;
        }
        if(ESparksRight.IsAlive())
        {
            ESparksRight.Pause();
            sparksRightPaused = true;
        }
        if(Boosting)
        {
            PauseBoost(true);
            boostPaused = true;
        }

    }
    private void Resume()
    {
        paused = false;
        animator.enabled = true;

        if(sparksLeftPaused)
        {
            ESparksLeft.Play();
            sparksLeftPaused = false;
        }
        if(sparksRightPaused)
        {
            ESparksRight.Play();
            sparksRightPaused = false;
        }
        if(boostPaused)
        {
            ResumeBoost();
            boostPaused = false;
        }
        // A drift whose button was released during the pause is ended here rather than carried on.
        if(!driftValue)
        {
            this.drifting = false;
        }
    }

    /// <summary>
    /// true pauses the systems in place so ResumeBoost can continue them; false stops them, but the
    /// warp lines are left to BoostEffectTimer while it is running.
    /// </summary>
    public void PauseBoost(bool PTSF)
    {
        if(PTSF)
        {
            WarpEfSys.Pause();
            foreach(Transform child in BoostEffect.transform)
            {
                ParticleSystem holder = child.GetComponent<ParticleSystem>();
                holder.Pause();
            }
        }
        if(!PTSF)
        {
            if(boostToggle2 == false)
            {
                WarpEfSys.Stop();
            }
            
            foreach(Transform child in BoostEffect.transform)
            {
                ParticleSystem holder = child.GetComponent<ParticleSystem>();
                holder.Stop();
            }
        }

    }   
    /// <summary>
    /// Plays the warp lines and every child system of BoostEffect.
    /// </summary>
    public void ResumeBoost()
    {
        WarpEfSys.Play();
        foreach(Transform child in BoostEffect.transform)
        {
            ParticleSystem holder = child.GetComponent<ParticleSystem>();
            holder.Play();
        }
    }

    /// <summary>
    /// Called every unpaused Update; each applyBoost request starts a new 0.8 second effect timer
    /// and is consumed at once, and stopBoost, raised when a timer ends, is lowered here.
    /// </summary>
    public void ApplyBoostEffects()
    {
        if(applyBoost == true)
        {
            StartCoroutine(BoostEffectTimer(.8f));
            applyBoost = false;
        }
        if(stopBoost == true)
        {
            StopCoroutine(BoostEffectTimer(2f));
            stopBoost = false;
        }
    }

    /// <summary>
    /// Shows the boost effects for waitTime seconds, then stops the BoostEffect children.
    /// PauseBoost(false) runs while boostToggle2 is still true, so the warp lines survive it and
    /// are then stopped only if the player is not holding boost.
    /// </summary>
    IEnumerator BoostEffectTimer(float waitTime)
    {
        boostToggle2 = true;
        WarpEfSys.Play();
        ResumeBoost();
        yield return new WaitForSeconds(waitTime);
        PauseBoost(false);
        if(!Boosting)
        {
            WarpEfSys.Stop();
        }
        stopBoost = true; 
        boostToggle2 = false;
    }

    /// <summary>
    /// Inputs are read first so every later step sees this frame's values. grounded here is last
    /// frame's value, because GrooundBehaviour updates it at the end of PhysicsUpdate.
    /// </summary>
    private void Update()
    {
        GetInputs();
        ConsoleOutput();
        if (paused == false)
        {
            GroundTypeBehaviour();
            if (grounded == false)
            {
                AirBehaviour();
                TrickPointControl();
                


            }
            ApplyBoostEffects();
            
            if (PlayerControlsOn == true)
            {
                SpeedInput();
                PlayerInput();
            }

            PhysicsUpdate();
        }
        
    }

    /// <summary>
    /// SetupControl refreshes the probes and angles, physicsMovement moves the body,
    /// ClippingPrevention keeps it at least 2 units above terrain, and GrooundBehaviour then
    /// decides grounded and aligns to the surface.
    /// </summary>
    private void PhysicsUpdate()
    {
        if (paused == false)
        {
            SetupControl();
            WallBehaviour();
            physicsMovement();
            ClippingPrevention();
            GrooundBehaviour();
        }
    }

    /// <summary>
    /// Runs at the fixed time step; slope acceleration is skipped on magnetic track, where the
    /// board is held to the surface instead.
    /// </summary>
    private void FixedUpdate()
    {
        if (paused == false)
        {
            SpeedControl();
            if (MagneticTrack == false)
            {
                DownhillAcceleration();
            }
        }
    }
    /// <summary>
    /// Runs after movement, so mesh smoothing and Animator parameters use this frame's final state.
    /// </summary>
    private void LateUpdate()
    {
        if (paused == false)
        {
            MeshTransformController();
            AnimationController();
        }
    }

    /// <summary>
    /// Each call closes 12.5% of the remaining angle, e.g. about 74% after ten frames; in the air
    /// rotations are left alone so trick spins stay visible. The mesh is placed 35% of the way from
    /// meshX's position to the body.
    /// </summary>
    private void MeshTransformController()
    {
        if (grounded)
        {
            meshX.transform.rotation = Quaternion.Slerp(meshX.transform.rotation, this.transform.rotation, .125f);
            meshY.transform.rotation = Quaternion.Slerp(meshY.transform.rotation, this.transform.rotation, .125f);

            mesh.transform.rotation = Quaternion.Slerp(mesh.transform.rotation, this.transform.rotation, .125f);
        }
        mesh.transform.position = Vector3.Lerp(meshX.transform.position, transform.position, 0.35f);

    }

    /// <summary>
    /// SpeedZ is scaled to 0..1 for the animator, e.g. 150 gives 0.75, 300 gives 1 and any negative
    /// speed gives 0.
    /// </summary>
    private void AnimationController()
    {
       

        if (PlayerControlsOn == true)
        {
            ScoreAnimator.SetBool("scoreFail", TrickFail);
            ScoreAnimator.SetBool("scoreSuccess", TrickSuccess);
            ScoreAnimator.SetBool("scoreIncreasing", TrickIncreasing);
            ScoreAnimator.SetBool("scoreActive", scoreActive);
            
            animator.SetBool("Turning", Turning);
            animator.SetFloat("HorizontalAxis", horizontalGroundValue);
            
            boardanimator.SetFloat("AxisHorizontal", horizontalGroundValue);
            animator.SetFloat("SpeedZ", Mathf.Clamp(SpeedZ / 200f, 0f, 1f));
            animator.SetBool("Grounded", grounded);
            
            boardanimator.SetBool("Grounded", grounded);
            animator.SetBool("TurnRight", TurnRight);
            boardanimator.SetBool("TurnRight", TurnRight);
            animator.SetBool("TurnLeft", TurnLeft);
            boardanimator.SetBool("TurnLeft", TurnLeft);
            animator.SetBool("PreJump", PreJump);
            animator.SetBool("JumpRelease", JumpRelease);
            
            boardanimator.SetBool("JumpRelease", JumpRelease);
            animator.SetBool("Drifting", drifting);
            boardanimator.SetBool("Drifting", drifting);
            animator.SetBool("DriftDir", RightTLeftF);
            boardanimator.SetBool("DriftDir", RightTLeftF);
            animator.SetBool("Trick1", Trick1);
            animator.SetBool("Trick2", Trick2);
            animator.SetBool("Trick3", Trick3);
            animator.SetBool("Trick4", Trick4);
            boardanimator.SetBool("Trick1", Trick1);
            boardanimator.SetBool("Trick2", Trick2);
            boardanimator.SetBool("Trick3", Trick3);
            boardanimator.SetBool("Trick4", Trick4);
        }
    }

    /// <summary>
    /// Parallel to GetAnimationBools: entry i here names entry i there, so both lists must keep the
    /// same order.
    /// </summary>
    public List<string> GetAnimationKeys()
    {
        List<string> keys = new List<string>();
        keys.Add("Grounded");
        keys.Add("Drifting");
        keys.Add("DriftDir");
        keys.Add("Trick1");
        keys.Add("Trick2");
        keys.Add("Trick3");
        keys.Add("Trick4");
        return keys;
    }
    
    /// <summary>
    /// Returns the current values in the order of GetAnimationKeys.
    /// </summary>
    public List<bool> GetAnimationBools()
    {
        List<bool> bools = new List<bool>();
        bools.Add(grounded);
        bools.Add(drifting);
        bools.Add(RightTLeftF);
        bools.Add(Trick1);
        bools.Add(Trick2);
        bools.Add(Trick3);
        bools.Add(Trick4);
        return bools;
    }

    public float GetHorizontalAxis()
    {
        return horizontalGroundValue;
    }

    


    /// <summary>
    /// 'W', 'B' and 'O' choose white, blue and orange for both spark systems; any other character
    /// leaves the colours as they are.
    /// </summary>
    private void SparkColorController(char color)
    {

        if (color == 'W')
        {
            ESparksLeft.startColor = White;
            ESparksRight.startColor = White;
        }
        if (color == 'B')
        {
            ESparksLeft.startColor = Blue;
            ESparksRight.startColor = Blue;
        }
        if (color == 'O')
        {
            ESparksLeft.startColor = Orange;
            ESparksRight.startColor = Orange;
        }
    }

    private void ConsoleOutput()
    {
    }

    //Axis can be HorizontalGround, HorizontalAir, VerticalGround, VerticalAir
    private void GetInputs()
    {
        // Read every frame, so a change of input set takes effect on the next frame.
        inputSet = GameController.instance.currentInputSet;


        JoystickDir = inputSystem.GetAxisDirection("HorizontalGround", inputSet);

        horizontalGroundValue = inputSystem.GetAxis("HorizontalGround", inputSet);
        verticalGroundValue = inputSystem.GetAxis("VerticalGround", inputSet);
        horizontalAirValue = inputSystem.GetAxis("HorizontalAir", inputSet);
        verticalAirValue = inputSystem.GetAxis("VerticalAir", inputSet);

        driftUp = inputSystem.GetButtonUp("Drift", inputSet);
        driftDown = inputSystem.GetButtonDown("Drift", inputSet);
        driftValue = inputSystem.GetButton("Drift", inputSet);

        boostUp = inputSystem.GetButtonUp("Boost", inputSet);
        boostDown = inputSystem.GetButtonDown("Boost", inputSet);
        boostValue = inputSystem.GetButton("Boost", inputSet);

        switchUp = inputSystem.GetButtonUp("Switch", inputSet);
        switchDown = inputSystem.GetButtonDown("Switch", inputSet);
        switchValue = inputSystem.GetButton("Switch", inputSet);

        Trick1Down = inputSystem.GetButtonDown("Trick1", inputSet);
        Trick1Up = inputSystem.GetButtonUp("Trick1", inputSet);
        Trick2Down = inputSystem.GetButtonDown("Trick2", inputSet);
        Trick2Up = inputSystem.GetButtonUp("Trick2", inputSet);
        Trick3Down = inputSystem.GetButtonDown("Trick3", inputSet);
        Trick3Up = inputSystem.GetButtonUp("Trick3", inputSet);
        Trick4Down = inputSystem.GetButtonDown("Trick4", inputSet);
        Trick4Up = inputSystem.GetButtonUp("Trick4", inputSet);

        // The trick axes are read under the "Trick2" and "Trick1" names; AirBehaviour uses them
        // when inputSet is 1.
        dpadX = inputSystem.GetAxis("Trick2", inputSet);
        dpadY = inputSystem.GetAxis("Trick1", inputSet);

    }

    /// <summary>
    /// collided is cleared here so only this frame's movement can set it; FixedUpdate reads
    /// whatever the last Update left.
    /// </summary>
    private void SetupControl()
    {
        if (collided == true)
        {
            collided = false;
        }

        // The straight-down ray reaches maxDistance; the four diagonal rays point 45 degrees down
        // toward front, back, right and left, and their normals feed SurfaceNormalRotation.
        Physics.Raycast(transform.position, -transform.up, out hit, maxDistance, TerrainLayer.value);
        Physics.Raycast(transform.position, transform.forward - transform.up, out hitFront, 10f, TerrainLayer.value);
        Physics.Raycast(transform.position, -transform.forward - transform.up, out hitBack, 10f, TerrainLayer.value);
        Physics.Raycast(transform.position, transform.right - transform.up, out hitRight, 10f, TerrainLayer.value);
        Physics.Raycast(transform.position, -transform.right - transform.up, out hitLeft, 10f, TerrainLayer.value);
        Physics.Raycast(transform.position, -meshX.transform.up, out meshHitDown, 10f, TerrainLayer.value);

        ForwardAngle = Vector3.Angle(transform.forward, Vector3.up);
        UpwardAngle = Vector3.Angle(transform.right, Vector3.up);

        hitAverage = (hit.distance + hitFront.distance) / 2f;

        // Above 90 degrees the board is upside down relative to the world.
        float tiltAngle = Vector3.Angle(Vector3.up, transform.up);

        if (tiltAngle <= 90f)
        {
            upTdownF = true;
        }
        else
        {
            upTdownF = false;
        }
    }

    /// <summary>
    /// Casts 10 units down on all layers and reacts to the hit object's tag. NegativeTrack drains
    /// boost at 0.75 * boostDepletion per second (75 per second by default), cancels drifting and
    /// cuts speed by 100 per second, or 350 per second with no throttle. Because it is a separate
    /// if, the magnetic check after it still runs and resets the magnet values for negative track.
    /// </summary>
    private void GroundTypeBehaviour()
    {
        if (Physics.Raycast(transform.position, -transform.up, out TerrainTypeHit, 10f))
        {

            if (TerrainTypeHit.transform.tag == "NegativeTrack")
            {
                drifting = false;
                if (currentBoostAmount > 0f)
                {
                    currentBoostAmount -= boostDepletion * Time.deltaTime * 0.75f;
                }

                if (SpeedZ > 0f)
                {
                    SpeedZ -= 100 * Time.deltaTime;
                    if (verticalGroundValue == 0f)
                    {
                        SpeedZ -= 250 * Time.deltaTime;
                    }
                }
            }


            // MagneticTrackNBoost applies the magnet multipliers but, unlike MagneticTrack, does
            // not recharge the meter or set boostIncreasing.
            if (TerrainTypeHit.transform.tag == "MagneticTrackNBoost")
            {
                MagneticTrack = true;
                MagnetBoostMult = 1.3f;
                MagnetGroundedMult = 10f;
                rSpeedM = 10;
            }
            else if (TerrainTypeHit.transform.tag == "MagneticTrack")
            {

                if (currentBoostAmount < maxBoostAmount)
                {
                    currentBoostAmount += boostDepletion * Time.deltaTime * 0.75f;
                }
                boostIncreasing = true;
                MagneticTrack = true;
                MagnetBoostMult = 1.3f;
                MagnetGroundedMult = 10f;
                rSpeedM = 10;
            }

            else
            {
               
                boostIncreasing = false;
                MagneticTrack = false;
                MagnetBoostMult = 1f;
                MagnetGroundedMult = 1f;
                rSpeedM = 1;
            }
        }
        else
        {
            // With nothing below, rSpeedM keeps its last value, so a board leaving magnetic track
            // keeps the fast alignment until it touches other ground.
            if(NegTrackMult < 1f)
            {
                NegTrackMult += 1 * Time.deltaTime;
            }
            MagneticTrack = false;
            MagnetBoostMult = 1f;
            MagnetGroundedMult = 1f;
        }

    }

    /// <summary>
    /// Grounded input steers and may start a drift; in the air the turn flags are cleared unless a
    /// drift is still on.
    /// </summary>
    private void PlayerInput()
    {
        if (grounded)
        {
            WasdInputRotate();
            Turning = true;
        }
        else
        if (!drifting)
        {
            Turning = false;
            TurnRight = false;
            TurnLeft = false;
        }


        // A drift ends when its button is released, and this branch also runs in every frame where
        // speed is below 50. A charge of at least a third of DriftBoostMax (25 of 75) starts the
        // boost effects; the charge times its tier multiplier is queued, e.g. 60 * 1.5 adds 90 to
        // speedholder.
        if (driftUp || SpeedZ < 50f)
        {
            if (DriftBoost >= DriftBoostMax / 3)
            {
                applyBoost = true;
                audioController.DashSound();
            }
            drifting = false;
            ESparksLeft.Stop();
            ESparksRight.Stop();
            DriftTurnScale = 1f;

            speedholder += DriftBoost * DriftBoostMultip;
        }
        else
        {
            applyBoost = false;
        }


        // physicsMovement zeroes the charge whenever no drift is on, so this cost of 15 per second
        // in charge and speed only applies while drifting.
        if (DriftBoost > 0f)
        {
            DriftBoost -= 15f * Time.deltaTime;
            SpeedZ -= 15f * Time.deltaTime;
        }

        SupportInput();
    }

    /// <summary>
    /// Sets the yaw rate from the stick, e.g. 0.5 * 5 gives 2.5 degrees per second before
    /// DriftTurnScale and BoardHandling. A drift starts only when the drift button goes down in the
    /// same frame the stick points sideways and speed is above 50.
    /// </summary>
    private void WasdInputRotate()
    {
        RotSpeedY = horizontalGroundValue * rotSpeed;

        if (JoystickDir < 0f)
        {
            TurnRight = false;
            TurnLeft = true;
            if (driftDown && SpeedZ > 50f)
            {
                drifting = true;
                RightTLeftF = true;
                ESparksRight.Play();
            }
            
        }

        if (JoystickDir > 0f)
        {
            TurnLeft = false;
            TurnRight = true;
            if (driftDown && SpeedZ > 50f)
            {
                drifting = true;
                RightTLeftF = false;
                ESparksLeft.Play();
            }
        }

        // This is the fraction removed per 0.02 s, scaled by the frame's time: with 0.1 a
        // grounded board loses 10% each 0.02 s whatever the frame rate.
        SpeedZ *= (1f - deceleration * Time.deltaTime * 50f);
    }

    /// <summary>
    /// Called each Update while drifting. A negative-stick drift slides right at 35 and yaws left
    /// at 45 degrees per second; if terrain lies within this frame's slide distance it pushes back
    /// at -5 instead. The other side mirrors this.
    /// </summary>
    private void Drift(bool RTLF)
    {
        rtlf = RTLF;
        if (RTLF == true)
        {
            if (Physics.Raycast(transform.position, transform.right, SpeedX * Time.deltaTime, TerrainLayer.value))
            {
                SpeedX = -5f;
            }
            else
            {
                SpeedX = 35f;
            }
            DriftTurnScale = .625f;
            transform.Rotate(0f, -45f * Time.deltaTime, 0f);
        }

        if (RTLF == false)
        {
            if (Physics.Raycast(transform.position, -transform.right, SpeedX * Time.deltaTime, TerrainLayer.value))
            {
                SpeedX = 5f;
            }
            else
            {
                SpeedX = -35f;
            }
            DriftTurnScale = .625f;
            transform.Rotate(0f, 45f * Time.deltaTime, 0f);
        }

        // The charge grows 30 per second but PlayerInput removes 15 per second, so the net is 15:
        // with DriftBoostMax 75 blue sparks come after about 1.7 s and white after about 3.3 s.
        if(DriftBoost < DriftBoostMax)
        {
           DriftBoost += 30f * Time.deltaTime;
        }

        // Drifting also refills the boost meter by 5 per second up to its maximum.
        if (currentBoostAmount < maxBoostAmount)
        {
            currentBoostAmount += 5f * Time.deltaTime;
            boostIncreasing = true;
        }
        else
        {
            boostIncreasing = false;
        }

        // Tiers by charge against DriftBoostMax, e.g. with 75: above 50 white with a 1.5
        // multiplier, above 25 blue with 1.25, otherwise orange with 1.0.
        if (DriftBoost > DriftBoostMax*2/3)
        {
            SparkColorController('W');
            DriftBoostMultip = 1.5f;
        }
        else if (DriftBoost > DriftBoostMax / 3)
        {
            SparkColorController('B');
            DriftBoostMultip = 1.25f;
        }
        else
        {
            SparkColorController('O');
            DriftBoostMultip = 1.0f;
        }
    }

    private void SupportInput()
    {
        // Switch turns the board round once a press, only when grounded and stopped or
        // reversing. Speed is mirrored to forward.
        if (switchDown && grounded && SpeedZ <= 0f)
        {
            SpeedZ = Mathf.Abs(SpeedZ);
            transform.Rotate(0f, 180f, 0f);
        }

        // Boost drains at 1.25 * boostDepletion per second, so a full meter of 100 lasts 0.8 s at
        // default values; the board trail is switched every frame.
        if (boostValue && currentBoostAmount > 0f && grounded)
        {
            currentBoostAmount -= boostDepletion * Time.deltaTime * 1.25f;
            Boosting = true;
            boardActions.SetBoostTrail();
        }
        else
        {
            boardActions.SetNormalTrail();
            Boosting = false;
        }


        if (boostValue && SpeedZ <= shiftSpeed * speedscale * MagnetBoostMult * BoardSpeed && currentBoostAmount > 0 && grounded)
        {
            // At default acceleration this adds 7.5 per second on top of throttle.
            SpeedZ += acceleration * Time.deltaTime * 1.5f;
        }


    }

    /// <summary>
    /// Throttle accelerates only up to 75% of MaxSpeed * BoardSpeed * speedscale (300 by default)
    /// at 0.75 * acceleration * axis, e.g. 3.75 per second at full stick. Braking is five times
    /// stronger (25 per second at full back stick) and stops once speed reaches -20, so reverse
    /// stays near -20.
    /// </summary>
    private void SpeedInput()
    {
        if (SpeedZ <= MaxSpeed * BoardSpeed * speedscale * 0.75f && verticalGroundValue > 0f && grounded)
        {
            SpeedZ += acceleration * verticalGroundValue * Time.deltaTime * .75f;
        }

        if (SpeedZ > -20 && verticalGroundValue < 0f && grounded)
        {
            SpeedZ += acceleration * verticalGroundValue * Time.deltaTime * 5;
        }
    }

    /// <summary>
    /// Moves the body one axis at a time, probing exactly one step ahead on the wall layer first
    /// and the terrain layer second, so a body never passes through a surface closer than its own
    /// step.
    /// </summary>
    private void physicsMovement()
    {
        // On magnetic track the body is pulled down until it is 3 units above the surface below,
        // e.g. from 5 units away it drops 2.
        if (MagneticTrack)
        {
            Physics.Raycast(transform.position, -transform.up, out hitFront, Mathf.Infinity, TerrainLayer.value);
            if (hitFront.distance > 3f)
            {
                transform.Translate(0f, -(hitFront.distance - 3f), 0f);
            }
        }


        if (!grounded)
        {
            // In the air a surface within one fall step plus 2 units brings the body toward a
            // point 2 units above it at half the fall rate and sets a small upward speed;
            // otherwise it falls gravity units per second with no build-up.
            if (Physics.Raycast(transform.position, -Vector3.up, out hitFront, gravity * Time.deltaTime + 2f, TerrainLayer.value))
            {
                if (hitFront.distance < gravity * Time.deltaTime + 2f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point + new Vector3(0f, 2, 0f), gravity * Time.deltaTime / 2);
                    SpeedY = 1f;
                }
            }
            else if (Physics.Raycast(transform.position, -Vector3.up, out hitFront, gravity * Time.deltaTime + 2f, WallLayer.value))
            {
                if (hitFront.distance < gravity * Time.deltaTime + 2f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point + new Vector3(0f, 2, 0f), gravity * Time.deltaTime / 2);
                    SpeedY = 1f;
                    collided = true;
                }
            }
            else
            {
                transform.position = transform.position + (-Vector3.up * gravity * Time.deltaTime);
                collided = false;
            }


            // The nose keeps pitching down in the air unless it is within 30 degrees of pointing
            // straight up or within 40 degrees of pointing straight down.
            if (ForwardAngle <= 140f && ForwardAngle >= 30f)
            {
                transform.Rotate(gravityRot * Time.deltaTime, 0f, 0f);
            }

        }

        if (RotSpeedY != 0f)
        {
            transform.Rotate(0f, RotSpeedY * Time.deltaTime * DriftTurnScale * BoardHandling, 0f, Space.Self);
        }

        //FowardDirectionSpeed
        if (SpeedZ > 0f)
        {
            // Forward wall hits deflect the board: currentAngle is 89 minus the angle between
            // forward and the wall normal, e.g. -11 for a 100 degree glancing hit. The board yaws
            // away from the wall side and loses |currentAngle| + 30 speed, capped at its current
            // speed.
            if (Physics.Raycast(transform.position, transform.forward, out WallDetect, SpeedZ * speedscale * Time.deltaTime * BoardSpeed, WallLayer.value))
            {
                if (WallDetect.distance < SpeedZ * Time.deltaTime * speedscale * BoardSpeed)
                {

                    float currentAngle = 89f - Vector3.Angle(transform.forward, WallDetect.normal);
                    if (Vector3.Angle(transform.right, WallDetect.normal) >= 90f)
                    {
                        collided = true;
                        // Death needs speed above MinCollideDeathSpeed and a hit within 40 degrees
                        // of head-on.
                        if (SpeedZ > MinCollideDeathSpeed && Vector3.Angle(transform.forward, WallDetect.normal) > 140f)
                        {
                            playerActions.PlayerDeath();
                        }
                        else
                        {
                            transform.Rotate(0f, currentAngle, 0f);
                            SpeedZ -= Mathf.Clamp(Mathf.Abs(currentAngle) + 30f, 0, SpeedZ);
                            SpeedX = 10f;
                        }
                    }

                    else if (Vector3.Angle(transform.right, WallDetect.normal) < 90f)
                    {
                        collided = true;
                        if (SpeedZ > MinCollideDeathSpeed && Vector3.Angle(transform.forward, WallDetect.normal) > 140f)
                        {
                            playerActions.PlayerDeath();
                        }
                        else
                        {
                            transform.Rotate(0f, -currentAngle, 0f);
                            SpeedZ -= Mathf.Clamp(Mathf.Abs(currentAngle) + 30f, 0, SpeedZ);
                            SpeedX = -10f;
                        }
                    }
                    else
                    {
                        collided = false;
                    }
                }
            }
            else if (Physics.Raycast(transform.position, transform.forward, out hitFront, SpeedZ * Time.deltaTime * speedscale * BoardSpeed, TerrainLayer.value))
            {
                // Forward terrain hits edge the body toward the hit point and cost 25 speed per
                // frame; above MinCollideDeathSpeed and within 10 degrees of head-on they also
                // throw away the current jump's points and call PlayerDeath.
                if (hitFront.distance < SpeedZ * Time.deltaTime * speedscale * BoardSpeed)
                {
                    Debug.Log("Collided");
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedZ * Time.deltaTime / 10);
                    if (SpeedZ > MinCollideDeathSpeed && Vector3.Angle(hitFront.normal, transform.forward) > 170f)
                    {
                        Debug.Log("killed by collision");
                        if (pointHolder > 0)
                        {
                            pointHolder = 0;
                            TrickFail = true;
                            TrickSuccess = false;
                            ScoreAnimator.SetBool("scoreFail", TrickFail);
                            ScoreAnimator.SetBool("scoreIncreasing", false);
                        }
                        playerActions.PlayerDeath();
                    }
                    SpeedZ -= 25f;
                }
            }
            else
            {
                // The forward step per frame is clamped between 0 and MaxSpeed units.
                transform.Translate(0f, 0f, Mathf.Clamp(SpeedZ * Time.deltaTime * speedscale * BoardSpeed * NegTrackMult, 0, MaxSpeed));
            }
        }
        //BackDirectionSpeed
        if (SpeedZ <= 0)
        {

            // Going backward, a wall or terrain hit within one step bounces the board forward at
            // speed 50; both casts run, and only a terrain miss lets the board move.
            if (Physics.Raycast(transform.position, -transform.forward, out hitFront, Mathf.Abs(SpeedZ) * Time.deltaTime * speedscale * BoardSpeed, WallLayer.value))
            {
                if (hitFront.distance < Mathf.Abs(SpeedZ) * Time.deltaTime * speedscale * BoardSpeed)
                {
                    Debug.Log("BackCollided");
                    collided = true;
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, Mathf.Abs(SpeedZ) * Time.deltaTime / 10);
                    SpeedZ = 50f;
                }
            }

            if (Physics.Raycast(transform.position, -transform.forward, out hitFront, Mathf.Abs(SpeedZ) * Time.deltaTime * speedscale * BoardSpeed, TerrainLayer.value))
            {
                if (hitFront.distance < Mathf.Abs(SpeedZ) * Time.deltaTime * speedscale * BoardSpeed)
                {
                    Debug.Log("BackCollided");
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, Mathf.Abs(SpeedZ) * Time.deltaTime / 10);
                    SpeedZ = 50f;
                }
            }
            else
            {
                transform.Translate(0f, 0f, SpeedZ * Time.deltaTime * speedscale * BoardSpeed * NegTrackMult);
            }
        }
        //Right Direction Speed
        if (SpeedX > 0)
        {
            // Side motion into a wall or terrain yaws the board 5 degrees away, keeps it 1 unit
            // clear, e.g. a hit at 0.4 moves it back 0.6, and throws it the other way at speed 30.
            if (Physics.Raycast(transform.position, transform.right, out hitFront, SpeedX * Time.deltaTime * BoardHandling, WallLayer.value))
            {
                if (hitFront.distance <= SpeedX * Time.deltaTime * BoardHandling)
                {
                    Debug.Log("RightWallCollided");
                    collided = true;
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedX * Time.deltaTime / 10);
                    transform.Rotate(0f, -5, 0);
                    if (hitFront.distance < 1f)
                    {
                        transform.Translate(hitFront.distance - 1, 0f, 0f);
                    }
                    SpeedX = -30;
                }
            }
            else if (Physics.Raycast(transform.position, transform.right, out hitFront, SpeedX * Time.deltaTime * BoardHandling, TerrainLayer.value))
            {
                if (hitFront.distance <= SpeedX * Time.deltaTime * BoardHandling)
                {
                    Debug.Log("RightCollided");
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedX * Time.deltaTime / 10);
                    transform.Rotate(0f, -5, 0);
                    if (hitFront.distance < 1f)
                    {
                        transform.Translate(hitFront.distance - 1, 0f, 0f);
                    }
                    SpeedX = -30;
                }
            }
            else
            {
                transform.Translate(SpeedX * Time.deltaTime * BoardHandling, 0f, 0f);
            }
        }
        //Left Direction Speed
        else if (SpeedX < 0)
        {
            if (Physics.Raycast(transform.position, -transform.right, out hitFront, Mathf.Abs(SpeedX * Time.deltaTime * BoardHandling), WallLayer.value))
            {
                if (hitFront.distance <= Mathf.Abs(SpeedX * Time.deltaTime * BoardHandling))
                {
                    Debug.Log("LeftWallCollided");
                    collided = true;
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedX * Time.deltaTime / 10);
                    transform.Rotate(0f, 5, 0);
                    if (hitFront.distance < 1f)
                    {
                        transform.Translate(1f - hitFront.distance, 0f, 0f);
                    }
                    SpeedX = 30;
                }
            }
            else if (Physics.Raycast(transform.position, -transform.right, out hitFront, Mathf.Abs(SpeedX * Time.deltaTime * BoardHandling), TerrainLayer.value))
            {
                if (hitFront.distance <= Mathf.Abs(SpeedX * Time.deltaTime * BoardHandling))
                {
                    Debug.Log("LeftCollided");
                    transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedX * Time.deltaTime / 10);
                    transform.Rotate(0f, 5, 0);
                    if (hitFront.distance < 1f)
                    {
                        transform.Translate(1f - hitFront.distance, 0f, 0f);
                    }
                    SpeedX = 30;
                }
            }
            else
            {
                transform.Translate(SpeedX * Time.deltaTime * BoardHandling, 0f, 0f);
            }
        }

        //Right Wall collision
        if (Physics.Raycast(transform.position, -transform.right, out hitFront, 2f, WallLayer.value))
        {
            // Runs every frame whatever the side speed. Within 1 unit of a wall the body is pushed
            // out to exactly 1 unit and loses speed; unless the stick points away, the body is
            // turned so its side axis matches the wall normal and it runs alongside.
            if (hitFront.distance < 1f)
            {
                if (JoystickDir <= 0f)
                {
                    transform.rotation = Quaternion.FromToRotation(transform.right, hitFront.normal) * transform.rotation;

                }
                transform.Translate(1.0f - hitFront.distance, 0f, 0f);
                SpeedZFriction();
                collided = true;
            }
        }

        //Left Wall Collison
        if (Physics.Raycast(transform.position, transform.right, out hitFront, 2f, WallLayer.value))
        {
            if (hitFront.distance < 1f)
            {
                if (JoystickDir >= 0f)
                {
                    transform.rotation = Quaternion.FromToRotation(-transform.right, hitFront.normal) * transform.rotation;

                }
                transform.Translate(hitFront.distance - 1f, 0f, 0f);
                SpeedZFriction();
                collided = true;
            }
        }

        // A ceiling within this frame's rise cuts upward speed by 10 per frame; otherwise the body
        // rises, except on magnetic track.
        if (Physics.Raycast(transform.position, transform.up, out hitFront, SpeedY * Time.deltaTime, TerrainLayer.value))
        {
            transform.position = Vector3.MoveTowards(transform.position, hitFront.point, SpeedY * Time.deltaTime / 10);
            SpeedY -= 10f;
        }
        else
        {

            if (!MagneticTrack)
            {
                transform.Translate(0f, SpeedY * Time.deltaTime, 0f);

            }
        }

        // Ending a drift zeroes its charge here, after PlayerInput has already read it in the same
        // Update.
        if (drifting)
        {
            Drift(RightTLeftF);
        }
        else
        {
            DriftTurnScale = 1f;
            ESparksLeft.Stop();
            ESparksRight.Stop();
            DriftBoost = 0f;
        }
    }

    /// <summary>
    /// Contact friction of 100 per second that only applies above speed 10.
    /// </summary>
    private void SpeedZFriction()
    {
        if (SpeedZ > 10)
        {
            SpeedZ -= 100 * Time.deltaTime;
        }
    }

    /// <summary>
    /// Trick flags are cleared while grounded. A 0.5 radius sphere probes 3 units down, or 30 on
    /// magnetic track; a terrain hit keeps the board grounded and aligned. The board becomes
    /// airborne only if the probe hits nothing on any layer and it is not on magnetic track, so a
    /// wall-layer surface below keeps the previous state.
    /// </summary>
    private void GrooundBehaviour()
    {

        if (grounded)
        {
            if (Trick1 || Trick2 || Trick3 || Trick4)
            {
                Trick1 = false; Trick2 = false; Trick3 = false; Trick4 = false;
            }
        }

        if (Physics.SphereCast(transform.position, .5f, -transform.up, out hit, 3f * MagnetGroundedMult, TerrainLayer.value))
        {
            SurfaceNormalRotation();
        }
        else
        {
            if (!Physics.SphereCast(transform.position, .5f, -transform.up, out hit, 3f * MagnetGroundedMult) && !MagneticTrack)
            {
                grounded = false;
                boardActions.SetTrailActive(false);
                PauseBoost(false);
                // Clearing Landed makes the next ground contact run FaceplantControl once.
                Landed = false;
            }
        }
     
    }

    private void SurfaceNormalRotation()
    {
        // Every frame the ground probe hits, this also runs FaceplantControl, but only on the
        // first frame after being airborne.
        grounded = true;
        if (SpeedZ > 50f)
        {
            boardActions.SetTrailActive(true);
        }
        else
        {
            boardActions.SetTrailActive(false);
        }

        if (!Landed)
        {
            FaceplantControl();
            Landed = true;
        }

        float angle = Vector3.Angle(Vector3.up, transform.up);

        if (angle > 110 && !grounded)
        {
            to = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
            transform.rotation = Quaternion.Lerp(transform.rotation, to, rSpeed * Time.deltaTime * 5);
        }

        // Twelve normals are summed: the four from SetupControl and eight from corner rays at two
        // pitches. Dividing by 12 keeps the direction, and only the direction matters to
        // FromToRotation.
        hitNormAvrg = (hitFront.normal + hitBack.normal + hitRight.normal + hitLeft.normal);

        Physics.Raycast(transform.position, (-transform.right - transform.up + transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (-transform.right - transform.up - transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (transform.right - transform.up + transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (transform.right - transform.up - transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (-transform.right - transform.up / 2 + transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (-transform.right - transform.up / 2 - transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (transform.right - transform.up / 2 + transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;
        Physics.Raycast(transform.position, (transform.right - transform.up / 2 - transform.forward), out hitLeft, 10f, TerrainLayer.value);
        hitNormAvrg += hitLeft.normal;

        hitNormAvrg /= 12f;

        to = Quaternion.FromToRotation(transform.up, hitNormAvrg) * transform.rotation;
        // The lerp factor is small, e.g. 0.1 * 0.0167 * 1 at 60 fps is about 0.17% a frame, so
        // alignment builds over many frames and runs ten times faster on magnetic track.
        transform.rotation = Quaternion.Lerp(transform.rotation, to, rSpeed * Time.deltaTime * rSpeedM);


    }

    /// <summary>
    /// Side speed decays 20 per second unless drifting and upward speed 80 per second. With no
    /// throttle, forward speed loses the deceleration fraction per fixed step without using
    /// deltaTime, e.g. 200 becomes 180 with 0.1.
    /// </summary>
    private void SpeedControl()
    {
        if (SpeedX > 0 && !drifting)
        {
            SpeedX -= 20 * Time.deltaTime;
        }
        if (SpeedX < 0 && !drifting)
        {
            SpeedX += 20 * Time.deltaTime;
        }
        if (SpeedY > 0f)
        {
            SpeedY -= 80 * Time.deltaTime;
        }
        if (Mathf.Approximately(verticalGroundValue, 0f))
        {
            SpeedZ *= 1f - deceleration;

        }

        if (speedholder > 0f)
        {
            // Each fixed step releases a third of the pending speed times deltaTime * 100, e.g. at
            // 0.02 s, 90 pending gives 60, then 20, and so on; once under 1 the rest is dropped.
            ApplySpeedZ((speedholder / 3f) * Time.deltaTime * 100f);
            speedholder -= ((speedholder / 3f) * Time.deltaTime * 100f);
            if (speedholder < 1f)
            {
                speedholder = 0f;
            }

        }
        else
        {
            speedholder = 0;
        }

        if (boostholder > 0f)
        {
            // Queued boost is released at the same rate but only applied while the meter is below
            // maximum, then clamped to it; boostIncreasing reports that the queue is still
            // draining.
            if(currentBoostAmount < maxBoostAmount)
            {
                ApplyBoost((boostholder / 3f) * Time.deltaTime * 100f);
            }

            if(currentBoostAmount > maxBoostAmount)
            {
                currentBoostAmount = maxBoostAmount;
            }

            boostholder -= ((boostholder / 3f) * Time.deltaTime * 100f);
            boostIncreasing = true;

            if (boostholder < 1f)
            {
                boostholder = 0f;
                boostIncreasing = false;
            }

            
        }
        else
        {
            boostholder = 0;
            boostIncreasing = false;
            
        }

        // Above MaxSpeed, forward speed bleeds 7% per second instead of being capped.
        if (SpeedZ > MaxSpeed)
        {
            SpeedZ -= SpeedZ * Time.deltaTime * 0.07f;
        }

    }

    /// <summary>
    /// Adds straight to forward speed with no cap, unlike the queued path through speedholder.
    /// </summary>
    public void ApplySpeedZ(float speed)
    {
        SpeedZ += speed;
    }

    /// <summary>
    /// Adds straight to the meter with no clamp; SpeedControl clamps only while queued boost is
    /// draining.
    /// </summary>
    public void ApplyBoost(float boost)
    {
        currentBoostAmount += boost;
        
    }

    /// <summary>
    /// In the air steering yaws at a third of the grounded rate, and the air axes spin meshX
    /// (pitch) and meshY (yaw, 1.5 times faster) scaled by BoardTricks. Only one trick can be
    /// active at a time.
    /// </summary>
    private void AirBehaviour()
    {
        RotSpeedY = horizontalGroundValue * rotSpeed / 3;

        meshX.transform.Rotate(verticalAirValue * (meshRotSpeed * BoardTricks) * Time.deltaTime, 0f, 0f);
        meshY.transform.Rotate(0f, horizontalAirValue * ((meshRotSpeed * 1.5f) * BoardTricks) * Time.deltaTime, 0f);
        

        if(inputSet == 0)
        {
            // With buttons, a press starts a trick only when none is active, and releasing that
            // button ends it.
            if ((Trick1Down) && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick1 = true;
            }
            else if ((Trick2Down) && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick2 = true;
            }
            else if ((Trick3Down) && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick3 = true;
            }
            else if ((Trick4Down) && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick4 = true;
            }

            if (Trick1Up)
            {
                Trick1 = false;
            }
            if (Trick2Up)
            {
                Trick2 = false;
            }
            if (Trick3Up)
            {
                Trick3 = false;
            }
            if (Trick4Up)
            {
                Trick4 = false;
            }
        }

        if(inputSet == 1)
        {
            // With axes, a push past 0.1 picks the trick, and the axis returning to about zero
            // clears the trick pair on that axis.
            if (dpadY < -0.1f && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick1 = true;
            }
            else if (dpadX < -0.1f && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick2 = true;
            }
            else if (dpadX > 0.1f && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick3 = true;
            }
            else if (dpadY > 0.1f && !Trick1 && !Trick2 && !Trick3 && !Trick4)
            {
                Trick4 = true;
            }

            if (Mathf.Approximately(dpadY, 0f))
            {
                Trick1 = false;
                Trick4 = false;
            }
            if (Mathf.Approximately(dpadX, 0f))
            {
                Trick2 = false;
                Trick3 = false;
            }
        }
    }

    /// <summary>
    /// Diving more than 2 degrees adds (ForwardAngle - 90) * angleAcc per second up to speed 225,
    /// e.g. 10 degrees gives 1000 per second at default angleAcc. Climbing removes a quarter of
    /// that rate, and on a near-vertical climb while already rolling back faster than 10 the board
    /// flips 180 degrees and moves forward.
    /// </summary>
    private void DownhillAcceleration()
    {
        if (ForwardAngle > 92f && SpeedZ <= 225f && !collided)
        {
            SpeedZ += (ForwardAngle - 90f) * angleAcc * Time.deltaTime;
        }

        if (ForwardAngle < 88f && SpeedZ >= -30f && !collided)
        {
            if (ForwardAngle < 30f && SpeedZ <= -10f)
            {
                SpeedZ = Mathf.Abs(SpeedZ);
                transform.Rotate(0f, 180f, 0f);
            }
            else
            {
                SpeedZ -= (90f - ForwardAngle) * angleAcc * 0.25F * Time.deltaTime;
            }
        }

        // Roll past 5 degrees yaws the board while grounded and not boosting. The rate is 2 +
        // excess * 3 / ((5 + speed) / 15), clamped to 60, e.g. 10 degrees of roll at speed 100
        // gives about 6.3 degrees per second and at speed 10 about 32, so slow boards turn harder.
        if(UpwardAngle > 95f && !boostValue && !collided && grounded)
        {
            transform.Rotate(new Vector3(0f, Mathf.Clamp(2f + (UpwardAngle - 95f) * 3f / ((5f + SpeedZ * speedscale) / 15f), 0f, 60f) , 0f) * Time.deltaTime);
        }
        if(UpwardAngle < 85f && !boostValue && !collided && grounded)
        {
            transform.Rotate(new Vector3(0f, Mathf.Clamp(-(2f + (85f - UpwardAngle) * 3f / ((5f + SpeedZ * speedscale) / 15f)), -60f, 0f), 0f) * Time.deltaTime);
        }
    }
    /// <summary>
    /// Keeps the body at least 2 units above terrain directly below, e.g. a hit at 1.5 lifts it
    /// 0.5.
    /// </summary>
    private void ClippingPrevention()
    {
        if (Physics.Raycast(transform.position, -transform.up, out hit, maxDistance, TerrainLayer.value))
        {
            if(hit.distance < 2f)
            {
                transform.Translate(0f, 2f - hit.distance, 0f);
            }
        }
    }
    
    private void WallBehaviour()
    {
    }


    /// <summary>
    /// Runs each airborne frame. Points accrue per second at pointMultiplier, or 1.5 times that
    /// with a trick held; vertical air input adds 1.5 times the rate and horizontal input adds once
    /// more. For example a held trick with both axes gives 150 * 1.5 + 150 = 375 per second at
    /// defaults, and a trick alone gives 150.
    /// </summary>
    private void TrickPointControl()
    {
        TrickSuccess = false;
        TrickFail = false;

        if(pointHolder > 0f)
        {
            TrickIncreasing = true;
        }

        if (Trick1 || Trick2 || Trick3 || Trick4)
        {
            TrickPointMultiplier = 1.5f * pointMultiplier;
        }
        else
        {
            TrickPointMultiplier = pointMultiplier;
        }

        {

            if (verticalAirValue != 0f)
            {
                pointHolder += TrickPointMultiplier * 1.5f * Time.deltaTime * BoardTricks;
            }
            if (horizontalAirValue != 0f)
            {
                pointHolder += TrickPointMultiplier * Time.deltaTime * BoardTricks;
            }
            if (verticalAirValue == 0f && horizontalAirValue == 0f)
            {
                if (Trick1 || Trick2 || Trick3 || Trick4)
                {
                    pointHolder += TrickPointMultiplier * Time.deltaTime * BoardTricks;
                }
            }

        }

        // The snapshot keeps the last jump's total for GetTempHolderPoints after landing zeroes
        // pointHolder.
        TempPointHolder = pointHolder;
        
    }
    /// <summary>
    /// Runs once per landing. If neither a ray along meshX's down axis nor one tilted forward finds
    /// terrain within 50 units, the mesh landed facing away from the ground: the jump's points are
    /// lost and PlayerDeath is called. Otherwise landing counts as a success, with a bigger sound
    /// and a wave above 300 points.
    /// </summary>
    private void FaceplantControl()
    {
        TrickIncreasing = false;
        if (!Physics.Raycast(transform.position, -meshX.transform.up, out meshHitDown, 50f, TerrainLayer.value) && !Physics.Raycast(transform.position, -meshX.transform.up + transform.forward, out meshHitDown, 50f, TerrainLayer.value) && grounded)
        {
            Debug.Log("killed by spinal damage");
            pointHolder = 0;
            TrickFail = true;
            TrickSuccess = false;
            ScoreAnimator.SetBool("scoreFail", TrickFail);
            ScoreAnimator.SetBool("scoreIncreasing", false);
            playerActions.PlayerDeath();
        }
        else
        {
            TrickFail = false;
            TrickSuccess = true;
            if(pointHolder > 300f)
            {
                audioController.TrickSuccess();
                TrickWaveAnim.SetTrigger("activateDistBlast");
            }
            else
            {
                audioController.Landing();
            }
            
        }

        // A tenth of the jump's points is queued as boost while the meter is under 120, e.g. 400
        // points queue 40, and the points are then banked; after a death the held points are
        // already zero.
        if (currentBoostAmount < 120f)
        {
            boostholder += pointHolder / 10f;
        }

        if(currentBoostAmount > maxBoostAmount)
        {
            currentBoostAmount = maxBoostAmount;
        }

        points += pointHolder;
        pointHolder = 0f;

    }

    //Player custimization Calls
    public void SetSpeed(Vector3 setted)
    {
        // Overwrites all three speeds at once, dropping any drift slide or ceiling bounce in
        // progress.
        SpeedX = setted.x;
        SpeedY = setted.y;
        SpeedZ = setted.z;
    }
    public void SetSpeed(float setted)
    {
        // Divides by BoardSpeed so the board moves at the requested value, e.g. 100 with
        // BoardSpeed 1.25 stores 80.
        SpeedZ = setted / BoardSpeed; 
    }
    public void SetSpeedX(float setted)
    {
        SpeedX = setted;
    }
    public void SetSpeedY(float setted)
    {
        SpeedY = setted;
    }
    public void SetBoardVariables(float handling, float speed, float tricks)
    {
        BoardSpeed = speed;
        BoardHandling = handling;
        BoardTricks = tricks;

    }
    /// <summary>
    /// If the board is already at least this fast only 20% is queued, e.g. speed 150 and 100 queue
    /// 20; otherwise the queue is replaced by the full value, dropping anything pending.
    /// </summary>
    public void AddSpeedZ(float setted)
    {
        if (SpeedZ >= setted)
        {
            speedholder += setted * .2f;
        }
        else
        {
            speedholder = setted;
        }

    }
    public void SetRotSpeedY(float setted)
    {
        RotSpeedY = setted;
    }
    /// <summary>
    /// Copies both position and rotation from the given transform, leaving speeds unchanged.
    /// </summary>
    public void SetPos(Transform upPos)
    {
        transform.position = upPos.position;
        transform.rotation = upPos.rotation;
    }

    //getVariables
    public float GetBoost()
    {
        return currentBoostAmount;
    }
    /// <summary>
    /// Includes the negative-track factor and truncates toward zero, e.g. 99.9 becomes 99.
    /// </summary>
    public int GetSpeed()
    {
        return (int)(SpeedZ * NegTrackMult);
    }
    public int GetPoints()
    {
        return (int)points;
    }
    public void SetPoints(int setted)
    {
        points = setted;
    }
    public int GetTempPoints()
    {
        return (int)pointHolder;
    }
    public int GetTempHolderPoints()
    {
        return (int)TempPointHolder;
    }
    public void setBoostBool(bool setted)
    {
        applyBoost = setted;
    }
    /// <summary>
    /// Read-only view of the drift flag; SetDrifting writes it.
    /// </summary>
    public bool Drifting
    {
        get
        {
            return drifting;
        }
    }

    public void SetDrifting(bool setted)
    {
        drifting = setted;
    }

    public bool IsBoostIncreasing()
    {
        return boostIncreasing;
    }

    public bool GetGrounded()
    {
        return grounded;
    }

    public bool GetMagneticTrack()
    {
        return MagneticTrack;
    }

    public bool GetCollided()
    {
        return collided;
    }

    /// <summary>
    /// The setter only flips the flag, which halts Update, FixedUpdate and LateUpdate work, but it
    /// does not stop the Animator or particles as Pause does.
    /// </summary>
    public bool Paused
    {       
        get
            {
                return paused;
            }
        set
            {
                paused = value;
            }
        } 

    /// <summary>
    /// Queued rather than applied, so SpeedControl releases it over several fixed steps.
    /// </summary>
    public void AddBoost(float added)
    {
        boostholder += added;
    }

    public bool IsBoosting()
    {
        return Boosting;
    }

    public bool IsTrickIncreasing()
    {
        return TrickIncreasing;
    }
}
