using UnityEngine;

/// <summary>
/// Enemy state machine: trigger callbacks set the attack/flee flags and visibility, Update first
/// picks the state from them, then acts on it.
/// </summary>
public class BanditAI : MonoBehaviour
{
    // MOVEMENT
    [Header("Movement")]
    [SerializeField] private float maxWalkVelocity = 1f;
    [SerializeField] private float walkAcceleration = 0.1f;
    [SerializeField] private float walkDeceleration = 0.1f;

    [SerializeField] private SpriteRenderer enemyView;

    // PATROLLING
    [Header("Patrolling")]
    [SerializeField][Range(0, 1)] private float chanceToMoveAgain = 0.65f;
    [SerializeField][Range(0, 1)] private float chanceToAimWhereMoving = 0.5f;
    [Space(8)]
    [SerializeField] private float minPatrolDist = 10f;
    [SerializeField] private float maxPatrolDist = 10f;
    [SerializeField] private float PatrolAccuracy = 0.7f;
    [Space(8)]
    [SerializeField] private float minIdleTime = 10f;
    [SerializeField] private float maxIdleTime = 10f;

    // ATTACKING
    [Header("Attacking")]
    [SerializeField] private GameObject currentWeapon;
    // do we shoot/direction set
    private bool bShootDirectionSet = false;
    // random delay after turning before shooting
    private float shootTime;
    // keep note of shooting direction
    private Vector2 shootDirection;
    [SerializeField][Range(0, 1)] private float chanceToMoveTowardsPlayer = 0.65f;
    [Space(8)]
    [SerializeField] private float minAttackIdleTime = 0.5f;
    [SerializeField] private float maxAttackIdleTime = 2f;
    [Space(8)]
    [SerializeField] private float minShootTime = 0.5f;
    [SerializeField] private float maxShootTime = 2f;
    // bool to keep track of if weapon is pointed to the right or left, basically for determining whether to flip the sign of the weapon's y pos
    private bool bWeaponFacingRight = true;

    // TRANSITIONS
    [Header("Transitions")]
    [SerializeField] private AgroTriggerSimple AgroTrigger;
    [SerializeField] private FleeTriggerSimple FleeTrigger;

    // FLEEING
    [Header("Fleeing")]
    [SerializeField] private float maxFleeVelocity = 5f;

    [SerializeField] private float FleeLookAhead = 10f;

    [SerializeField] private float FleeAngleWeight = 5f; // how much preference do we give an angle that goes in the way we want to move VS how much additional distance it has from the player
    [SerializeField] private int NumFleeRaycasts = 12;


    // DEBUGGING
    [Header("Debugging")]
    public UnityEngine.UI.Text DebuggingText;

    [SerializeField] private bool bAttackIfSeen;
    [SerializeField] private bool bFleeIfSeen;

    // enums
    public enum BanditStates { Idle, Patrol, Attack, Flee};
    // state variable
    public BanditStates state { get; private set; } = BanditStates.Patrol;

    // Patrolling
    public bool bEnableDebuggingText = true;
    private int Moves; // how many times have we switched directions in a row
    private Vector2 PatrolTarget; // location to patrol towards
    private float idleUntil; // time to idle till

    // Attacking
    private bool bIsVisible; // do we see the player right now
    private float CircleCastRadius = 0.5f; // it's default value

    // Player Checking
    private Vector2 playerPosition;
    private Vector2 playerDirection; // From Bandit to Player

    // Cache
    private EntityMovement entityMovement;
    private EnemyShooting enemyShooting;

    // handle agro/flee enter
    private void Awake()
    {
        // Stay fires while the player is inside the agro trigger and is the only source of
        // playerDirection, playerPosition and bIsVisible.
        AgroTrigger.events.OnPlayerAgroEnter.AddListener(Agro);
        AgroTrigger.events.OnPlayerAgroStay.AddListener(AgroStay);

        AgroTrigger.events.OnPlayerAgroExit.AddListener(EndAgro);

        FleeTrigger.events.OnPlayerFleeEnter.AddListener(Flee);
        FleeTrigger.events.OnPlayerFleeExit.AddListener(EndFlee);
    }
    // Start is called before the first frame update
    void Start()
    {
        entityMovement = GetComponent<EntityMovement>();
        enemyShooting = GetComponent<EnemyShooting>();

        CircleCastRadius = GetComponent<CircleCollider2D>().radius * 0.8f;
        DebuggingText.enabled = bEnableDebuggingText;
    }

