/*
 * Asset describing one ammo type: base capacity, base pickup amount, and the pickup and UI
 * sprites.
 */
using UnityEngine;

[CreateAssetMenu]
public class AmmoDefinition : ScriptableObject
{
    public enum AmmoType
    {
        Assault,
        SMG,
        Shotgun
    }

    public uint baseMaxAmmo = 100;
    public uint basePickupAmount = 30;
    

    public Sprite collectibleSprite;
    public Sprite UISprite;
    public AmmoType ammoType;
}
