/*
 * Drives an AI car by turning a NavMeshAgent's plan into throttle, steering and handbrake inputs
 * for a CarControl component. The agent only plans, and physics moves the car. Each Update, the
 * FleePlayer behaviour picks random waypoints and raises smoke and fire effects from health. It
 * casts ten rays to find obstacles and the player ahead or behind, decides whether to reverse, and
 * works out steering from the agent's path or the nearest navmesh edge. The resulting values are
 * clamped by the Set methods and copied into CarControl by UpdateCarController. Timers kept across
 * frames debounce blocking and reversing. ScareMeter, fed from outside through IncScareMeter,
 * makes the car pull over and stop once it reaches 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIHandler : MonoBehaviour
{
    /// <summary>
    /// Used only for its path, desiredVelocity, speed and edge queries, because Update turns off
    /// its control of position and rotation.
    /// </summary>
    public NavMeshAgent NavAgent;
    public enum AITypes
    {
        ChasePlayer,
        FleePlayer,
        SequencePath,
        RandomPath,
    }
    /// <summary>
    /// Only FleePlayer steers the car. ChasePlayer only records the player's position, and the two
    /// path types do nothing.
    /// </summary>
    public AITypes AIBehaviour;
    public float AccelerationMultiplier = 1;

    int _GroupID;
    public int GroupID
    {
        get { return _GroupID; }
        set { _GroupID = value; }
    }
    int _LastWaypointIID;
    public int LastWaypointIID
    {
        get { return _LastWaypointIID; }
        set { _LastWaypointIID = value; }
    }
    int _AIID;
    public int AIID
    {
        get { return _AIID; }
        set { _AIID = value; }
    }

    public CarControl CarControlScript;
    public CarDamage CarDamageScript;

    //Control values
    float AccelerationVal;
    /// <summary>
    /// These fields, together with AccelerationVal, hold already-clamped inputs that
    /// UpdateCarController writes into the car controller every frame.
    /// </summary>
    float HandbrakeVal;
    float CurSteerVal;
    int GearVal;
    bool IsReversing;

    //Extra values
    float LastReverseTime;
    /// <summary>
    /// ExtraReverseTime counts how long the current reverse has lasted. LastReverseTime counts time
    /// since the last reverse and is reset to 0 while reversing.
    /// </summary>
    float ExtraReverseTime;
    /// <summary>
    /// A front hit must add up to 0.5 s here before it counts as a front obstacle.
    /// </summary>
    float CheckFrontBlockTime;
    /// <summary>
    /// Once above zero, this keeps the blocked-state logic running each frame until a finished
    /// reverse resets it.
    /// </summary>
    float WaitForBlockToClearTime;
    /// <summary>
    /// Vector3.zero means that no waypoint has been chosen yet.
    /// </summary>
    Vector3 StoredDestination = Vector3.zero;
    int TotalPointsVisited;

    bool _HasCompletedPathing;
    public bool HasCompletedPathing
    {
        get { return _HasCompletedPathing; }
        set { _HasCompletedPathing = value; }
    }
    bool _IsVehicleDestroyed;
    public bool IsVehicleDestroyed
    {
        get { return _IsVehicleDestroyed; }
        set { _IsVehicleDestroyed = value; }
    }

    /// <summary>
    /// Adds up while the car is boxed in front and rear with the player involved; at 2 s the car
    /// counts as destroyed.
    /// </summary>
    float CarStoppedTimer;

    /// <summary>
    /// Set once the player comes within 300 units. After that, being 500 or more units away marks
    /// pathing as complete.
    /// </summary>
    bool ChaseStarted;

    //Damage
    public CarDamage SelfDamage;
    public GameObject FireParticles;
    public GameObject SmokeParticles;
    /// <summary>
    /// At most one of these two effects shows at a time, because fire turns smoke off.
    /// </summary>
    bool FireActive;
    bool SmokeActive;

    //Crash Recovery
    Vector3 InitialPosition;
    /// <summary>
    /// Spawn pose recorded in OnEnable, which RecoverVehicle restores.
    /// </summary>
    Quaternion InitialRotation;

    //Scare Meter
    float ScareMeter;
    /// <summary>
    /// Starts at 60 so the first scare hint can show at once, and it must reach 60 s again before
    /// the next one. ScareMeter is raised from outside.
    /// </summary>
    float LastScare = 60.0f;

    /// <summary>
    /// Makes the pull-over stop happen only once per activation.
    /// </summary>
    bool HasBeenScared;

    List<string> StopReasons = new List<string>();

    void Awake()
    {
        // One of these messages is picked at random when the car pulls over.
        StopReasons.Add("Issued a 50CR fine for speeding!");
        StopReasons.Add("Suspect was given a 50CR fine for dangerous driving!");
        StopReasons.Add("Suspect vehicle was no fit to drive, 50CR fine given!");
        StopReasons.Add("Suspect was given a 50CR fine for speeding!");
    }

    /// <summary>
    /// Clears all per-run state so that a vehicle that is turned off and on again starts fresh, and
    /// records its spawn pose.
    /// </summary>
    void OnEnable()
    {
        TotalPointsVisited = 0;
        WaitForBlockToClearTime = 0;
        IsReversing = false;
        LastReverseTime = 0;
        ExtraReverseTime = 0;
        StoredDestination = Vector3.zero;
        CarStoppedTimer = 0;
        ChaseStarted = false;
        HasBeenScared = false;
        ScareMeter = 0;
        LastScare = 60;
        IsVehicleDestroyed = false;
        HasCompletedPathing = false;

        // Removes any momentum left from before the vehicle was disabled.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        InitialPosition = transform.position;
        InitialRotation = transform.rotation;

        // The manager's instance may not be assigned yet, so it is null-checked before use.
        if (VehicleSetupManager.Instance != null)
        {
            if (VehicleSetupManager.Instance.IsDrivingVehicle)
                ToggleAIBrain(true);
        }
    }

    void OnDisable()
    {
        // Runs whenever the vehicle is deactivated, including by Update when the player leaves the
        // vehicle.
        SelfDamage.DoRepair();
    }

    void RecoverVehicle(bool ResetPosition = false)
    {
        // Tells the player that the criminal has been moved, and logs the rounded X and Z position
        // as an analytics event.
        HelpScreenManager.Instance.SetAfterAdvert(true, "They're out of bounds!", "The criminal went out of bounds! Don't worry we've sorted him out, your GPS is tracking his new position now!", false);
        GoogleAnalytics.Instance.LogEvent("AI Out of bounds", "X: " +
            Mathf.RoundToInt(transform.position.x).ToString() +
            ", Z: X: " + Mathf.RoundToInt(transform.position.z).ToString(), string.Empty, 0);

        // Position is restored only when asked for, but rotation is always restored.
        if (ResetPosition)
        {
            transform.position = InitialPosition;
        }

        transform.rotation = InitialRotation;
    }

    void Update()
    {    
        // Set every frame so that the agent only plans while the rigidbody moves the transform.
        NavAgent.updatePosition = false;       
        NavAgent.updateRotation = false;

        // The hint cooldown only advances while no more than 3 hints have been shown.
        if(PropertyManager.Instance.TotalScareHints <= 3)
            LastScare += Time.deltaTime;

        if (!VehicleSetupManager.Instance.IsDrivingVehicle)
        {
            // Deactivating triggers OnDisable and stops further updates until the vehicle is
            // enabled again.
            gameObject.SetActive(false);
            return;
        }

        switch (AIBehaviour)
        {
            case AITypes.ChasePlayer:
                StoredDestination = VehicleSetupManager.Instance.GetVehiclePosition();
                break;

            case AITypes.FleePlayer:
                {
                    float AcceleratorBias = AccelerationMultiplier;

                    Vector3 PlayerPosition = VehicleSetupManager.Instance.GetVehiclePosition();
                    Vector3 AIForward = transform.forward;
                    Vector3 AIRight = transform.right;
                    Vector3 AIUp = transform.up;
                    Vector3 AIPosition = transform.position;

                    #region Check Destination
                    // Within 25 units of the current waypoint, or with none yet, a new one is
                    // chosen. The early return skips UpdateCarController, so last frame's inputs
                    // stay in place for this frame.
                    if (Vector3.Distance(StoredDestination, AIPosition) <= 25 || StoredDestination == Vector3.zero)
                    {
                        TotalPointsVisited++;

                        StoredDestination = TrafficManager.Instance.GetRandomWaypoint(GroupID, LastWaypointIID, AIID);

                        NavAgent.SetDestination(StoredDestination);
                        return;
                    }
                    #endregion

                    #region Check Distance Limits
                    if (ChaseStarted)
                    {
                        if (Vector3.Distance(AIPosition, PlayerPosition) >= 500)
                        {
                            HasCompletedPathing = true;
                        }
                    }
                    else
                    {
                        if (Vector3.Distance(AIPosition, PlayerPosition) <= 300)
                        {
                            ChaseStarted = true;
                        }
                    }

                    // The car eases off when far away and speeds up when close. With a multiplier
                    // of 1, 200 units gives 0.33 and 20 units gives 2.
                    if (Vector3.Distance(AIPosition, PlayerPosition) >= 150)
                    {
                        AcceleratorBias /= 3;
                    }
                    else if (Vector3.Distance(AIPosition, PlayerPosition) <= 25)
                    {
                        AcceleratorBias *= 2;
                    }
                    #endregion

                    #region Damage
                    // Remaining health as a fraction. Exactly 0.3 enters this branch but starts no
                    // new effect.
                    float HealthVal = SelfDamage.GetCurHealth() / SelfDamage.GetMaxHealth();

                    if (HealthVal <= 0.3f)
                    {
                        if (HealthVal < 0.3f && !SmokeActive && !FireActive)
                        {
                            SmokeActive = true;
                            SmokeParticles.SetActive(true);
                        }

                        // Fire replaces smoke below 0.05, and at 0 or below the agent is stopped
                        // for good.
                        if(HealthVal < 0.05f && !FireActive)
                        {
                            FireActive = true;
                            FireParticles.SetActive(true);

                            SmokeActive = false;
                            SmokeParticles.SetActive(false);
                        }

                        if(HealthVal <= 0)
                        {
                            IsVehicleDestroyed = true;
                            ToggleAIBrain(false);
                        }
                    }
                    else
                    {
                        // Health back above 0.3, for example after a repair, clears both effects.
                        if (FireActive)
                        {
                            FireActive = false;
                            FireParticles.SetActive(false);
                        }

                        if (SmokeActive)
                        {
                            SmokeActive = false;
                            SmokeParticles.SetActive(false);
                        }
                    }
                    #endregion

                    #region Raycasters

                    NavMeshHit NavAgentPosition;
                    RaycastHit HitInfo;         

                    // Indices 0–4 and 5–9 share the same five origins, 0.5 up and offset 0, ±0.3
                    // or ±0.65 to the side.
                    Vector3[] RayCastPositions = new Vector3[10]
                    {
                        AIPosition + (AIUp * 0.5f),
                        AIPosition + (AIUp * 0.5f) + (-AIRight * 0.3f),
                        AIPosition + (AIUp * 0.5f) + (AIRight * 0.3f),                        
                        AIPosition + (AIUp * 0.5f) + (-AIRight * 0.65f),
                        AIPosition + (AIUp * 0.5f) + (AIRight * 0.65f),
                        AIPosition + (AIUp * 0.5f),
                        AIPosition + (AIUp * 0.5f) + (-AIRight * 0.3f),
                        AIPosition + (AIUp * 0.5f) + (AIRight * 0.3f),
                        AIPosition + (AIUp * 0.5f) + (-AIRight * 0.65f),
                        AIPosition + (AIUp * 0.5f) + (AIRight * 0.65f),                        
                    };

                    // Rays are cast from origin minus target, so the rear-placed targets of 0–4
                    // make them point forward and 5–9 point backward.
                    Vector3[] RayCastTargets = new Vector3[10]
                    {
                        RayCastPositions[0] + (-AIForward * 10),
                        RayCastPositions[1] + (-AIForward * 10),
                        RayCastPositions[2] + (-AIForward * 10),
                        RayCastPositions[3] + (-AIForward * 10),
                        RayCastPositions[4] + (-AIForward * 10),
                        RayCastPositions[5] + (AIForward * 10),
                        RayCastPositions[6] + (AIForward * 10),
                        RayCastPositions[7] + (AIForward * 10),
                        RayCastPositions[8] + (AIForward * 10),
                        RayCastPositions[9] + (AIForward * 10),
                    };

                    RaycastHit[] RayCastInfo = new RaycastHit[10]
                    {
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                        new RaycastHit(),
                    };

                    bool FrontObstacle = false;
                    bool RearObstacle = false;
                    bool FrontPlayer = false;
                    bool RearPlayer = false;
                    bool IsOnRoad = false;

                    Vector3 LocalAgent = Vector3.zero;
                    float NavigationBias = 0;
                    float CheckAccelVal = 0;
                    float RayBlockCheck = 0;

                    for(int i = 0; i < RayCastInfo.Length; i++)
                    {
                        // Each ray reaches at most 10 units.
                        if(Physics.Raycast(RayCastPositions[i], (RayCastPositions[i]-RayCastTargets[i]).normalized, out RayCastInfo[i], 10))
                        {
                            if (RayCastInfo[i].collider.CompareTag("CityObstacles"))
                            {
                                if (i <= 4)
                                {
                                    // Within 1 s of a reverse, front hits must be within 5 units.
                                    // Otherwise any hit up to 10 units counts.
                                    if (LastReverseTime <= 1.0f)
                                    {
                                        if (RayCastInfo[i].distance <= 5)
                                        {
                                            RayBlockCheck = 1;

                                            if (CheckFrontBlockTime >= 0.5f)
                                            {
                                                FrontObstacle = true;
                                            }
                                            else
                                            {
                                                // Time is added once for each front ray that hits in
                                                // a frame. Three rays hitting at 60 fps add 0.05 per
                                                // frame and set the flag after about 10 frames.
                                                CheckFrontBlockTime += Time.deltaTime;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        RayBlockCheck = 1;

                                        if (CheckFrontBlockTime >= 0.5f)
                                        {
                                            FrontObstacle = true;
                                        }
                                        else
                                        {
                                            CheckFrontBlockTime += Time.deltaTime;
                                        }
                                    }
                                }
                                else if(i >= 5)
                                {
                                    // Rear obstacles only count within 5 units.
                                    if (RayCastInfo[i].distance <= 5)
                                    {
                                        RayBlockCheck = 1;
                                        RearObstacle = true;
                                    }
                                }
                            }
                            else if (RayCastInfo[i].collider.CompareTag("Player"))
                            {
                                if (RayCastInfo[i].distance <= 5)
                                {
                                    // Indices 0–2 set FrontPlayer and indices 3 and above set
                                    // RearPlayer.
                                    if(i <= 2)
                                    {
                                        FrontPlayer = true;
                                    }

                                    if (i >= 3)
                                    {
                                        RearPlayer = true;
                                    }

                                    // A RayBlockCheck of 1 becomes the handbrake value at the end
                                    // of the frame, unless a later branch clears it.
                                    RayBlockCheck = 1;
                                }
                            }
                        }
                    }
                    #endregion

                    #region Raycast Results

                    // Runs on any hit this frame, or while an earlier block is still being waited
                    // out.
                    if (RayBlockCheck >= 1 || WaitForBlockToClearTime > 0)
                    {
                        WaitForBlockToClearTime += Time.deltaTime;

                        if (FrontObstacle || FrontPlayer)
                        {                            
                            // Blocked at both ends, the car cannot escape by reversing. If the
                            // player is one of the blockers, the stop timer runs.
                            if (RearObstacle || RearPlayer)
                            {
                                if(FrontPlayer || RearPlayer)
                                {
                                    CarStoppedTimer += Time.deltaTime;
                                }

                                IsReversing = false;
                            }
                            else
                            {
                                // Only the front is blocked, so the car backs out with the
                                // handbrake released.
                                IsReversing = true;
                                RayBlockCheck = 0;
                                CarStoppedTimer = 0;
                            }
                        }
                        else
                        {
                            // Only the rear is blocked, so the car drives forward and the front
                            // debounce starts over.
                            if (RearObstacle || RearPlayer)
                            {
                                IsReversing = false;
                                RayBlockCheck = 0;
                                CarStoppedTimer = 0;
                                CheckFrontBlockTime = 0;
                            }
                            else if (ExtraReverseTime >= 2)
                            {
                                // Nothing is in the way and the reverse has lasted 2 s, so the car
                                // drives forward and the wait ends.
                                IsReversing = false;
                                CheckFrontBlockTime = 0;
                                WaitForBlockToClearTime = 0;
                                CarStoppedTimer = 0;
                            }
                        }
                    }

                    // Pinned against the player for 2 s, the car is treated as destroyed and its
                    // agent is stopped.
                    if (CarStoppedTimer >= 2)
                    {
                        IsVehicleDestroyed = true;
                        ToggleAIBrain(false);
                    }
                    #endregion

                    #region Navigation

                    // If the downward ray hits nothing, IsOnRoad stays false and the car steers as
                    // if it were off the road.
                    if (Physics.Raycast(NavAgent.transform.position, Vector3.down, out HitInfo))
                    {
                        if (HitInfo.collider.gameObject.CompareTag("Road"))
                        {
                            IsOnRoad = true;
                        }
                        else
                        {
                            IsOnRoad = false;
                        }
                    }               

                    if (!IsOnRoad)
                    {
                        if (NavAgent.FindClosestEdge(out NavAgentPosition))
                        {
                            // Off the road, the car steers toward the nearest navmesh edge, with
                            // the yaw difference scaled by 2/360. A target 45° to the right gives
                            // 0.25.
                            NavigationBias = ((EulerAnglesBetween(transform.rotation, Quaternion.LookRotation(NavAgentPosition.position - AIPosition))).y * 2) / 360;
                        }
                    }
                    else if (ScareMeter >= 5 && NavAgent.FindClosestEdge(out NavAgentPosition))
                    {
                        // A scared car on the road drifts to the edge with a quarter of that bias,
                        // so it pulls over.
                        NavigationBias = (((EulerAnglesBetween(transform.rotation, Quaternion.LookRotation(NavAgentPosition.position - AIPosition))).y * 2) / 360) / 4;
                    }
                    else
                    {
                        // Otherwise the agent's desired velocity, in local space, gives the
                        // heading. A path 45° to the right gives 45/360 = 0.125.
                        LocalAgent = Quaternion.Inverse(transform.rotation) * NavAgent.desiredVelocity;
                        NavigationBias = Mathf.Atan2(LocalAgent.x, LocalAgent.z) * 180 / Mathf.PI / 360;
                    }

                    if (!IsVehicleDestroyed)
                    {
                        if (!IsReversing)
                        {
                            LastReverseTime += Time.deltaTime;
                            ExtraReverseTime = 0;

                            // The desired speed fraction is scaled by 1.1 - |bias|. Full desired
                            // speed with a bias of 0.25 gives 0.85.
                            CheckAccelVal = (NavAgent.desiredVelocity.magnitude / NavAgent.speed) * (1.1f - (Mathf.Abs(NavigationBias + NavigationBias) / 2));
                        }
                        else
                        {
                            LastReverseTime = 0;
                            ExtraReverseTime += Time.deltaTime;

                            CheckAccelVal = -1f * NavAgent.speed;
                        }
                    }
                    else
                    {
                        // A destroyed car gets no throttle or steering, and the handbrake is fully
                        // on.
                        CheckAccelVal = 0;
                        NavigationBias = 0;
                        IsReversing = false;
                        RayBlockCheck = 1;
                    }

                    // Speed over the ground along the car's forward and right axes; it is never
                    // negative.
                    float PlanarSpeed = new Vector2(Vector3.Dot(rigidbody.velocity, AIForward), Vector3.Dot(rigidbody.velocity, AIRight)).magnitude;

                    // The first time the meter reaches 5, throttle is cut and the handbrake is
                    // half on. When the car has rounded down to a standstill, the agent stops, a
                    // random reason is shown, and this branch never runs again for this
                    // activation.
                    if (ScareMeter >= 5 && !HasBeenScared)
                    {                        
                        RayBlockCheck = 0.5f;
                        CheckAccelVal = 0;

                        if (Mathf.RoundToInt(PlanarSpeed) == 0)
                        {                            
                            ToggleAIBrain(false);

                            int RandomVal = Random.Range(0, StopReasons.Count);

                            HelpScreenManager.Instance.SetAfterAdvert(true, "Vehicle Stopped", StopReasons[RandomVal], false);

                            HasBeenScared = true;
                        }
                    }

                    // The forward value is divided by the agent's speed here. With a speed of 10
                    // and the 0.85 above, the result is 0.085 times AcceleratorBias.
                    SetCarAcceleration(Mathf.Clamp(CheckAccelVal / NavAgent.speed * AcceleratorBias, -1, 1));

                    // The sign makes the steering expression below mirror the bias while
                    // reversing.
                    if (IsReversing)
                        PlanarSpeed = -PlanarSpeed;

                    // Both branches for negative speed give -NavigationBias, so 0.2 becomes -0.2
                    // and -0.2 becomes 0.2.
                    SetCarSteering(PlanarSpeed >= 0 ? NavigationBias : NavigationBias >= 0 ? -NavigationBias : Mathf.Abs(NavigationBias));

                    // At full steering demand, with throttle of at least 0.1 of agent speed, the
                    // handbrake is forced on.
                    if (NavigationBias >= 1 || NavigationBias <= -1)
                    {
                        if (RayBlockCheck == 0 && CheckAccelVal / NavAgent.speed >= 0.1f)
                        {
                            RayBlockCheck = 1;
                        }
                    }

                    // The handbrake ends up at 0, 0.5 or 1.
                    SetCarHandbrake(RayBlockCheck);

                    break;

            #endregion
                }
            case AITypes.RandomPath:
                break;

            case AITypes.SequencePath:
                break;
        }

        // Runs for every behaviour, so behaviours that set nothing keep the last inputs.
        UpdateCarController();
    }

    /// <summary>
    /// Callers pass the time that has passed. The meter never decays in this class and is only
    /// cleared in OnEnable.
    /// </summary>
    public void IncScareMeter(float DeltaTime)
    {
        ScareMeter += DeltaTime;

        // A hint shows at most once every 60 s, and only while no more than 3 have been shown in
        // total.
        if (PropertyManager.Instance.TotalScareHints <= 3 && LastScare >= 60.0f)
        {
            PropertyManager.Instance.IncTotalScareHints();

            LastScare = 0;
            // Run by the stunt manager, so the hint still ends if this vehicle is switched off first
            StuntManager.Instance.StartCoroutine(ScareHintMessage());
        }
    }

    /// <summary>
    /// For 3 seconds this cancels active stunts, blocks new ones and shows the hint label, then
    /// clears the label and allows stunts again.
    /// </summary>
    IEnumerator ScareHintMessage()
    {
        StuntManager.Instance.CancelActiveStunts();
        StuntManager.Instance.LastStuntLabel.text = "Stay behind the vehicle\nuntil they pull over!";
        StuntManager.Instance.LastStuntLabel.gameObject.SetActive(true);
        StuntManager.Instance.AllowStunts = false;

        yield return new WaitForSeconds(3.0f);

        StuntManager.Instance.LastStuntLabel.text = string.Empty;
        StuntManager.Instance.LastStuntLabel.gameObject.SetActive(false);
        StuntManager.Instance.AllowStunts = true;
    }

    /// <summary>
    /// Only pauses or resumes the agent; car inputs are handled by Update.
    /// </summary>
    public void ToggleAIBrain(bool Enabled)
    {
        if (Enabled)
            NavAgent.Resume();
        else
            NavAgent.Stop();
    }    

    /// <summary>
    /// Remaining health as a fraction: 40 of 100 gives 0.4.
    /// </summary>
    public float GetDamagePercentage()
    {
        return CarDamageScript.GetCurHealth() / CarDamageScript.GetMaxHealth();
    }

    /// <summary>
    /// Sends the fraction to the mission's AI damage bar, which animates toward it.
    /// </summary>
    public void OnDamageTaken()
    {
        MissionManager.Instance.AIDamageBar.UpdateValues(GetDamagePercentage());
    }

    Vector3 EulerAnglesBetween(Quaternion from, Quaternion to)
    {
        // Each axis difference is wrapped into -180 to 180. A turn from yaw 350 to yaw 10 gives
        // -340, which becomes 20.
        Vector3 angles = to.eulerAngles - from.eulerAngles;
        if (angles.x > 180)
        {
            angles.x -= 360;
        }
        else if (angles.x < -180)
        {
            angles.x += 360;
        }
        if (angles.y > 180)
        {
            angles.y -= 360;
        }
        else if (angles.y < -180)
        {
            angles.y += 360;
        }
        if (angles.z > 180)
        {
            angles.z -= 360;
        }
        else if (angles.z < -180)
        {
            angles.z += 360;
        }
        return angles; //Returns the angle relative to the initial rotation
    }

    #region Control Scripts

    public void UpdateCarController()
    {
        // Gear is always forward; reversing is done by negative motor input.
        CarControlScript.GearInput = 1;
        CarControlScript.MotorInput = AccelerationVal;
        CarControlScript.SteerInput = CurSteerVal;

        if (CarControlScript.SteerInput <= 0.01f && CarControlScript.SteerInput >= -0.01f)
            if (CurSteerVal == 0)
                CarControlScript.SteerInput = 0;

        CarControlScript.HandbrakeInput = HandbrakeVal;
    }

    /// <summary>
    /// Range -1 to 1, where negative values reverse.
    /// </summary>
    public void SetCarAcceleration(float InputVal)
    {
        AccelerationVal = Mathf.Clamp(InputVal, -1, 1);
    }

    /// <summary>
    /// Range 0 to 1.
    /// </summary>
    public void SetCarHandbrake(float InputVal)
    {
        HandbrakeVal = Mathf.Clamp(InputVal, 0, 1);
    }

    /// <summary>
    /// Range -1 to 1.
    /// </summary>
    public void SetCarSteering(float InputVal)
    {
        CurSteerVal = Mathf.Clamp(InputVal, -1, 1);
    }
    #endregion
}
