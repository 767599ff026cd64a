/*
 * Integer stat asset, computed in float like BuffableFloat: the default times each active
 * multiplicative buff, plus the active additive buffs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BuffableInt", menuName = "Buffables/ BuffableInt")]
public class BuffableInt : Buffable<int, NumericBuff>
{
    protected override int BuffedValue(int defaultValue_)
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

        // The cast truncates toward zero: default 5 with ×1.5 and +0.8 gives 7.5 + 0.8 = 8.3,
        // returned as 8.
        return (int)(add + mult);
    }
}
