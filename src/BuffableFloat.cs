/*
 * Float stat asset whose value is its default multiplied by every active multiplicative buff, plus
 * the sum of active additive buffs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BuffableFloat", menuName = "Buffables/ BuffableFloat")]
public class BuffableFloat : Buffable<float, NumericBuff>
{
    protected override float BuffedValue(float defaultValue_)
    {
        float mult = defaultValue_;
        float add = 0;

        foreach (NumericBuff b in applicableBuffs)
        {
            if (b.active)
            {
                if (b.BuffType == NumericBuff.NumericBuffType.Additive)
                {
                    add += b.Value;
                }
                else
                {
                    mult *= b.Value;
                }
            }
        }

        // Example: default 10 with active ×2 and +3 gives 10×2 + 3 = 23. With no active buffs the
        // default comes back unchanged.
        return add + mult;
    }
}
