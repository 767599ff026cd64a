using UnityEngine;

/// <summary>
/// Moves the player toward the movement input each frame, unless disabled (e.g. during a dash).
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private float movementSpeed = 5f;
    [SerializeField] private float acceleration = 1f;
    [SerializeField] private float deceleration = 1f;

    private PlayerInputController playerInput;
    private EntityMovement entityMovement;
    private bool movementEnabled = true;

    void Start()
    {
        playerInput = GetComponent<PlayerInputController>();
        entityMovement = GetComponent<EntityMovement>();
    }

    void Update()
    {
        // While disabled the velocity is left alone, so a dash's velocity stands.
        if (!movementEnabled)
            return;

        Vector2 direction = playerInput.movementDir.normalized;
        entityMovement.MoveEntity(direction, direction * movementSpeed, acceleration, deceleration);
    }

    public void EnableMovement()
    {
        movementEnabled = true;
    }

    public void DisableMovement()
    {
        movementEnabled = false;
    }
}
