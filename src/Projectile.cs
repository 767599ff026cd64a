using System;
using UnityEngine;

/// <summary>
/// Flies at its velocity; damages the first entity it enters other than its shooter, ends on a wall,
/// and decays when its lifetime runs out.
/// </summary>
public class Projectile : MonoBehaviour
{
    [SerializeField] private float damage = 1f;
    [SerializeField] private float lifetime = 2f;

    [HideInInspector] public Vector2 velocity;
    // The shooter's transform
    [HideInInspector] public Transform parent;

    private float lifetimeEnd;

    [Serializable]
    public struct ProjectileEvents
    {
        public UnityEngine.Events.UnityEvent OnEntityHit;
        public UnityEngine.Events.UnityEvent OnTerrainHit;
        public UnityEngine.Events.UnityEvent OnDecay;
    }

    public ProjectileEvents events;

    void Start()
    {
        lifetimeEnd = Time.time + lifetime;
    }

    void Update()
    {
        transform.position += (Vector3)(velocity * Time.deltaTime);

        if (Time.time >= lifetimeEnd)
        {
            events.OnDecay.Invoke();
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        EntityHealth entityHealth = other.GetComponent<EntityHealth>();

        if (entityHealth != null && other.transform != parent)
        {
            entityHealth.DealDamage(damage);
            events.OnEntityHit.Invoke();
            Destroy(gameObject);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Walls"))
        {
            events.OnTerrainHit.Invoke();
            Destroy(gameObject);
        }
    }
}
