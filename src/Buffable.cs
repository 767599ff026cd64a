using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// T is the stored value type and S the buff type kept in applicableBuffs.
/// </summary>
public abstract class Buffable<T, S> : ScriptableObject //Can hold any kind of buffables (see BuffableFloat for additive or Mult. buff application)
{
    [SerializeField] protected T defaultValue;

    // Each buff has its own buff application logic depending on its type and values
    protected abstract T BuffedValue(T defaultValue_);

    // Returns the default value of the buffable
    public T DefaultValue { get => defaultValue; private set => defaultValue = value; }

    // Returns a buffed value based on default value and buff application logic
    public T Get() { return BuffedValue(defaultValue); } // for no param buffables or mult buffables
    /// <summary>
    /// Ignores the stored default and applies the active buffs to the given base instead.
    /// </summary>
    public T Get(T defaultValue_) { return BuffedValue(defaultValue_); } // for additive buffs

    // Applicable buffs of the given type
    [SerializeField] protected List<S> applicableBuffs = new List<S>();
}
