/*
 * Drives a NavMeshAgent enemy. Before it is alerted, it idles or patrols waypoints. Once alerted,
 * it either shoots from waypoint to waypoint or chases the player and fires from random spots near
 * them. Update chooses the behaviour each frame and calls doIdle, doWalk, doRun or doShoot; these
 * set the agent's speed and ease StateID toward 0, 1, 2 or 3 for the animator's State_ID. doShoot
 * only raises CanFire, and the raycast, damage and muzzle flash happen in FixedUpdate. ApplyDamage
 * lowers Health and alerts the enemy; at zero health it hands off to OnDead, which spawns a
 * ragdoll body and destroys this object.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using UnityEngine.Events;
using lansaLor;

public class TerroristAI : MonoBehaviour
{
    public NavMeshAgent agent;
    public GameObject model;
    public GameObject gunModel;

    public GameObject muzzle;
    public GameObject BulletEffect;

    public Animator animator;

    public Transform wayPoints;

    public enum StartBehave
    {
        IDLE,
        WALKER
    };

    public StartBehave _StartBehave = StartBehave.IDLE;

    public enum AlertBehave
    {
        WAYPOINTS,
        FOLLOWER
    };
    public AlertBehave _AlertBehave = AlertBehave.WAYPOINTS;

    public List<Transform> totalWaypoints = new List<Transform>();
    /// <summary>
    /// World positions of the waypoint children, captured once in Start. Patrol and alert movement
    /// read these, so moving the child transforms later has no effect.
    /// </summary>
    public List<Vector3> _totalWaypoints = new List<Vector3>();

    /// <summary>
    /// Seconds an unalerted WALKER waits at a reached waypoint before moving on.
    /// </summary>
    public float StayTime = 5.0f;

    /// <summary>
    /// Within this distance of the player, a FOLLOWER stops chasing and fights. ShootTime is how
    /// long it fires before repositioning, and in WAYPOINTS mode how long it fires at each
    /// waypoint.
    /// </summary>
    public float ShootingDistance = 5.0f;
    public float ShootTime = 3.0f;

    public float FireRate = 0.3f;                   // How often the Terrorist fire his bullets
    public float ReloadTime = 5.0f;                 // Time taken to reload his gun
    public float Health = 100.0f;                   // Terrorist Health
    /// <summary>
    /// Scales the StateID blend rate, and at double that rate the model's turn speed.
    /// </summary>
    public float speedOfchange = 2.0f;
    public float walkSpeed = 1.5f;
    public float runSpeed = 3.5f;
    public float PlayerDamageApply = 3.5f;
    public float hitForce = 25f;

    /// <summary>
    /// Name of the last hit-reaction trigger, compared in Update against the current animator
    /// state.
    /// </summary>
    private string hit = string.Empty;

    public bool isAlerted = false;                            // Terrorist is alerted or not..
    public bool canAlertOther = false;                        // He is alerting other else where

    float _fireRateCounter = 0.0f;
    float _reloadCounter = 0.0f;

    public bool isDead = false;

    public Transform PlayerTarget;             // Terrorist Target 

    /// <summary>
    /// Animator blend value: 0 idle, 1 walk, 2 run, 3 shoot. The do* methods ease it toward their
    /// target, and Update sends it as State_ID.
    /// </summary>
    public float StateID = 0.0f;
    GameObject ind_dumy;
    bool isStopped = false;
    /// <summary>
    /// Set by doShoot and read by FixedUpdate; firing happens only while it is true.
    /// </summary>
    bool CanFire = false;

    RaycastHit OnHit;

    public AudioClip FireSound;
    public AudioClip[] AlertDialogues;
    AudioSource Audios;

    float pointFinder = 0;

    public GameObject DeadBody;

    public bool isRandom = false;
    /// <summary>
    /// Index into _totalWaypoints of the current target; sequential mode advances it and wraps it
    /// to 0.
    /// </summary>
    public int indexOfPosition = 0;

    /// <summary>
    /// Accumulates time spent at a shooting spot; both FOLLOWER and WAYPOINTS alert modes share it.
    /// </summary>
    float shootTimer = 0.0f;
    float stayTimer = 0.0f;

    /// <summary>
    /// Last random NavMesh point chosen near the player; FOLLOWER compares the agent's destination
    /// with it.
    /// </summary>
    Vector3 tempPose;

    /// <summary>
    /// Stop Here immediately
    /// </summary>
    public void Stop()
    {
        // Only sets the flag. On its next frame Update halts the agent once, then skips all other
        // AI while the flag stays set.
        isStopped = true;
        print("Terrorist Stopped");
    }

    // Use this for initialization
    void Start()
    {
        //Store the various points..
        for (int i = 0; i < wayPoints.childCount; i++)
        {
            // Children are appended to whatever totalWaypoints already holds from the inspector.
            totalWaypoints.Add(wayPoints.GetChild(i));
        }

        if (totalWaypoints.Count > 0)
        {
            // WALKER patrol and WAYPOINTS alert mode index this list, so they need at least one
            // waypoint.
            _totalWaypoints.Clear();

            for (int i = 0; i < totalWaypoints.Count; i++)
            {
                _totalWaypoints.Add(totalWaypoints[i].position);
            }
        }

        muzzle.SetActive(false);

        Audios = this.GetComponent<AudioSource>();

        // Registers with an off-screen indicator if one exists in the scene; OnDead removes it
        // again.
        if (FindObjectOfType<Ralnetia.OffScreenIndicator>())
            FindObjectOfType<Ralnetia.OffScreenIndicator>().AddIndicator(this.transform, 0);
    }

    void doIdle()
    {
        // The clamp to [0, 0] sets StateID straight to 0, so idle takes effect at once instead of
        // easing.
        StateID = Mathf.Lerp(StateID, 0.0f, Time.deltaTime * speedOfchange);
        StateID = Mathf.Clamp(StateID, 0, 0.0f);

        // Runs only on the first idle frame after movement, since speed 0 marks the agent as
        // already halted. Zeroing velocity stops it at once.
        if (agent.speed != 0.0f)
        {
            agent.speed = 0.0f;
            agent.acceleration = 100.0f;
            agent.Stop();
            agent.velocity = Vector3.zero;
        }
    }

    void doWalk()
    {
        // With speedOfchange 2 and a 0.02 s frame, t is 0.04, so StateID covers 4% of the
        // remaining gap to 1 each frame (0 → 0.04 → 0.0784).
        StateID = Mathf.Lerp(StateID, 1.0f, Time.deltaTime * speedOfchange);
        StateID = Mathf.Clamp(StateID, 0, 1.0f);

        // Speed, acceleration and Resume are applied once per switch into walking, not every
        // frame.
        if (agent.speed != walkSpeed)
        {
            agent.speed = walkSpeed;
            agent.acceleration = 8.0f;
            agent.Resume();
        }

        // Turns the model, not this transform, toward the destination at twice the blend rate. The
        // direction keeps its vertical part, so the model can tilt on slopes.
        model.transform.rotation = Quaternion.Slerp(model.transform.rotation,
                                                    Quaternion.LookRotation(agent.destination - this.transform.position),
                                                    Time.deltaTime * speedOfchange * 2.0f);
    }

    void doRun()
    {
        StateID = Mathf.Lerp(StateID, 2.0f, Time.deltaTime * speedOfchange);
        StateID = Mathf.Clamp(StateID, 0, 2f);

        // Same once-per-switch pattern as doWalk, using runSpeed.
        if (agent.speed != runSpeed)
        {
            agent.speed = runSpeed;
            agent.acceleration = 8.0f;
            agent.Resume();
        }

        model.transform.rotation = Quaternion.Slerp(model.transform.rotation, Quaternion.LookRotation(agent.destination - this.transform.position), Time.deltaTime * speedOfchange * 2.0f);
    }


    void FixedUpdate()
    {
        // Aims at a point 0.5 units above the target's origin and fires only when the first
        // collider hit within 100 units is tagged Player, so anything in between blocks the shot.
        if (CanFire)
        {
            Vector3 dir = (PlayerTarget.position + new Vector3(0, 0.5f, 0) - muzzle.transform.position);

            if (Physics.Raycast(muzzle.transform.position, dir, out OnHit, 100))
            {
                if (OnHit.collider.tag == "Player")
                {
                    Debug.DrawRay(muzzle.transform.position, dir, Color.red);

                    // Inside FixedUpdate, Time.deltaTime is the fixed step. With 0.02 s and
                    // FireRate 0.3, a shot fires about every 15 steps.
                    _fireRateCounter += Time.deltaTime;

                    if (_fireRateCounter >= FireRate)
                    {
                        _fireRateCounter = 0.0f;

                        if (Audios)
                            Audios.PlayOneShot(FireSound);

                        // The flash shows only on the step that fires; every other step hides it,
                        // so it lasts one fixed step.
                        muzzle.SetActive(true);
                        PlayerTarget.GetComponent<FPSPlayer>().ApplyDamage(PlayerDamageApply, null, false);

                        Instantiate(BulletEffect, muzzle.transform.position, Quaternion.LookRotation(dir));
                    }
                    else
                    {
                        muzzle.SetActive(false);
                    }
                }
                else
                {
                    Debug.DrawRay(muzzle.transform.position, dir, Color.yellow);
                    muzzle.SetActive(false);
                }
            }
            else
            {
                muzzle.SetActive(false);
            }
        }
        else
        {
            muzzle.SetActive(false);
        }
    }
    /// <summary>
    /// Find points on player's position and then chase using 'Follower' behavior..
    /// </summary>
    /// <param name="radius">Radius of sphere .. distance from player's position</param>
    /// <returns></returns>
    Vector3 getRandomPoint(float radius)
    {
        // Plays a random alert line on every call while alerted, including the call from setAlert,
        // so AlertDialogues needs at least one clip.
        if (Audios && isAlerted)
            Audios.PlayOneShot(AlertDialogues[Random.Range(0, AlertDialogues.Length)]);

        // Picks a point within radius of the player and snaps it to the nearest NavMesh position
        // within the same radius. Area mask 1 limits the search to the first NavMesh area.
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += PlayerTarget.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, radius, 1);
        return hit.position;
    }
    /// <summary>
    /// Find points around terrorist's own position and then go around that area..
    /// </summary>
    /// <param name="radius">Radius of sphere .. distance from terrorist's position</param>
    /// <returns></returns>
    Vector3 getRandomPointItself(float radius)
    {
        if (Audios && isAlerted)
            Audios.PlayOneShot(AlertDialogues[Random.Range(0, AlertDialogues.Length)]);

        // Same sampling as getRandomPoint, but centred on this enemy.
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += this.transform.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, radius, 1);
        return hit.position;
    }

    void doReload()
    {
    }

    void doShoot(bool canShoot)
    {
        // Only the true case moves StateID and halts the agent. doShoot(false) just clears CanFire
        // and leaves movement to the caller.
        CanFire = canShoot;
        if (canShoot)
        {
            StateID = Mathf.Lerp(StateID, 3.0f, Time.deltaTime * speedOfchange);
            StateID = Mathf.Clamp(StateID, 0, 3.0f);

            Vector3 direction = PlayerTarget.position - this.transform.position;
            // Flattened to the horizontal plane so the model turns toward the player without
            // tilting.
            direction.y = 0.0f;
            Quaternion rotation = Quaternion.LookRotation(direction);

            model.transform.rotation = Quaternion.Slerp(model.transform.rotation, rotation, Time.deltaTime * speedOfchange * 2.0f);

            if (agent.speed != 0.0f)
            {
                agent.speed = 0.0f;
                agent.acceleration = 100.0f;
                agent.Stop();
                agent.velocity = Vector3.zero;
            }
        }
    }

    public void setAlert()
    {
        // Alerts at most once, and only while alive. The player is looked up only if no target is
        // set, and the first destination is a random NavMesh point within 8 units of them.
        if (isDead)
            return;

        if (!isAlerted)
        {
            isAlerted = true;

            if (PlayerTarget == null)
            {
                if (FindObjectOfType<FPSPlayer>())
                {
                    PlayerTarget = FindObjectOfType<FPSPlayer>().gameObject.transform;
                    tempPose = getRandomPoint(8.0f);
                    agent.SetDestination(tempPose);

                    if (agent.destination != tempPose)
                    {
                        agent.SetDestination(tempPose);
                    }
                }
            }
        }
    }

    public bool getAlert()
    {
        return isAlerted;
    }

    public bool canAlertOthers()
    {
        return canAlertOther;
    }

    /// <summary>
    /// Example: Health 100 and four hits of 30 leave 70, 40, 10 and then -20, so death triggers on
    /// the fourth hit. The third EnemyDied argument is true only when the part hit is named Head.
    /// </summary>
    public void ApplyDamage(float _dmg, Vector3 _dir, string _hittedOn)
    {
        if (isDead)
            return;

        Health -= _dmg;
        if (Health <= 0.0f)
        {
            print("Send hit point tag: " + _hittedOn);
            // OnDead runs before isDead is set. Its Destroy takes effect later in the frame, so
            // the rest of this method still runs, and setAlert below returns at once because
            // isDead is true by then.
            OnDead(_dir);
            if (_hittedOn.Equals("Head"))
            {
                GameController.instance.EnemyDied(_hittedOn, false, true);
            }
            else
            {
                GameController.instance.EnemyDied(_hittedOn, false, false);
            }

                isDead = true;
        }
        if (getAlert() == false)
        {
            setAlert();
        }

        // Integer Random.Range excludes the upper bound, so the trigger is Hitted_1, Hitted_2 or
        // Hitted_3.
        hit = "Hitted_" + Random.Range(1, 4).ToString();
        animator.SetTrigger(hit);
    }

    void OnDead(Vector3 dir)
    {
        // The ragdoll copy takes the model's pose, not this transform's.
        GameObject deadBody = Instantiate(DeadBody, model.transform.position, model.transform.rotation);

        Transform[] childs = deadBody.GetComponentsInChildren<Transform>();

        foreach (Transform ts in childs)
        {
            if (ts.gameObject.GetComponent<Rigidbody>())
            {
                // Dividing by timeScale strengthens the push in slow motion: at timeScale 0.5,
                // each rigidbody gets twice the impulse.
                ts.gameObject.GetComponent<Rigidbody>().AddForce(dir * hitForce / Time.timeScale, ForceMode.Impulse);
            }
        }

        if (FindObjectOfType<Ralnetia.OffScreenIndicator>())
            FindObjectOfType<Ralnetia.OffScreenIndicator>().RemoveIndicator(this.transform);

        Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        // Once the match has ended, the enemy is forced idle and held in place every frame,
        // whatever else is set.
        if (GameManager.instance.gameState == GameState.Completed || GameManager.instance.gameState == GameState.Failed)
        {
            isAlerted = false;
            doShoot(false);
            doIdle();
            agent.SetDestination(this.transform.position);
            muzzle.SetActive(false);
        }
        else
        {
            // A stopped enemy halts once; doRun comes first, so it only eases the animation state and
            // turns toward the old destination before the halt.
            if (isStopped)
            {
                if (agent.speed != 0)
                {
                    doRun();
                    agent.speed = 0.0f;
                    agent.velocity = Vector3.zero;
                    agent.acceleration = 100.0f;
                    agent.Stop();
                }
            }
            else
            {

                if (!isDead)
                {

                    // While a hit reaction plays, the AI runs normally until the clip passes 90%.
                    // From then until the state changes, the agent is halted and the rest of the
                    // frame's AI is skipped.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(hit))
                    {
                        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                        {
                            if (agent.speed != 0)
                            {
                                agent.speed = 0.0f;
                                agent.velocity = Vector3.zero;
                                agent.acceleration = 100.0f;
                                agent.Stop();
                            }
                            return;
                        }
                    }

                    // Sends the value eased in earlier frames; this frame's do* call updates
                    // StateID afterwards.
                    animator.SetFloat("State_ID", StateID);

                    if (isAlerted == false)
                    {
                        if (_StartBehave == StartBehave.IDLE)
                        {
                            doIdle();
                        }
                        else if (_StartBehave == StartBehave.WALKER)
                        {
                            // Stay time counts only once the agent is within 0.5 units of its
                            // destination; until then it keeps walking.
                            if (agent.remainingDistance < 0.5f)
                            {
                                stayTimer += Time.deltaTime;

                                if (stayTimer >= StayTime)
                                {
                                    stayTimer = 0.0f;
                                    if (isRandom)
                                    {
                                        // Random mode may pick the current waypoint again, in
                                        // which case the destination is left as it is.
                                        indexOfPosition = Random.Range(0, _totalWaypoints.Count);
                                        if (agent.destination != _totalWaypoints[indexOfPosition])
                                        {
                                            agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                        }
                                    }
                                    else
                                    {
                                        // Sequential mode cycles: with three waypoints the index
                                        // runs 0, 1, 2, 0.
                                        indexOfPosition++;

                                        if (indexOfPosition >= _totalWaypoints.Count)
                                            indexOfPosition = 0;

                                        if (agent.destination != _totalWaypoints[indexOfPosition])
                                        {
                                            agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                        }

                                    }
                                }

                                // doIdle halts the agent even on the frame a new destination is
                                // set. doWalk resumes it once the agent reports more than 0.5
                                // units remaining.
                                doIdle();
                            }
                            else
                            {
                                doWalk();
                            }
                        }
                    }
                    else
                    {
                        // An alerted enemy with no target finds the player, heads for a point
                        // within 5 units of them and acts on it from the next frame.
                        if (PlayerTarget == null)
                        {
                            if (FindObjectOfType<FPSPlayer>())
                            {
                                PlayerTarget = FindObjectOfType<FPSPlayer>().gameObject.transform;
                                tempPose = getRandomPoint(5.0f);
                                agent.SetDestination(tempPose);

                                if (agent.destination != tempPose)
                                {
                                    agent.SetDestination(tempPose);
                                }
                            }

                            return;
                        }

                        if (_AlertBehave == AlertBehave.FOLLOWER)
                        {

                            // Close to the player with a short path left, the enemy fires for
                            // ShootTime, then resets the timer and picks a new spot within 12
                            // units of the player. With ShootTime 3, it fires for 3 s per spot.
                            if (Vector3.Distance(PlayerTarget.position, this.transform.position) < ShootingDistance)
                            {

                                if (agent.remainingDistance < ShootingDistance)
                                {
                                    shootTimer += Time.deltaTime;

                                    if (shootTimer >= ShootTime)
                                    {
                                        shootTimer = 0.0f;
                                        tempPose = getRandomPoint(12.0f);
                                        agent.SetDestination(tempPose);

                                        if (agent.destination != tempPose)
                                        {
                                            agent.SetDestination(tempPose);
                                        }

                                    }
                                    else
                                    {
                                        doShoot(true);

                                    }
                                }
                                else
                                {
                                    // Player is close but the path is long: run without firing. A
                                    // new point within 8 units of the player is chosen only when
                                    // the destination is no longer the last chosen point.
                                    doRun();
                                    doShoot(false);

                                    if (agent.destination != tempPose)
                                    {
                                        tempPose = getRandomPoint(8.0f);
                                        agent.SetDestination(tempPose);
                                    }
                                }
                            }
                            else
                            {
                                // Outside ShootingDistance, the enemy chases the player's current
                                // position and resets the destination whenever the player has
                                // moved.
                                doRun();
                                doShoot(false);

                                if (agent.destination != PlayerTarget.position)
                                {
                                    agent.SetDestination(PlayerTarget.position);
                                }
                            }
                        }
                        else if (_AlertBehave == AlertBehave.WAYPOINTS)
                        {
                            // At a waypoint, the enemy fires for ShootTime, then moves on using
                            // the same random or wrapping choice as patrol. Between waypoints it
                            // runs without firing. Whether a shot lands depends on the raycast in
                            // FixedUpdate, not on distance.
                            if (agent.remainingDistance < 0.5f)
                            {
                                shootTimer += Time.deltaTime;

                                if (shootTimer >= ShootTime)
                                {
                                    shootTimer = 0.0f;
                                    if (isRandom)
                                    {
                                        indexOfPosition = Random.Range(0, _totalWaypoints.Count);
                                        if (agent.destination != _totalWaypoints[indexOfPosition])
                                        {
                                            agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                        }
                                    }
                                    else
                                    {
                                        indexOfPosition++;

                                        if (indexOfPosition >= _totalWaypoints.Count)
                                            indexOfPosition = 0;

                                        if (agent.destination != _totalWaypoints[indexOfPosition])
                                        {
                                            agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                        }

                                    }
                                }
                                else
                                {
                                    doShoot(true);
                                }
                            }
                            else
                            {
                                doRun();
                                doShoot(false);
                            }
                        }
                    }
                }
            }
        }
    }
}
