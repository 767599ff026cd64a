using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's ammo of each kind, starting at its definition's cap.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    [SerializeField] private List<AmmoDefinition> ammoDefinitions;

    private Dictionary<AmmoDefinition.AmmoType, uint> ammo = new Dictionary<AmmoDefinition.AmmoType, uint>();

    private void Awake()
    {
        foreach (AmmoDefinition definition in ammoDefinitions)
            ammo[definition.ammoType] = definition.baseMaxAmmo;
    }

    public uint GetAmmo(AmmoDefinition.AmmoType ammoType)
    {
        return ammo.TryGetValue(ammoType, out uint count) ? count : 0;
    }

    /// <summary>
    /// Takes one round, never below zero.
    /// </summary>
    public void DecrementAmmo(AmmoDefinition.AmmoType ammoType)
    {
        if (GetAmmo(ammoType) > 0)
            ammo[ammoType]--;
    }
}
