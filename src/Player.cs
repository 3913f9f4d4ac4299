/*
 * Drives the runner each frame: it reads touch or key input, follows the road with a downward
 * raycast and its own gravity, and moves forward at a speed capped by a curve over distance. It
 * steers sideways against the waypoint path. Power-up timers live in puActivity as expiry times;
 * Update ends each effect once when it lapses, and SetPowerUpMode starts or extends them.
 * Collisions decide between crushing a barrier and StartToDead, which leads on to BeAlive or Dead,
 * the end-of-run bookkeeping. Activate publishes the instance as the static main, and Restart, run
 * from Start, resets all run state and applies character bonuses.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {
    public static Player main;
    public bool PlayerCanJump;
    public GameObject Wind;
    public GameObject AdvertObject;
    public int numberOfDeathsToShowAd = 3;
    public bool CanShowAdvert;
    public GameObject AnalyticsObject;

    /// <summary>
    /// Maps a power-up name to the SmartTime time when it ends; -1 means off and already cleaned
    /// up. Restart seeds the four names, and lookups index directly, so any other name throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, float> puActivity = new Dictionary<string, float>();
	public AnimationCurve velocityCurve;
    
    public AnimationCurve jumpAnimationCurve;
    private float velocity, roll;
    private bool jump;
    public float TimeToNextJump = 1f;
    public float TimeToNextSuperJump = 1f;
    [HideInInspector]
    public bool dead;
    
    float jumpTime = -999;
    private RaycastHit hit = new RaycastHit();
    
    
    public AnimationCurve jumpCurve, accelerationCurve;
    private Vector3 lastPosition;
    private float distance;
    
    private Vector3 position, startPosition;
    private Quaternion startRotation, rotation;
    
    public Animator animator;
    
    private float rollValue, targetXPosition;
    
    public ParticleSystem magicBackpack, magicLegL, magicLegR;
    
    /// <summary>
    /// Time until which barrier hits are survived; SetInvulnerability only ever pushes it later.
    /// </summary>
    float invulnerabilityTime = -1;
    
    private float height;
    public float skateboardHeight;
    private float heightSpeed, heightLast;
    
    private bool boost;
    private Vector2 swipe;
    
    /// <summary>
    /// Lateral position from 0 to 1, with 0.5 the centre; it is clamped every frame.
    /// </summary>
    private float xPosition = 0.5f;
    
    private BoxCollider box;
    private Vector3 fixVector;
    
    [HideInInspector]
    public bool distanceBoostPerk, secondChancePerk, powerupMagnetPerk;
    [HideInInspector]
    public int multiplierBonus;
    [HideInInspector]
    public float secChanceBonus, coinsBonus;
    
    /// <summary>
    /// Multipliers on power-up durations, reset to 1 by Bonuses and raised per character.
    /// </summary>
    [HideInInspector]
    public float
        puadMagnet = 1f,
        puadRocket = 1f,
        puadSJump = 1f,
        puadDMult = 1f;
    
    /// <summary>
    /// Static, so it keeps counting across Restart and drives how often ads show.
    /// </summary>
    public static int PlayerDeaths = 0;

    
    void Awake() {
        startPosition = transform.position;
        startRotation = transform.rotation;
        box = GetComponent<BoxCollider>();
        // The dead zone is static and computed only once, when still empty. It sits near the right
        // edge, measured from the screen's bottom-left: on 1920x1080 it spans x 1671.6–1855.2 and
        // y 594–777.6. A touch inside it reads as Canceled.
        if (inputDeadZone.width == 0) {
            inputDeadZone.xMin = Screen.width - Screen.height * 0.23f;
            inputDeadZone.xMax = Screen.width - Screen.height * 0.06f;
            inputDeadZone.yMax = Screen.height * 0.72f;
            inputDeadZone.yMin = Screen.height * 0.55f;
        }

        
        Activate();
    }
    



    
    void Start () {
        Restart();
    }
    
    public void Activate() {
        main = this;
    }
    
    
    /// <summary>
    /// Stretches the collider's depth to the distance covered this frame and moves its centre back,
    /// so the front face stays at z 0.06. At velocity 12 and 1/60 s, the size is 0.2 and the centre
    /// -0.04, covering -0.14 to 0.06.
    /// </summary>
    void TunnelingFix() {
        fixVector = box.size;
        fixVector.z = velocity * Time.deltaTime;
        box.size = fixVector;
        
        fixVector = box.center;
        fixVector.z = 0.06f - box.size.z * 0.5f;
        box.center = fixVector;
    }


    void Update () {
        
        // Wind Prefab enable/disable
        if (velocity > 5) {
            Wind.SetActive(true);
        } else {
            Wind.SetActive(false);
        }
        
        // Stops everything below, including power-up expiry and forward motion, while the profile
        // flag is "false".
        if (UserProfile.main.GetItem("Player Can Move") == "false") {
            return;
        }
        Application.targetFrameRate = 60;
        
        // The Fast Start perk keeps Rocket alive one second ahead every frame. Past distance 1000
        // it grants three final seconds and clears itself; the lapse then gives the usual
        // post-Rocket invulnerability.
        if (distanceBoostPerk) {
            if (distance > 1000) {
                distanceBoostPerk = false;
                puActivity["Rocket"] = SmartTime.time + 3;
            } else {
                animator.SetBool("Fly", true);
                puActivity["Rocket"] = SmartTime.time + 1;
            }
        }
        
        // The perk sends every power-up name to colliders within one unit; objects without a
        // MagnetMode receiver ignore it.
        if (powerupMagnetPerk) {
            foreach(Collider c in Physics.OverlapSphere(transform.position, 1f)) {
                c.gameObject.SendMessage("MagnetMode", "Rocket", SendMessageOptions.DontRequireReceiver);
                c.gameObject.SendMessage("MagnetMode", "Magnet", SendMessageOptions.DontRequireReceiver);
                c.gameObject.SendMessage("MagnetMode", "SuperJump", SendMessageOptions.DontRequireReceiver);
                c.gameObject.SendMessage("MagnetMode", "DoubleMultiplier", SendMessageOptions.DontRequireReceiver);
            }
        }
        
        // While the static scene is shown, Update skips physics, input and movement.
        if (CameraLogic.main.staticScene.activeSelf) {
            
            return;
        }

        InvulnerabilityFlash.flash = (invulnerabilityTime >= SmartTime.time) || IsPUActive("Rocket");
        
        // Casts 30 units down from 0.3 above the player, on the Road layer only.
        Physics.Raycast(transform.position + Vector3.up * 0.3f, Vector3.down, out hit, 30f, 1 << LayerMask.NameToLayer("Road"));

        position = transform.position;
        
        // Gravity of 6 per second squared, or 8 during SuperJump. Fall speed is capped at 10.
        heightSpeed -= (IsPUActive("SuperJump") ? 8f : 6f) * SmartTime.deltaTime;
        heightSpeed = Mathf.Max(heightSpeed, -10f);
        
        position.y += SmartTime.deltaTime * heightSpeed;
        // On reaching or sinking below the road, the player snaps to it, and any leftover downward
        // speed is cleared.
        if (position.y < hit.point.y) {
            heightSpeed += (position.y - heightLast) * 5f;
            
            position.y = hit.point.y;
            if (heightSpeed < 0) {
                heightSpeed = 0f;
            }
        }

        transform.position = position;
        heightLast = transform.position.y;
        
        // Height above the road, with the raycast's 0.3 start offset removed.
        height = hit.distance - 0.3f;

        // TurnOffPUEffect is true only on the first frame after expiry, so these end-of-effect
        // steps run once.
        if (TurnOffPUEffect("Rocket")) {
            SetInvulnerability(2);
            animator.SetBool("Fly", false);
            if (IsPUActive("SuperJump")) {
                animator.SetBool("Run", true);
            }
        }
        
        if (TurnOffPUEffect("Magnet")) {
            magicBackpack.Stop();
        }
        
        if (IsPUActive("Magnet")) {
            foreach(Collider c in Physics.OverlapSphere(transform.position, 1f)) {
                c.gameObject.SendMessage("MagnetMode", "Coin", SendMessageOptions.DontRequireReceiver);
            }
        }
        
        // SuperJump's end is held back while a jump is in progress.
        if (!jump) {
            if (TurnOffPUEffect("SuperJump")) {
                animator.SetBool("Run", false);
                SetInvulnerability(4);
                magicLegL.Stop();
                magicLegR.Stop();
            }
        }
        
        
        
        
        // A dead player still gets power-up expiry handled above, but no input or movement.
        if (dead) {
            return;
        }
        
        if (UserProfile.main.GetItem("Player Can Boost") == "true") {
            
            // Boost means jumping, or holding without Rocket. The animator's Velocity eases toward
            // 5 when boosting and toward 3 otherwise, at rate 3.
            boost = jump || (!IsPUActive("Rocket") && GetTouch() == TouchPhase.Moved);
            
            if (!IsPUActive("Rocket") && !SmartTime.pause) {
                animator.SetFloat("Velocity", animator.GetFloat("Velocity") + ((boost ? 5f : 3f) - animator.GetFloat("Velocity")) * SmartTime.deltaTime * 3f);
                
                if (!jump && (GetTouch() == TouchPhase.Moved)) {
                    // Holding costs 3 per second, against the +5 applied below, for a net +2.
                    velocity += -3f * SmartTime.deltaTime;
                    CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Acceleration);
                } else {
                    CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Silent);
                }

                // Releasing the touch or Jump key jumps; a Canceled reading from the dead zone
                // only stops the jump.
                if (GetTouch() == TouchPhase.Ended) {
                    Jump();
                }

                if (GetTouch() == TouchPhase.Canceled) {
                    jump = false;
                    CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Silent);
                }

                if (jump) {
                    Jump();
                }
            } else {
                // During Rocket or pause, the camera switches to Fly and any jump is cancelled.
                CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Fly);
                jump = false;
                jumpTime = 0;
            }
        }
        
        velocity += 5f * SmartTime.deltaTime;
        transform.position += transform.forward * velocity * SmartTime.deltaTime;
        
        // Maps tilt from -1..1 onto 1..0. A tilt of 0.1 becomes 0.5 after the ×5 in
        // GetAcceleration, so the target is 0.25.
        targetXPosition = -GetAcceleration() * 0.5f + 0.5f;
        if (!SmartTime.pause) {
            // The Windows editor and web player integrate key input directly: holding Right (1/3)
            // moves xPosition about 2.33 per second toward 0. Other platforms ease toward the
            // target and ignore gaps under 0.05.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer) {
                xPosition += -SmartTime.deltaTime * 7f * GetAcceleration();
            } else {
    
                if (Mathf.Abs(targetXPosition - xPosition) > 0.05f) {
                    xPosition += (targetXPosition - xPosition) * SmartTime.deltaTime * 7f;
                }
                
            }
        }
        
        if (distanceBoostPerk) {
            xPosition = 0.5f;
        }
        
        xPosition = Mathf.Clamp01(xPosition);
        
        // Turns with the path, then slides sideways by the gap between the path's x and xPosition.
        // The step factor is min(0.8, dt·10·v/4): at v 8 and 1/60 s it is 0.33.
        float deltaAngle = WaypointSystem.main.GetDeltaAngle();
        transform.Rotate(0, deltaAngle, 0);
        
        transform.position += transform.rotation * Vector3.right * (WaypointSystem.main.GetXPosition() - xPosition) * Mathf.Min(0.8f, SmartTime.deltaTime * 10f * velocity / 4f);
        
        rollValue += Mathf.Abs(WaypointSystem.main.GetXPosition() - xPosition) * deltaAngle * SmartTime.deltaTime * 5f;
        
        rollValue -= rollValue * SmartTime.deltaTime * 5f;
        if (IsPUActive("Rocket")) {
            rollValue -= rollValue * SmartTime.deltaTime * 5f;
        }
        
        // Yaws the model by the lateral gap, more strongly at low speed. A gap of 0.2 at velocity
        // 6 gives 90 + 0.2·45·1.5, or 103.5 degrees.
        animator.transform.rotation = Quaternion.AngleAxis(90 + (WaypointSystem.main.GetXPosition() - xPosition) * 45f * (1f + 3f / velocity), Vector3.up) * animator.transform.parent.rotation;
        
        rollValue = WaypointSystem.main.GetXPosition() - xPosition;
        // Roll peaks at a gap of ±0.5, where it reaches ±2; a gap of 0.2 gives 1.28. The animator
        // value then eases toward it at rate 9.
        rollValue = (1f - Mathf.Abs(rollValue)) * Mathf.Abs(rollValue) * Mathf.Sign(rollValue) * 8f;
        
        rollValue = animator.GetFloat("Roll") + (rollValue - animator.GetFloat("Roll")) * SmartTime.deltaTime * 9f;
        animator.SetFloat("Roll", rollValue);
        
        // Here deltaAngle holds this frame's travel ×5, which feeds both distance and score.
        deltaAngle = (transform.position - lastPosition).magnitude * 5f;
        distance += deltaAngle;
        Score.main.Add(deltaAngle);
        
        lastPosition = transform.position;
        
        // The Fast Start perk pins speed at 20. Otherwise speed is capped by the curve at
        // distance/10, ×1.3 when boosting, plus 3 with Rocket: a curve value of 8 with both allows
        // 13.4.
        if (distanceBoostPerk) {
            velocity = 20;
        } else {
            velocity = Mathf.Min(velocity, velocityCurve.Evaluate(distance / 10f) * (boost ? 1.3f : 1f) + (IsPUActive("Rocket") ? 3 : 0));
        }
        
        // Runs after the final velocity for this frame is set.
        TunnelingFix();
        
    }
    
    static Rect inputDeadZone = new Rect();

    /// <summary>
    /// Turns input into a touch phase for Update. Holding (Stationary) counts as Moved, a system
    /// Canceled counts as Ended so it still jumps, a dead-zone touch is Canceled, and no touch is
    /// Stationary. On desktop, GetButton is tested first, so a held Jump key reads as Moved.
    /// </summary>
    private TouchPhase GetTouch() {
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
            case RuntimePlatform.BB10Player:
                if (Input.touchCount > 0) {
                    var t = Input.GetTouch(0).phase;
                    
                    
                    if (inputDeadZone.Contains(Input.GetTouch(0).position)) {
                        return TouchPhase.Canceled;
                    }
                    
                    if (t == TouchPhase.Canceled) {
                        t = TouchPhase.Ended;
                    }
                    if (t == TouchPhase.Stationary) {
                        t = TouchPhase.Moved;
                    }
                    
                    return t;
                } else {
                    return TouchPhase.Stationary;
                }
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.FlashPlayer:
                if (Input.GetButton("Jump")) {
                    return TouchPhase.Moved;
                } else if (Input.GetButtonUp("Jump")) {
                    return TouchPhase.Ended;
                } else if (Input.GetButtonDown("Jump")) {
                    return TouchPhase.Began;
                } else {
                    return TouchPhase.Stationary;
                }
            default:
                return TouchPhase.Stationary;
        }
    }
    /// <summary>
    /// Returns 0 none, 1 up, 2 right, 3 down, 4 left. On touch, it keeps the last move delta and
    /// classifies it at release by the larger axis: (3, -10) gives 3. Equal axes give 0.
    /// </summary>
    private int GetSwipe() {
        switch (Application.platform) {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.FlashPlayer:
                if (Input.GetButtonDown("Left")) {
                    return 4;
                }
                
                if (Input.GetButtonDown("Right")) {
                    return 2;
                }
                
                if (Input.GetButtonDown("Up") || Input.GetButtonDown("Jump")) {
                    return 1;
                }
                
                if (Input.GetButtonDown("Down")) {
                    return 3;
                }
                
                return 0;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
            case RuntimePlatform.BB10Player:
                if (Input.touchCount > 0) {
                    switch(Input.GetTouch(0).phase) {
                        case TouchPhase.Stationary:
                            return 0;
                        case TouchPhase.Began:
                        case TouchPhase.Moved:
                            swipe = Input.GetTouch(0).deltaPosition;
                            return 0;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            if (swipe.y > 0f && Mathf.Abs(swipe.y) > Mathf.Abs(swipe.x)) {
                                return 1;
                            }
                            
                            if (swipe.x > 0f && Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y)) {
                                return 2;
                            }
                            
                            if (swipe.y <= 0f && Mathf.Abs(swipe.y) > Mathf.Abs(swipe.x)) {
                                return 3;
                            }
                            
                            if (swipe.x <= 0f && Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y)) {
                                return 4;
                            }
                            return 0;
                        default:
                            return 0;
                    }
                } else {
                    return 0;
                }
            default:
                return 0;
        }
    }
    /// <summary>
    /// Mobile tilt is amplified ×5 and clamped to ±1; keys give ±1/3.
    /// </summary>
    private float GetAcceleration() {
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
            case RuntimePlatform.BB10Player:
                
                return Mathf.Clamp(Input.acceleration.x * 5f, -1, 1);
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.FlashPlayer:
                if (Input.GetButton("Left")) {
                    return -1f / 3f;
                }
                
                if (Input.GetButton("Right")) {
                    return 1f / 3f;
                }
                
                return 0f;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// The cooldown starts before the height check, so an attempt while more than 0.03 below
    /// skateboardHeight without SuperJump still costs the wait. A jump adds 2 to upward speed, or
    /// 3.5 with SuperJump.
    /// </summary>
    void Jump() {
        if (PlayerCanJump) {
            PlayerCanJump = false;
            StartCoroutine("PlayerCanJumpAgain");
            if (!IsPUActive("SuperJump")) {
                if (skateboardHeight - transform.position.y > 0.03f) {
                    return;
                }
            }
            CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Jump);
            animator.CrossFade(IsPUActive("SuperJump") ? "Run" : "Ride", 0.1f);
            animator.SetTrigger("Jump");
            UserProfile.main.AddTo("Jump Times", 1);
            UserProfile.main.AddTo("Jump Times In One Run", 1);
            heightSpeed += (IsPUActive("SuperJump") ? 3.5f : 2f);
            jumpTime = SmartTime.time;
        }
    
    }


    
    /// <summary>
    /// Power-up timers are reseeded before Bonuses and the score is reset before it, because
    /// Bonuses may add a score multiplier.
    /// </summary>
    public void Restart() {
        transform.position = startPosition;
        transform.rotation = startRotation;
        velocity = 0;
        height = 0;
        roll = 0;
        jump = false;
        jumpTime = 0;
        distance = 0f;
        lastPosition = startPosition;
        dead = false;
        rollValue = 0f;
        
        invulnerabilityTime = -1;
        
        puActivity.Clear();
        puActivity.Add("Magnet", -1);
        puActivity.Add("Rocket", -1);
        puActivity.Add("SuperJump", -1);
        puActivity.Add("DoubleMultiplier", -1);
        
        xPosition = 0.5f;
        
        magicLegL.Stop();
        magicLegR.Stop();
        magicBackpack.Stop();
        
        animator.SetBool("Run", false);
        animator.SetBool("Fly", false);
        
        distanceBoostPerk = false;
        secondChancePerk = false;
        powerupMagnetPerk = false;
        
        Score.main.Restart();
        
        Bonuses();
        AudioLogic.enviroment = "Forest";
    }
    
    /// <summary>
    /// The character is chosen by this GameObject's name. Every bonus, and the shared perk
    /// discount, goes back to its neutral value first, so bonuses don't pile up across restarts.
    /// </summary>
    private void Bonuses() {
        PerkItem.discount = 0f;
        puadMagnet = 1f;
        puadRocket = 1f;
        puadSJump = 1f;
        puadDMult = 1f;
        multiplierBonus = 0;
        secChanceBonus = 0f;
        coinsBonus = 0f;
        Prints.Bonuses();
        switch(name) {
            case "Lydia":
                multiplierBonus += 2;
                break;
            case "Jake":
                puadMagnet += .2f;
                break;
            case "Pinky":
                puadRocket += .2f;
                break;
            case "Max":
                secChanceBonus += .1f;
                break;
            case "Julia":
                coinsBonus += .2f;
                break;
        }

        // The perk price shown is refreshed after the discount reset.
        UISystem.main.UpdatePerkCostPM(PerkItem.GetCost());
        
        if (multiplierBonus > 0) {
            // A duration of 1e10 keeps the multiplier for the whole run.
            Score.main.AddBonus(multiplierBonus, 1e10f);
        }
    }
    
    /// <summary>
    /// Extends and never shortens: calling with 2 while 3 seconds remain changes nothing.
    /// </summary>
    private void SetInvulnerability(float duration) {
        invulnerabilityTime = Mathf.Max(invulnerabilityTime, SmartTime.time + duration);
    }


    public float GetVelocity () {
        return velocity;
    }



    void OnCollisionEnter(Collision c) {
        if (c.gameObject.name == "SoundTrigger") {
            // Volume grows with speed: velocity 12 gives 0.1, and speeds below 6 give a negative
            // value.
            MasterAudio.main.audio.PlayOneShot(MasterAudio.main.miss, 0.1f * (velocity / 6f - 1f));
            return;
        }
        
        if (c.gameObject.name == "BarrierTrigger") {
            Score.main.Add(10f);
            UserProfile.main.AddTo("Dodged Barriers", 1);
            return;
        }
        
        if (c.gameObject.tag == "Barrier" && !dead) {
            
            float chance = UnityEngine.Random.value;
            // The hit is survived with invulnerability, Rocket, Second Chance, a random roll at or
            // under secChanceBonus (Max's 0.1 gives about 10%), or tutorial Stage 3.
            if (invulnerabilityTime >= SmartTime.time || IsPUActive("Rocket") || secondChancePerk || chance <= secChanceBonus || UserProfile.main.GetItem("Tutorial") == "Stage 3") {
                UserProfile.main.AddTo("Barriers Crushed", 1);
                UserProfile.main.AddTo("Barriers Crushed In One Run", 1);
                
                // Only a save by perk, luck or tutorial uses up Second Chance and grants 3 seconds
                // of invulnerability.
                if (invulnerabilityTime < SmartTime.time) {
                    if (!IsPUActive("Rocket")) {

                        Debug.Log("Chance = " + chance);
                        if (secondChancePerk) {
                            HUDNotifier.main.Show("Second Chance!");
                        } else {
                        HUDNotifier.main.Show("Lucky!");
                        }
                        secondChancePerk = false;
                        SetInvulnerability(3f);
                    }
                }
                
                if (c.transform.parent.animation) {
                    c.transform.parent.animation.Play();
                }
                
                CameraLogic.main.Tremor();
                Score.main.Add(30f);
                MasterAudio.main.audio.PlayOneShot(MasterAudio.main.barrierCrush, 0.9f);
                
            } else {
                StartToDead();
            }
        }
    }
    
    /// <summary>
    /// Marks the player dead and opens the TimerOfLife page; Dead does the run's bookkeeping, and
    /// BeAlive revives instead.
    /// </summary>
    void StartToDead() {
        animator.SetTrigger("Dead");
        MasterAudio.main.audio.PlayOneShot(MasterAudio.main.gameOver);
        dead = true;
        CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Dead);
        NavigationButton.PageFunction("TimerOfLife");
    }
    
    /// <summary>
    /// A revival grants 3 seconds of invulnerability and returns to the HUD page.
    /// </summary>
    public void BeAlive() {
        
        animator.CrossFade(IsPUActive("SuperJump") ? "Run" : "RunEnd", 0.3f);

        dead = false;
        CameraLogic.main.SetNewTarget(CameraLogic.CameraTarget.Silent);
        SetInvulnerability(3f);
        NavigationButton.PageFunction("HUD");
    }
    
    /// <summary>
    /// Saves distance totals and best distance. Only the bonus share of the run's coins is added
    /// here: 50 earned with Julia's 0.2 adds 10, and coinsBonus 0 adds nothing. Per-run counters
    /// are then zeroed.
    /// </summary>
    public void Dead() {
        UserProfile.main.AddTo("TotalDistance", Mathf.FloorToInt(distance));

        if (UserProfile.main.Get("BestDistance") < distance) {
            UserProfile.main.Set("BestDistance", Mathf.FloorToInt(distance));
        }

        int earnedCoins = Mathf.FloorToInt(UserProfile.main.Get("EarnedCoins") * coinsBonus);
        UISystem.main.UpdateCoinsEarnedGO(UserProfile.main.Get("EarnedCoins"), earnedCoins);
        // Compares before BestScore is updated further down, so the flag shows this run beat the
        // old best.
        if (UserProfile.main.Get("BestScore") < Score.main.Get()) {
            UserProfile.main.Set("High Score Beaten", 1);
        }


        Missions.main.UpdateInfo();
        
        UserProfile.main.Set("Power Ups Picked up In One Run Count", 0);
        UserProfile.main.Set("Magnet Picked up In One Run Count", 0);
        UserProfile.main.Set("Super Jump Picked up In One Run Count", 0);
        UserProfile.main.Set("Rocket Picked up In One Run Count", 0);
        UserProfile.main.Set("Double Multiplier Picked up In One Run Count", 0);
        UserProfile.main.Set("EarnedCoins", 0);
        UserProfile.main.Set("Jump Times In One Run", 0);
        UserProfile.main.Set("Barriers Crushed In One Run", 0);
        
        
        if (UserProfile.main.GetItem("Tutorial") == "Stage 4") {
            Tutorial.main.OnClick("DontBeSad");
        }
        UserProfile.main.AddTo("Coins", earnedCoins);
        UISystem.main.UpdateCoinsCount();
        
        UISystem.main.ShowMedalGO(false);
        if (UserProfile.main.Get("BestScore") < Score.main.Get()) {
            UISystem.main.ShowMedalGO(true);
            UserProfile.main.Set("BestScore", Mathf.FloorToInt(Score.main.Get()));            
        }
        UISystem.main.UpdateScoreGO(Mathf.FloorToInt(Score.main.Get()));
        
        PlayerDeaths++;
        
        velocity = 0;
        jumpTime = 0;
        height = 0;
        // With numberOfDeathsToShowAd 3, deaths 3, 6, 9… qualify. Clearing CanShowAdvert means no
        // further ad shows until the flag is set again.
        if (PlayerDeaths % numberOfDeathsToShowAd == 0 && CanShowAdvert) {
            CanShowAdvert = false;
            AdvertObject.SendMessage("DisplayAdvert");
        }
    }
    
    public float GetDistance () {
        return distance;
    }
    
    /// <summary>
    /// Active while the stored end time is at or after now.
    /// </summary>
    public bool IsPUActive(string pu) {
        return puActivity[pu] >= SmartTime.time;
    }
    
    /// <summary>
    /// Returns true once, on the first call after expiry, and then stores -1, so later calls and
    /// never-started effects return false.
    /// </summary>
    public bool TurnOffPUEffect(string pu) {
        if (puActivity[pu] == -1f || IsPUActive(pu)) {
            return false;
        }
        puActivity[pu] = -1f;
        return true;
    }

        
    
    /// <summary>
    /// Start effects play only if the power-up isn't running. Each pickup then sets the end time to
    /// now plus (base + upgrade level·1.5)·multiplier, which replaces any remaining time. For
    /// example, base 5, level 2 and Jake's 1.2 make 9.6 seconds.
    /// </summary>
    public void SetPowerUpMode(string m, float duration) {
        
        if (!IsPUActive(m)) {
            switch(m) {
                case "Rocket":
                    animator.SetBool("Fly", true);
                    HUDNotifier.main.Show("Rocket Speed!");
                    break;
                case "DoubleMultiplier":
                    HUDNotifier.main.Show("Double Multiplier!");
                    break;
            
                case "Magnet":
                    magicBackpack.Play();
                    HUDNotifier.main.Show("Coin Magnet!");
                    break;
                case "SuperJump":
                    if (m != "SuperJump") {
                        animator.SetBool("Run", true);
                        SetInvulnerability(2);
                    } else {
                        // SuperJump starts the run animation and 2 seconds of invulnerability only
                        // when Rocket isn't active.
                        if (!IsPUActive("Rocket")) {
                            animator.SetBool("Run", true);
                            SetInvulnerability(2);
                        }
                    }
                    magicLegL.Play();
                    magicLegR.Play();
                    HUDNotifier.main.Show("Super Jump Mode!");
                    break;
            }
        }
        
        switch(m) {
            case "Rocket":
                duration += UserProfile.main.Get("Rocket") * 1.5f;
                duration *= puadRocket;
                break;
            case "DoubleMultiplier":
                duration += UserProfile.main.Get("Double Multiplier") * 1.5f;
                duration *= puadDMult;
                break;
            case "Magnet":
                duration += UserProfile.main.Get("Magnet") * 1.5f;
                duration *= puadMagnet;
                break;
            case "SuperJump":
                duration += UserProfile.main.Get("Super Jump") * 1.5f;
                duration *= puadSJump;
                break;
        }
        
        PowerUpProgress.ShowTimer(m, duration);
        
        puActivity[m] = SmartTime.time + duration;
    }
    
    /// <summary>
    /// Picks the cooldown by whether SuperJump is active when the jump starts, then re-enables
    /// jumping.
    /// </summary>
    IEnumerator PlayerCanJumpAgain() {
        if (!IsPUActive("SuperJump")) {
            yield return new WaitForSeconds(TimeToNextJump);
            PlayerCanJump = true;
            jump = false;
        } else {
            yield return new WaitForSeconds(TimeToNextSuperJump);
            PlayerCanJump = true;
            jump = false;
        }
    }
}
