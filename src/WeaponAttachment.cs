/*
 * Asset type, creatable from the Create menu, that stores four float buff values for fire rate,
 * accuracy, projectile damage and projectile velocity.
 */
using UnityEngine;

[CreateAssetMenu]
public class WeaponAttachment : ScriptableObject
{
    public float fireRateBuff;
    public float weaponAccuracyBuff;
    public float projectileDamageBuff;
    public float projectileVelocityBuff;
}
