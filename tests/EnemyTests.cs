/*
 * Tests enemy behaviour on a started game whose own enemies were cleared. The grunt must chase and
 * shoot only while it can see the player, and a wall on the Walls layer must block that sight. The
 * bandit must move from patrol to attack, to flee and back to patrol, stop at walls and flee along
 * them. Enemies are spawned under the map's enemy parent and time runs through wait commands or
 * single frames, so each result follows from the positions set between those steps.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void GruntChasesAndShootsThePlayerItSeesAndStopsWhenItLeaves()
    {
        EnterGame();
        Player.transform.position = new Vector2(-8, 0);
        // The grunt at (-3, 0) has the player five units to its left; after 60 frames it must have
        // moved left and one point of damage must have left the player at 9.
        GameObject grunt = Spawn(Scenes.Grunt, -3, 0);
        Program.Play("wait 60");
        Assert.True(grunt.transform.position.x < -3.5f);
        Assert.Equal(9, Health(Player));

        // With the player moved far off, the first 60-frame wait gives the grunt time to stop;
        // across the second it must not move, and no projectile may remain.
        Player.transform.position = new Vector2(8, 8);
        Program.Play("wait 60");
        Vector3 stopped = grunt.transform.position;
        Program.Play("wait 60");
        Assert.Equal(stopped, grunt.transform.position);
        Assert.Equal(0, Count("Projectile"));
    }

    [Fact]
    public void AWallBetweenHidesThePlayerFromTheGrunt()
    {
        EnterGame();
        // The wall sits at x -5.5, halfway between grunt and player, one unit wide and four tall,
        // so the grunt must neither move nor fire.
        Scenes.Make("Wall", new Vector2(-5.5f, 0), null, "Untagged", "Walls").AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
        Player.transform.position = new Vector2(-8, 0);
        GameObject grunt = Spawn(Scenes.Grunt, -3, 0);
        Program.Play("wait 60");
        Assert.Equal(-3, grunt.transform.position.x);
        Assert.Equal(0, Count("Projectile"));
    }

    [Fact]
    public void BanditPatrolsAttacksFleesAndReturnsToPatrol()
    {
        EnterGame();
        Player.transform.position = new Vector2(-9, -9);
        // Out in the open, with no wall in reach of its patrol casts
        GameObject bandit = Spawn(Scenes.Bandit, 40, 40);
        BanditAI ai = bandit.GetComponent<BanditAI>();
        // The weapon is read from the bandit's currentWeapon field so that its OnShoot events can
        // be counted.
        GameObject weapon = Host.Get<GameObject>(ai, "currentWeapon");
        int shots = 0;
        weapon.GetComponent<WeaponInterface>().events.OnShoot.AddListener(() => shots++);
        Program.Play("wait 120");
        Assert.True(Vector3.Distance(bandit.transform.position, new Vector2(40, 40)) > 0.5f);

        // Seen on its left: it turns the weapon over and the sprite round, and shoots.
        Player.transform.position = bandit.transform.position + new Vector3(-5, 0, 0);
        // Three frames are enough for the bandit to notice a player five units to its left. Facing
        // left sets the weapon's y scale to -1 and flips the sprite.
        Program.Play("wait 3");
        Assert.Equal(BanditAI.BanditStates.Attack, ai.state);
        Assert.Equal(-1, weapon.transform.localScale.y);
        Assert.True(bandit.GetComponent<SpriteRenderer>().flipX);
        Program.Play("wait 130");
        Assert.True(shots > 0);

        Vector3 before = bandit.transform.position;
        // A player 1.5 units away is close enough to make the bandit flee; 40 frames later it must
        // be more than 2.5 units off.
        Player.transform.position = before + new Vector3(-1.5f, 0, 0);
        Program.Play("wait 20");
        Assert.Equal(BanditAI.BanditStates.Flee, ai.state);
        Program.Play("wait 40");
        Assert.True(Vector3.Distance(bandit.transform.position, Player.transform.position) > 2.5f);

        Player.transform.position = new Vector2(-9, -9);
        // Once the player is far away again, the bandit must return to patrol within two frames.
        Program.Play("wait 2");
        Assert.Equal(BanditAI.BanditStates.Patrol, ai.state);
    }

    [Fact]
    public void BanditPatrolStopsAtAWall()
    {
        EnterGame();
        Player.transform.position = new Vector2(-9, -9);
        // Starting at x 9, the bandit must cover more than two units in 600 frames yet never reach
        // x 10, where the test expects a wall.
        GameObject bandit = Spawn(Scenes.Bandit, 9, 0);
        float farthest = 0, travelled = 0;
        Vector3 last = bandit.transform.position;
        for (int i = 0; i < 600; i++)
        {
            Host.Frames(1);
            farthest = System.Math.Max(farthest, bandit.transform.position.x);
            travelled += Vector3.Distance(last, bandit.transform.position);
            last = bandit.transform.position;
        }
        Assert.True(travelled > 2);
        Assert.True(farthest < 10);
    }

    [Fact]
    public void BanditFleesAlongAWallRatherThanIntoIt()
    {
        EnterGame();
        Player.transform.position = new Vector2(7.5f, 3);
        // Fleeing from a player 1.5 units to its left would take the bandit toward larger x. The
        // check asks for more than 0.5 units of travel along y and less along x than along y.
        GameObject bandit = Spawn(Scenes.Bandit, 9, 3);
        Program.Play("wait 40");
        Vector3 moved = bandit.transform.position - new Vector3(9, 3, 0);
        Assert.Equal(BanditAI.BanditStates.Flee, bandit.GetComponent<BanditAI>().state);
        Assert.True(Mathf.Abs(moved.y) > 0.5f && Mathf.Abs(moved.x) < Mathf.Abs(moved.y));
    }
}
