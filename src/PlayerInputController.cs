/*
 * Samples movement axes, the space and back quote key presses, the left mouse button and the
 * mouse's world point once per Update.
 */
using UnityEngine;

/// <summary>
/// Reads the player's input once a frame for the other player scripts.
/// </summary>
public class PlayerInputController : MonoBehaviour
{
    public Vector2 movementDir { get; private set; }
    public bool abilityTrigger { get; private set; }
    public bool consoleInput { get; private set; }
    public bool fireInput { get; private set; }
    public Vector3 mouseWorldPosition { get; private set; }

    void Update()
    {
        movementDir = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        abilityTrigger = Input.GetKeyDown(KeyCode.Space);
        consoleInput = Input.GetKeyDown(KeyCode.BackQuote);
        fireInput = Input.GetMouseButton(0);
        // Camera.main must exist, so this needs a camera tagged MainCamera.
        mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
