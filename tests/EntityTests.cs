/*
 * Tests EntityHealth and EntityKnockback on a started game. Damage must be blocked by
 * invincibility frames and by the invincible flag, and healing is capped at a maximum that a buff
 * raises. Death must be raised once with a short time freeze, and knockback must stop short of a
 * wall and ignore a second push too soon after the first.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class EntityTests : GameTest
{
    [Fact]
    public void HealthTakesDamageOutsideTheIframesAndHealsUpToTheBuffedMax()
    {
        EnterGame();
        EntityHealth health = Player.GetComponent<EntityHealth>();
        int damaged = 0;
        health.events.OnDamage.AddListener(() => damaged++);

        health.DealDamage(3);
        // The second hit falls inside the invincibility window, so only one counts: 10 - 3 = 7,
        // with a single OnDamage.
        health.DealDamage(3);
        Assert.Equal((7f, 1), (Health(Player), damaged));
        // After 121 frames the window is over, so only the isInvincible flag holds off the next
        // hit.
        Host.Frames(121);
        health.isInvincible = true;
        health.DealDamage(3);
        Assert.Equal((7f, 2), (Health(Player), damaged));

        health.Heal(100);
        Assert.Equal(10, Health(Player));
        // With the first scene buff active, the healing cap rises from 10 to 12.
        Scenes.Buffs[0].active = true;
        health.Heal(100);
        Assert.Equal(12, Health(Player));
    }

    [Fact]
    public void DeathIsRaisedOnceAndFreezesTimeForAMoment()
    {
        EnterGame();
        GameObject grunt = Spawn(Scenes.Grunt, 8, 8);
        Spawn(Scenes.Grunt, -8, 8);
        EntityHealth health = grunt.GetComponent<EntityHealth>();
        int deaths = 0;
        health.events.OnDeath.AddListener(() => deaths++);

        health.DealDamage(5);
        Assert.Equal(0, Health(grunt));
        // The second hit on a grunt already at 0 must not raise OnDeath again. A second grunt is
        // spawned so the kill does not clear the map.
        health.DealDamage(5);
        Assert.Equal(1, deaths);
        Assert.Equal(0, Time.timeScale);
        Host.Frames(17);
        Assert.Equal(0, Time.timeScale);
        Host.Frames(2);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KnockbackPushesStopsShortOfAWallAndDropsASecondPushInsideTheInterval()
    {
        EnterGame();
        EntityKnockback knockback = Player.GetComponent<EntityKnockback>();
        Host.Frames(12);

        knockback.ApplyKnockback(new Vector2(1, 0), 2);
        Assert.Equal(new Vector3(2, 0, 0), Player.transform.position);
        // The second push in the same frame is dropped. After 13 more frames a push of 3 from x 9
        // must end at 9.75, short of the wall.
        knockback.ApplyKnockback(new Vector2(1, 0), 2);
        Assert.Equal(new Vector3(2, 0, 0), Player.transform.position);

        Host.Frames(13);
        Player.transform.position = new Vector2(9, 0);
        knockback.ApplyKnockback(new Vector2(1, 0), 3);
        Assert.Equal(9.75f, Player.transform.position.x, 3);
    }
}
