using UnityEngine;
using UnityEngine.Events;


[CreateAssetMenu(fileName = "New NumericBuff", menuName = "Buffs/ NumericBuff")]
public class NumericBuff : Buff
{

    // Type used in buffable application logic
    public enum NumericBuffType
    {
        Additive, 
        Multiplicative
    }

    // How the value will interact with others of that type
    [SerializeField] NumericBuffType buffType;
    /// <summary>
    /// Private setters leave the serialized fields as the only place these are set.
    /// </summary>
    public NumericBuffType BuffType { get => buffType; private set => buffType = value; }


    // The value of the buff
    [SerializeField] float value;
    /// <summary>
    /// For a multiplicative buff, 1 leaves the result unchanged and 0 zeroes the base.
    /// </summary>
    public float Value { get => value; private set => this.value = value; }
}
