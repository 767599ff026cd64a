/*
 * Pushes an entity by setting its transform directly, at most once per knockbackInterval seconds.
 * The push covers dir times intensity. A raycast against the canCollideWith layers shortens it to
 * stop a quarter unit before the first hit.
 */
using System;
using UnityEngine;

public class EntityKnockback : MonoBehaviour
{
    private Rigidbody2D entityRigidbody;

    private bool applyKnockback = false;
    private Vector2 knockbackVelocity;
    private float lastKnockback = 0f;
    [SerializeField] private float knockbackInterval;

    [SerializeField] LayerMask canCollideWith;

    [Serializable]
    public struct EntityKnockbackEvents{
        public UnityEngine.Events.UnityEvent OnKnockBack;
    }

    public EntityKnockbackEvents events;

    private void Awake() {
        entityRigidbody = GetComponent<Rigidbody2D>();
    }


    public void ApplyKnockback(Vector2 dir, float knockbackIntensity)
    {
        knockbackVelocity = dir * knockbackIntensity;

        if (Time.time - lastKnockback < knockbackInterval)
        {
            return;
        }

        DoKnockback();
        lastKnockback = Time.time;
        
    }

    private void DoKnockback()
    {
        
        Vector2 origin = transform.position;
        Vector2 targetPos = origin + knockbackVelocity;
        Vector2 direction = (targetPos - origin).normalized;
        // Example: dir (1,0) with intensity 3 and a wall 2 units away ends 1.75 units from the
        // start.
        float distance = (targetPos - origin).magnitude;

        RaycastHit2D result = Physics2D.Raycast(transform.position, knockbackVelocity.normalized, distance, canCollideWith);
        
        if (result)
        {
            targetPos = result.point + direction * -0.25f;
        }

        transform.position = targetPos;

        events.OnKnockBack.Invoke();
    }
}
