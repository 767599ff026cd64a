using UnityEngine;

/// <summary>
/// Puts the crosshair under the mouse, turns the weapon toward it and pulls the trigger while fire
/// is held; releasing fire releases the trigger, so single-shot modes fire once a pull.
/// </summary>
public class PlayerAimingAndShooting : MonoBehaviour
{
    [SerializeField] private WeaponInterface weapon;
    [SerializeField] private Transform crosshair;

    private PlayerInputController playerInput;
    private bool aimingAndShootingEnabled = true;

    void Start()
    {
        playerInput = GetComponent<PlayerInputController>();
    }

    void Update()
    {
        if (!aimingAndShootingEnabled)
            return;

        Vector3 aimPoint = playerInput.mouseWorldPosition;
        aimPoint.z = 0;
        crosshair.position = aimPoint;

        Vector2 aimDir = (aimPoint - transform.position).normalized;
        weapon.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(aimDir.y, aimDir.x) * Mathf.Rad2Deg);

        if (playerInput.fireInput)
            weapon.StartShooting(aimDir, gameObject);
        else
            weapon.StopShooting();
    }

    public void EnableAimingAndShooting()
    {
        aimingAndShootingEnabled = true;
    }

    /// <summary>
    /// Releases the trigger and ignores input until enabled again.
    /// </summary>
    public void DisableAimingAndShooting()
    {
        aimingAndShootingEnabled = false;
        weapon.StopShooting();
    }
}