    // Update is called once per frame
    void Update()
    {
        // Transitions are resolved before the behaviour switch so the state acted on this frame
        // already reflects the latest trigger flags.
        switch (state)
        {
            case BanditStates.Idle:
            // Idle shares Patrol's checks so an idling bandit still reacts the moment the player
            // becomes visible.
            case BanditStates.Patrol:

                if (bAttackIfSeen && bIsVisible)
                {
                    // Resetting Moves makes the next state pick a fresh target instead of
                    // continuing a half-finished patrol leg.
                    Moves = 0;
                    state = BanditStates.Attack;
                }
                else if (bFleeIfSeen && bIsVisible)
                {
                    Moves = 0;
                    state = BanditStates.Flee;
                }
                break;
            case BanditStates.Attack:

                if (!bIsVisible)
                {
                    Moves = 0;
                    // Clearing the flag makes the next Attack entry re-aim at the player before
                    // shooting again.
                    bShootDirectionSet = false;
                    state = BanditStates.Patrol;
                }
                // switch to flee if radius restricts engagement
                else if (bFleeIfSeen)
                {
                    Moves = 0;
                    bShootDirectionSet = false;
                    state = BanditStates.Flee;
                }
                break;
            case BanditStates.Flee:

                if (!bIsVisible)
                {
                    state = BanditStates.Patrol;
                }
                // switch to attack if flee radius is left
                else if (bAttackIfSeen)
                {
                    state = BanditStates.Attack;
                }
                break;
        }
        DebuggingText.text = state.ToString();

        switch (state)
        {
            case BanditStates.Idle:

                // Idle lasts until idleUntil; once past, Patrol starts a new leg because Moves was
                // reset to 0 on entering Idle.
                if(Time.time > idleUntil) { state = BanditStates.Patrol; }
                entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                break;

            case BanditStates.Patrol:

                // Moves counts legs: 0 picks a first target, 1 may chain a second leg, 2 always
                // ends in Idle. At most two legs run before idling.
                if(Moves == 0) {
                    PatrolTarget = PickPatrolTarget();

                    if(Random.value <= chanceToAimWhereMoving) {
                        SetWeaponPosition((PatrolTarget - (Vector2)transform.position).normalized);
                    }
                    else {
                        Vector2 randomDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                        SetWeaponPosition(randomDirection.normalized);
                    }

                    Moves = 1;
                }

                // use enemymovement (seek/flock or not) to move:
                Vector3 move = (Vector3)PatrolTarget - transform.position;
                entityMovement.MoveEntity(move, move.normalized * maxWalkVelocity, walkAcceleration, walkDeceleration);

                // The leg ends only within PatrolAccuracy of the target; if a wall stops the
                // bandit short of that it keeps pushing towards the same point.
                if(Moves == 1 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {

                    // With chanceToMoveAgain 0.65, about 65% of first legs chain into a second
                    // before idling.
                    if(Random.value <= chanceToMoveAgain) {
                        PatrolTarget = PickPatrolTarget();
                        Moves = 2;
                        
                        
                        if(Random.value <= chanceToAimWhereMoving) {
                            SetWeaponPosition((PatrolTarget - (Vector2)transform.position).normalized);
                        }
                        else {
                            Vector2 randomDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                            SetWeaponPosition(randomDirection.normalized);
                        }
                    }
                    else {
                        Moves = 0;
                        idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                        entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                        state = BanditStates.Idle;
                    }

                }
                else if(Moves == 2 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {
                    Moves = 0;
                    idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                    entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                    state = BanditStates.Idle;
                }
                break;

            case BanditStates.Attack:
                // do so once
                if(!bShootDirectionSet)
                {
                    // Aiming step: any running fire is stopped, the direction is frozen, and
                    // firing waits a random 0.5 to 2 s by default.
                    currentWeapon.GetComponent<WeaponInterface>().StopShooting();
                    shootDirection = playerDirection.normalized;
                    SetWeaponPosition(shootDirection);
                    shootTime = Time.time + Random.Range(minShootTime, maxShootTime);
                    bShootDirectionSet = true;
                }
                // do so each once time has elapsed
                else if(Time.time >= shootTime)
                {
                    // Fires along the direction frozen when aiming, not the player's current one;
                    // clearing the flag makes the next frame re-aim.
                    currentWeapon.GetComponent<WeaponInterface>().StartShooting(shootDirection, gameObject);
                    bShootDirectionSet = false;
                }

                if(Moves == 0) {
                    if(Random.value <= chanceToMoveTowardsPlayer) {
                        // Step towards the player, capped at the player's distance so the target
                        // never lands past the player. E.g. roll 10, player 4 away gives a target
                        // 4 units out.
                        PatrolTarget = Mathf.Min(Random.Range(minPatrolDist, maxPatrolDist), playerDirection.magnitude) * playerDirection.normalized + (Vector2)transform.position;
                    }
                    else {
                        PatrolTarget = PickPatrolTarget();
                    }
                    Moves = 1;
                }

                    // Movement runs every Attack frame alongside the aim/shoot timer, so the
                    // bandit strafes while firing.
                    Vector3 move2 = (Vector3)PatrolTarget - transform.position;
                    entityMovement.MoveEntity(move2, move2.normalized * maxWalkVelocity, walkAcceleration, walkDeceleration);
                    
                if(Moves == 1 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {

                    if(Random.value <= chanceToMoveAgain) {

                        if(Random.value <= chanceToMoveTowardsPlayer) {
                            PatrolTarget = Mathf.Min(Random.Range(minPatrolDist, maxPatrolDist), playerDirection.magnitude) * playerDirection.normalized + (Vector2)transform.position;
                        }
                        else {
                            PatrolTarget = PickPatrolTarget();
                        }
                        Moves = 2;
                    }
                    else {
                        Moves = 0;
                        idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                        entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                        // Going Idle from Attack while the player is visible is undone by the
                        // transition switch next frame, which moves straight back to Attack.
                        state = BanditStates.Idle;
                    }

                }
                else if(Moves == 2 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {
                    Moves = 0;
                    idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                    entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                    state = BanditStates.Idle;
                }

                break;

            case BanditStates.Flee:
                Vector2 fleeDirection = FindFleeDirection();
                // Flee uses the higher maxFleeVelocity but the same acceleration values as
                // walking.
                entityMovement.MoveEntity(fleeDirection, fleeDirection.normalized * maxFleeVelocity, walkAcceleration, walkDeceleration);
                break;
        }
   }

    /// <summary>
    /// Picks a random direction and a distance between minPatrolDist and maxPatrolDist, shortened
    /// to the first wall hit along that direction.
    /// </summary>
    private Vector2 PickPatrolTarget() {
        Vector2 potentialDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        // The cast reaches 10 units past maxPatrolDist so a wall just beyond the longest leg is
        // still detected.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, CircleCastRadius, potentialDirection, maxPatrolDist + 10, LayerMask.GetMask("Walls"));
        // With no wall hit the rolled distance stands.
        float potentialDistance = Mathf.Min(Random.Range(minPatrolDist, maxPatrolDist), hit ? hit.distance : float.MaxValue);
        return (Vector2)transform.position + potentialDirection.normalized * potentialDistance;
    }

    /// <summary>
    /// Samples NumFleeRaycasts directions rotated from playerDirection and returns the one scoring
    /// highest on room from the player times angle preference.
    /// </summary>
    private Vector2 FindFleeDirection()
    {
        // Find the best direction to flee to out of a full circle around the player direction, preferring the most space away from the player

        float finalDist = 0f;
        Vector2 direction = new Vector2();

        // With 12 casts theta is 30 degrees; any count covers the whole circle.
        float theta = 360f/NumFleeRaycasts; // angle in deg between raycasts around a full unit circle
        for(int i=0; i < NumFleeRaycasts; i++)
        {
            // rotate the player direction by i * theta
            float rads = (theta*i) * Mathf.Deg2Rad; // i * theta in radians
            float sn = Mathf.Sin(rads);
            float cs = Mathf.Cos(rads);

            Vector2 testDirection = new Vector2(playerDirection.x*cs-playerDirection.y*sn, playerDirection.y*cs+playerDirection.x*sn);

            // With no wall hit the room is measured from the ray's end.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, testDirection, FleeLookAhead, LayerMask.GetMask("Walls"));
            Vector2 hitPoint = hit ? hit.point : (Vector2)transform.position + testDirection.normalized * FleeLookAhead;

            float dist = (hitPoint - playerPosition).magnitude; // distance from raycast end to player as measure of how much room we have to work with

            // With 12 casts: i = 0 gives 1, i = 6 (opposite the player) gives 0, i = 3 gives 0.5.
            float wariness = Mathf.Abs(i / (NumFleeRaycasts/2f) - 1); // 1 towards the player, 0 directly away from the player

            // how far is it weighted by how towards our desired angle it is
            float weightAngle = dist * Mathf.Sqrt ((1 - wariness) * FleeAngleWeight);

            // Ties keep the earlier sample; if nothing scores above 0 the result is a zero vector
            // and the bandit stops.
            if (weightAngle > finalDist)
            {
                finalDist = weightAngle;
                direction = testDirection;
            }
        }
        return direction;
    }


    /// <summary>
    /// On agro entry the flee trigger decides the mode, so a player entering both ranges at once is
    /// fled from.
    /// </summary>
    private void Agro()
    {
        if(FleeTrigger.bIsInFleeRange) {
            bFleeIfSeen = true;
            bAttackIfSeen = false;
        }
        else {
            bFleeIfSeen = false;
            bAttackIfSeen = true;
        }
    }
    private void AgroStay(Vector2 collisionPosition)
    {
        playerDirection = collisionPosition - (Vector2)transform.position;
        playerPosition = collisionPosition;

        // Visible only when the first collider along the ray, past triggers and the bandit's own
        // colliders, is tagged Player; any wall or other body in between hides the player.
        RaycastHit2D potentialPlayerHit = System.Array.Find(Physics2D.RaycastAll(transform.position, playerDirection), hit => !hit.collider.isTrigger && !hit.transform.IsChildOf(transform));
        bIsVisible = potentialPlayerHit && potentialPlayerHit.transform.tag == "Player";
    }
    private void EndAgro()
    {
        bAttackIfSeen = false;
        bFleeIfSeen = false;
        // Forcing Patrol here leaves Moves untouched, so an unfinished leg from Attack resumes.
        state = BanditStates.Patrol;
    }
    private void Flee()
    {
        bFleeIfSeen = true;
        bAttackIfSeen = false;
    }
    private void EndFlee()
    {
        // Leaving flee range falls back to attacking only while still inside agro range.
        if(AgroTrigger.bIsInAgroRange)
        {
            bAttackIfSeen = true;
            bFleeIfSeen = false;
        }
        else
        {
            bAttackIfSeen = false;
            bFleeIfSeen = false;
        }
    }

    /// <summary>
    /// Rotates the weapon to the aim, flips it and the sprite when crossing the vertical, and
    /// places it 0.25 units along the aim.
    /// </summary>
    private void SetWeaponPosition(Vector2 currentAimDirection)
    {
        // rotate around 360 degrees using euler angle to be corralled:
        Quaternion targetRot = Quaternion.Euler(0f, 0f, Mathf.Atan2(currentAimDirection.y, currentAimDirection.x) * Mathf.Rad2Deg);
        currentWeapon.transform.rotation = targetRot;

        // adjust projectile/bullet pivot to point properly
        float weaponRotation = currentWeapon.transform.rotation.eulerAngles.z;

        // Between 90 and 270 degrees the weapon points left; mirroring localScale.y keeps it
        // upright. bWeaponFacingRight stops the scale flipping again each call.
        if (90 < weaponRotation && weaponRotation < 270 && bWeaponFacingRight)
        {
            // reverse left to right
            Vector3 scaler = currentWeapon.transform.localScale;
            scaler.y *= -1;
            currentWeapon.transform.localScale = scaler;

            enemyView.flipX = true;

            bWeaponFacingRight = false;
        }
        else if(weaponRotation <= 90 || weaponRotation >= 270)
        {
            if(!bWeaponFacingRight)
            {
                // reverse left to right
                Vector3 scaler = currentWeapon.transform.localScale;
                scaler.y *= -1;
                currentWeapon.transform.localScale = scaler;

                enemyView.flipX = false;

                bWeaponFacingRight = true;
            }
        }
        // set its position to around the bandit
        currentWeapon.transform.position = transform.position + (Vector3)currentAimDirection * 0.25f;
    }
}
