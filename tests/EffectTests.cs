using StandIn;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

public class EffectTests : GameTest
{
    [Fact]
    public void ChestSpawnsItsItemPostsItsSoundAndGoes()
    {
        EnterGame();
        ChestInteractions chest = Object.FindObjectOfType<ChestInteractions>();
        // Putting the player at (4, 4) for a single frame is enough for the chest to open.
        Player.transform.position = new Vector2(4, 4);
        Host.Frames(1);
        Assert.True(chest == null);
        Assert.Equal(1, Named("Buff Pickup"));
        Assert.Contains("Wwise event Play_Chest_Open posted on Chest", output.ToString());
    }

    [Fact]
    public void DamageFlashesTheSpriteAndPulsesTheAberrationThenRestoresThem()
    {
        EnterGame();
        SpriteRenderer view = Player.GetComponent<SpriteRenderer>();
        Sprite original = view.sprite;
        Object.FindObjectOfType<Volume>().profile.TryGet(out ChromaticAberration aberration);
        Object.FindObjectOfType<Volume>().profile.TryGet(out Bloom bloom);
        Assert.Equal((0f, 0.5f), (aberration.intensity.value, bloom.intensity.value));

        Player.GetComponent<EntityHealth>().DealDamage(1);
        // After eight frames the pulse peaks at 1 and 2. By 48 frames both are back at rest while
        // the sprite is still swapped, and by 148 frames the original sprite is back.
        Host.Frames(8);
        Assert.Equal(1, aberration.intensity.value, 2);
        Assert.Equal(2, bloom.intensity.value, 2);
        Host.Frames(40);
        Assert.Equal(0, aberration.intensity.value, 2);
        Assert.Equal(0.5f, bloom.intensity.value, 2);
        Assert.NotSame(original, view.sprite);
        Host.Frames(100);
        Assert.Same(original, view.sprite);
    }

    [Fact]
    public void LightPulsesWithinItsRangeAndShadowsFollowVisibility()
    {
        EnterGame();
        Light2D light = Object.FindObjectOfType<Light2D>();
        float brightest = 0, dimmest = 1;
        // Samples 360 frames to find the lowest and highest intensity. The last reading must sit
        // below the peak, so the light has to be moving rather than resting at its top.
        for (int i = 0; i < 360; i++)
        {
            Host.Frames(1);
            brightest = System.Math.Max(brightest, light.intensity);
            dimmest = System.Math.Min(dimmest, light.intensity);
        }
        Assert.InRange(dimmest, 0.3f, 0.31f);
        Assert.InRange(brightest, 0.55f, 0.8f);
        Assert.True(light.intensity < brightest - 0.05f);

        ShadowCaster2D shadow = Object.FindObjectOfType<ShadowCaster2D>();
        Assert.True(shadow.enabled);
        // Moving the caster far out to (50, 50) must switch it off within one frame.
        shadow.transform.position = new Vector2(50, 50);
        Host.Frames(1);
        Assert.False(shadow.enabled);
    }

    [Fact]
    public void HeaderObjectsAreRemovedWithTheirCleaner()
    {
        // The headers are counted before any frame runs; one frame then removes both headers along
        // with their cleaner.
        Program.Play("play");
        Assert.Equal(1, Named("---- Player ----"));
        Host.Frames(1);
        Assert.Equal(0, Named("---- Player ----") + Named("---- Level ----") + Named("Header Cleaner"));
    }
}
