using UnityEngine;

/// <summary>
/// Once given a target, turns the weapon to it each frame and pulls and releases the trigger, so
/// every fire mode fires at its fire rate.
/// </summary>
public class EnemyShooting : MonoBehaviour
{
    [SerializeField] private WeaponInterface weapon;

    private Transform target;

    void Update()
    {
        if (target == null)
            return;

        Vector2 aimDir = (target.position - transform.position).normalized;
        weapon.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(aimDir.y, aimDir.x) * Mathf.Rad2Deg);
        weapon.StartShooting(aimDir, gameObject);
        weapon.StopShooting();
    }

    public void EnableEnemyShooting(Transform target)
    {
        this.target = target;
    }

    public void DisableEnemyShooting()
    {
        target = null;
    }
}
