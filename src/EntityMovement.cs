using UnityEngine;

/// <summary>
/// Moves an entity through its Rigidbody2D, changing the velocity by at most acceleration a call
/// toward the target velocity, or by at most deceleration toward rest when there is no direction.
/// </summary>
public class EntityMovement : MonoBehaviour
{
    private Rigidbody2D entityRigidbody;

    private void Awake()
    {
        entityRigidbody = GetComponent<Rigidbody2D>();
    }

    public void MoveEntity(Vector3 direction, Vector3 targetVelocity, float acceleration, float deceleration)
    {
        bool stopping = MathLibrary.VectorMagnitude(direction) == 0;
        Vector2 target = stopping ? Vector2.zero : (Vector2)targetVelocity;
        float maxChange = stopping ? deceleration : acceleration;

        Vector2 change = target - entityRigidbody.velocity;
        if (MathLibrary.VectorMagnitude(change) > maxChange)
            change = change.normalized * maxChange;

        entityRigidbody.velocity += change;
    }
}
