/*
 * Tests the game's data assets and helpers: buffable values combined with their numeric buffs, a
 * buff's event and the reset through GameManager, the volume commands reaching their Wwise game
 * parameters, and the MathLibrary vector functions. Buffs and buffables are built fresh with
 * ScriptableObject.CreateInstance, with their fields filled through Host, while the buff event
 * test takes the registered scene buffs. Each test starts from the main menu that GameTest loads.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using Xunit;

public class AssetTests : GameTest
{
    /// <summary>
    /// Builds a buff of the given kind and amount; active decides whether a buffable counts it.
    /// </summary>
    private static NumericBuff Buff(NumericBuff.NumericBuffType type, float value, bool active)
    {
        NumericBuff buff = ScriptableObject.CreateInstance<NumericBuff>();
        Host.Set(buff, "buffType", type);
        Host.Set(buff, "value", value);
        buff.active = active;
        return buff;
    }

    /// <summary>
    /// Builds a buffable from a default and its applicable buffs; the buffs are copied into a new
    /// list, so the array passed in is not the one stored.
    /// </summary>
    private static T Buffable<T, V>(V defaultValue, params NumericBuff[] buffs) where T : Buffable<V, NumericBuff>, new()
    {
        T buffable = ScriptableObject.CreateInstance<T>();
        Host.Set(buffable, "defaultValue", defaultValue);
        Host.Set(buffable, "applicableBuffs", new List<NumericBuff>(buffs));
        return buffable;
    }

    [Fact]
    public void BuffablesScaleThenAddTheirActiveBuffs()
    {
        NumericBuff times = Buff(NumericBuff.NumericBuffType.Multiplicative, 1.5f, true);
        NumericBuff plus = Buff(NumericBuff.NumericBuffType.Additive, 2, true);
        NumericBuff inactive = Buff(NumericBuff.NumericBuffType.Additive, 100, false);

        // Multiplication comes before addition: 10 × 1.5 + 2 = 17, and with 20 passed in, 20 × 1.5
        // + 2 = 32. The inactive +100 counts in neither, and DefaultValue stays at 10.
        BuffableFloat buffableFloat = Buffable<BuffableFloat, float>(10f, times, plus, inactive);
        Assert.Equal(17f, buffableFloat.Get());
        Assert.Equal(32f, buffableFloat.Get(20f));
        Assert.Equal(10f, buffableFloat.DefaultValue);

        // For the int buffable, 10 × 1.25 = 12.5, which must come out as 12; the inactive buff
        // again adds nothing.
        BuffableInt buffableInt = Buffable<BuffableInt, int>(10, Buff(NumericBuff.NumericBuffType.Multiplicative, 1.25f, true), inactive);
        Assert.Equal(12, buffableInt.Get());
    }

    [Fact]
    public void ApplyBuffRunsItsActionsAndResetBuffsDeactivatesAll()
    {
        NumericBuff buff = Scenes.Buffs[0];
        int applied = 0;
        Host.Get<UnityEvent>(buff, "OnApplyBuff").AddListener(() => applied++);
        buff.ApplyBuff();
        Assert.Equal(1, applied);

        // Every scene buff is switched on first, so ResetBuffs has each one to turn off.
        Scenes.Buffs.ForEach(b => b.active = true);
        GameManager.instance.ResetBuffs();
        Assert.All(Scenes.Buffs, b => Assert.False(b.active));
    }

    [Fact]
    public void VolumeSlidersSetTheirRtpcs()
    {
        // Each command names a slider and a value, and the test needs Play to return true for each
        // one.
        Assert.True(Program.Play("volume master 0.25"));
        Assert.True(Program.Play("volume music 0.5"));
        Assert.True(Program.Play("volume sfx 0.75"));
        Assert.Equal(0.25f, Object.FindObjectOfType<SetMasterVolumeRTPC>().MasterVolumeRTPC.GetGlobalValue());
        Assert.Equal(0.5f, Object.FindObjectOfType<SetMusicVolumeRTPC>().MusicVolumeRTPC.GetGlobalValue());
        Assert.Equal(0.75f, Object.FindObjectOfType<SetSFXVolumeRTPC>().SFXVolumeRTPC.GetGlobalValue());
    }

    [Fact]
    public void MathLibraryMeasuresReflectsAndRotates()
    {
        // Expected values are 5 for the 3-4-5 triangle, √(1 + 4 + 4) = 3, and dot products 1·3 +
        // 2·4 = 11 and 4 + 10 + 18 = 32.
        Assert.Equal(5, MathLibrary.VectorMagnitude(new Vector2(3, 4)));
        Assert.Equal(3, MathLibrary.VectorMagnitude(new Vector3(1, 2, 2)));
        Assert.Equal(11, MathLibrary.DotProductWithoutDiffAngle(new Vector2(1, 2), new Vector2(3, 4)));
        Assert.Equal(32, MathLibrary.DotProductWithoutDiffAngle(new Vector3(1, 2, 3), new Vector3(4, 5, 6)));
        Assert.Equal(90, MathLibrary.AngleBetweenVectors(new Vector2(2, 0), new Vector2(0, 3)), 3);
        Assert.Equal(45, MathLibrary.AngleBetweenVectors(new Vector3(1, 0, 0), new Vector3(1, 1, 0)), 3);
        // Reflection negates the part along the normal, so (1, -1) over the up normal gives (1, 1)
        // and (1, 2, 3) over the x normal gives (-1, 2, 3). A quarter turn of (1, 0), given in
        // radians, lands on (0, 1) to five places.
        Assert.Equal(new Vector2(1, 1), MathLibrary.ReflectVectorAcrossNormal(new Vector2(1, -1), new Vector2(0, 1)));
        Assert.Equal(new Vector3(-1, 2, 3), MathLibrary.ReflectVectorAcrossNormal(new Vector3(1, 2, 3), new Vector3(1, 0, 0)));
        Vector2 turned = MathLibrary.VectorRotation2D(new Vector2(1, 0), 90 * MathLibrary.DegToRad);
        Assert.Equal(0, turned.x, 5);
        Assert.Equal(1, turned.y, 5);
    }
}
