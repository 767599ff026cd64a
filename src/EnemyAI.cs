using UnityEngine;

/// <summary>
/// Chases its target once given one and slows to a stop when it is taken away. Reports the enemy's
/// death to the GameManager and removes the enemy.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    [SerializeField] private float movementSpeed = 2f;
    [SerializeField] private float acceleration = 0.1f;
    [SerializeField] private float deceleration = 0.1f;

    private EntityMovement entityMovement;
    private Transform target;
    // Set by the first target; until then the body is left to whatever else moves it
    private bool movementStarted = false;

    private void Awake()
    {
        entityMovement = GetComponent<EntityMovement>();
        GetComponent<EntityHealth>().events.OnDeath.AddListener(OnDeath);
    }

    void Update()
    {
        if (!movementStarted)
            return;

        Vector3 direction = target != null ? (target.position - transform.position).normalized : Vector3.zero;
        entityMovement.MoveEntity(direction, direction * movementSpeed, acceleration, deceleration);
    }

    public void EnableEnemyMovement(Transform target)
    {
        this.target = target;
        movementStarted = true;
    }

    public void DisableEnemyMovement()
    {
        target = null;
    }

    /// <summary>
    /// The enemy is still under the enemy parent while the GameManager counts.
    /// </summary>
    private void OnDeath()
    {
        GameManager.instance.EnemyDied();
        Destroy(gameObject);
    }
}
