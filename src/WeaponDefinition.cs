using UnityEngine;

/// <summary>
/// One weapon kind: how it fires, how fast, its kick and shake, and the projectile it spawns.
/// </summary>
[CreateAssetMenu]
public class WeaponDefinition : ScriptableObject
{
    public enum WeaponFireMode
    {
        SEMIAUTO,
        AUTO,
        BURST,
        STAGGERED
    }

    public WeaponFireMode weaponFireMode;
    // Triggers a second
    public float fireRate = 4f;
    public float weaponKickIntensity;
    public float weaponScreenShake;
    public int numProjectilesToFire = 1;
    // Seconds between the projectiles of a STAGGERED shot
    public float staggeredShootingFireRate = 0.1f;
    // Degrees across which projectiles spread
    public float fireSpreadAngle;

    public AmmoDefinition.AmmoType ammoType;
    public GameObject projectilePrefab;
    public float projectileSpeed = 10f;
}
