/*
 * Turns fire requests into shots according to the WeaponDefinition's fire mode. StartShooting is
 * the entry point for each request, StopShooting re-arms the single-press modes, and
 * fireRateCounter holds the earliest Time.time at which the next shot may fire. Each shot path
 * raises OnShoot, applies knockback through the holder's EntityKnockback, shakes the player camera
 * when enabled and calls FireProjectile. FireProjectile adds spread, spends ammo and spawns a
 * Projectile moving along the chosen direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponInterface : MonoBehaviour
{
    [System.Serializable]
    public struct AimingAndShootingEvents
    {
        public UnityEngine.Events.UnityEvent OnShoot;
    }

    [SerializeField] private PlayerInventory inventory;
    public WeaponDefinition weaponDefinition;
    private PositionPlayerCamera cameraPoint;
    private bool applyCameraShake;
    public Transform projectileStartingPoint;

    private float fireRateCounter = 0;
    private bool fireInputDownLastFrame = false;
    private bool currentlyShooting = false;

    public AimingAndShootingEvents events;

    public List<WeaponAttachment> weaponAttachments = new List<WeaponAttachment>();

    private void Start()
    {

    }

    public void StartShooting(Vector2 aimDir, GameObject weaponHolder)
    {
        // Camera shake is wired up only when a holder tagged Player shoots. The CameraPoint lookup
        // happens once and is cached, after which applyCameraShake stays true.
        if (cameraPoint == null && weaponHolder.tag == "Player")
        {
            cameraPoint = GameObject.FindGameObjectWithTag("CameraPoint").GetComponent<PositionPlayerCamera>();
            applyCameraShake = true;
        }

        // Fire modes not handled below fall through to default and fire nothing.
        switch (weaponDefinition.weaponFireMode)
        {
            default:
                break;

            case WeaponDefinition.WeaponFireMode.SEMIAUTO:
                // SEMIAUTO, BURST and STAGGERED also require fireInputDownLastFrame to be false,
                // so held input fires once until StopShooting clears it. AUTO keeps firing as long
                // as StartShooting keeps being called and the rate limit allows.
                if (CanShootFireRateLimit() && !fireInputDownLastFrame)
                {
                    // fireRate is in shots per second, so fireRate 4 at Time.time 10 blocks
                    // further shots until 10.25.
                    fireRateCounter = Time.time + 1f / weaponDefinition.fireRate;
                    fireInputDownLastFrame = true;
                    DoStandardShot(aimDir, weaponHolder);
                }

                break;

            case WeaponDefinition.WeaponFireMode.AUTO:
                if (CanShootFireRateLimit())
                {
                    fireRateCounter = Time.time + 1f / weaponDefinition.fireRate;
                    DoStandardShot(aimDir, weaponHolder);
                }

                break;

            case WeaponDefinition.WeaponFireMode.BURST:
                if (CanShootFireRateLimit() && !fireInputDownLastFrame)
                {
                    fireRateCounter = Time.time + 1f / weaponDefinition.fireRate;
                    fireInputDownLastFrame = true;
                    DoBurstShot(aimDir, weaponHolder);
                }

                break;

            case WeaponDefinition.WeaponFireMode.STAGGERED:
                if (CanShootFireRateLimit() && !fireInputDownLastFrame)
                {
                    fireRateCounter = Time.time + 1f / weaponDefinition.fireRate;
                    fireInputDownLastFrame = true;
                    StartCoroutine(DoShootStaggered(aimDir, weaponHolder));
                }

                break;
        }
    }

    public void StopShooting()
    {
        fireInputDownLastFrame = false;
    }

    private bool CanShootFireRateLimit()
    {
        if (Time.time >= fireRateCounter)
            return true;

        return false;
    }

    private void DoStandardShot(Vector2 aimDir, GameObject weaponHolder)
    {
        events.OnShoot.Invoke();

        // Knockback & shake effect
        weaponHolder.GetComponent<EntityKnockback>().ApplyKnockback(-aimDir, weaponDefinition.weaponKickIntensity);
        if (applyCameraShake)
            cameraPoint.EnableShakeEffect(weaponDefinition.weaponScreenShake);

        //Fire Projectile
        FireProjectile(aimDir, weaponHolder);
    }

    /// <summary>
    /// A burst raises OnShoot, knockback and shake once, then fires numProjectilesToFire
    /// projectiles in the same frame, each with its own spread and ammo use.
    /// </summary>
    private void DoBurstShot(Vector2 aimDir, GameObject weaponHolder)
    {
        events.OnShoot.Invoke();

        // Knockback & shake effect
        weaponHolder.GetComponent<EntityKnockback>().ApplyKnockback(-aimDir, weaponDefinition.weaponKickIntensity);
        if (applyCameraShake)
            cameraPoint.EnableShakeEffect(weaponDefinition.weaponScreenShake);

        //Fire projectiles
        for (int j = 0; j < weaponDefinition.numProjectilesToFire; j++)
            FireProjectile(aimDir, weaponHolder);
    }

    /// <summary>
    /// Fires numProjectilesToFire projectiles one at a time. Knockback is applied once at the
    /// start, each projectile gets its own OnShoot event and camera shake, and
    /// staggeredShootingFireRate scaled seconds pass between projectiles.
    /// </summary>
    IEnumerator DoShootStaggered(Vector2 aimDir, GameObject weaponHolder)
    {
        currentlyShooting = true;

        //Knockback effect
        weaponHolder.GetComponent<EntityKnockback>().ApplyKnockback(-aimDir, weaponDefinition.weaponKickIntensity);

        for (int i = 0; i < weaponDefinition.numProjectilesToFire; ++i)
        {
            //  Muzzle Flash
            events.OnShoot.Invoke();

            //  Camera Shake
            if (applyCameraShake)
                cameraPoint.EnableShakeEffect(weaponDefinition.weaponScreenShake);

            //Fire single projectile
            FireProjectile(aimDir, weaponHolder);

            //  Wait
            yield return new WaitForSeconds(weaponDefinition.staggeredShootingFireRate);
        }

        currentlyShooting = false;
    }

    void FireProjectile(Vector2 aimDir, GameObject weaponHolder)
    {
        // Ammo is decremented once per projectile, and only when an inventory is assigned, so a
        // burst of 5 spends 5 rounds.
        Vector2 dir;

        if(weaponDefinition.fireSpreadAngle != 0)
        {
            // Spread is uniform across the full fireSpreadAngle in degrees, centred on the aim, so
            // 10 gives an offset between -5 and 5 degrees. The offset is converted to radians
            // before it is passed to MathLibrary.VectorRotation2D.
            float randAngle = Random.Range(-(weaponDefinition.fireSpreadAngle / 2), (weaponDefinition.fireSpreadAngle / 2)) * Mathf.Deg2Rad;
            dir = MathLibrary.VectorRotation2D(aimDir, randAngle);
        }
        else
            dir = aimDir;


        //Decrement current ammo
        if (inventory != null)
            inventory.DecrementAmmo(weaponDefinition.ammoType);


        //Projectiles

        //Instantiate a projectile
        Vector2 spawnPos = projectileStartingPoint.position;

        // Fire Projectile
        GameObject proj = Instantiate(weaponDefinition.projectilePrefab, spawnPos, Quaternion.identity);
        // The prefab must carry a Projectile and a Collider2D, and the holder needs a Collider2D
        // for the self-collision ignore. The final rotation subtracts 90 degrees because Atan2
        // measures from the +x axis: dir (1,0) gives -90, which turns an upward-drawn sprite to
        // face right.
        Projectile p = proj.GetComponent<Projectile>();
        p.velocity = dir * weaponDefinition.projectileSpeed;

        // Set Projectile Origin
        p.parent = weaponHolder.transform;

        // Avoid Hitting Self
        Physics2D.IgnoreCollision(proj.GetComponent<Collider2D>(), weaponHolder.GetComponent<Collider2D>());

        // Rotate Projectile Sprite to match the velocity direction
        proj.transform.Rotate(0,0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90);
    }
}
