/*
 * Tests the game's flow across scenes through its one GameManager. Play loads GameScene and the
 * player's death leads back to MainMenu. Killing a map's enemies raises the map level and rebuilds
 * the map behind a loading screen, escape toggles the pause through the time scale, and
 * LevelUpCheck turns experience into levels. The manager is taken from GameManager.instance, which
 * the tests expect to stay the same object across scene loads.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests : GameTest
{
    [Fact]
    public void PlayLoadsTheGameAndThePlayersDeathReturnsToTheMenu()
    {
        GameManager manager = GameManager.instance;
        EnterGame();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Same(Player, manager.Players.Single());

        Player.GetComponent<EntityHealth>().DealDamage(100);
        // Thirty frames after a fatal hit must cover both the death freeze and the load of the
        // menu.
        Host.Frames(30);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(manager.Players);
        Assert.Equal(1, Time.timeScale);

        // The menu's own GameManager is a second one and destroys itself.
        Assert.Contains("Duplicate Game Manager", output.ToString());
        Assert.Same(manager, GameManager.instance);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.GetComponent<GameManager>() != null);
    }

    [Fact]
    public void KillingTheEnemiesBringsTheNextMapLevel()
    {
        EnterGame();
        // Two grunts are spawned with the player far from both, so one kill leaves a single enemy
        // and the second kill clears the map.
        GameObject first = Spawn(Scenes.Grunt, 8, 8), second = Spawn(Scenes.Grunt, -8, 8);
        Player.transform.position = new Vector2(-8, -8);
        Host.Frames(1);

        first.GetComponent<EntityHealth>().DealDamage(10);
        // Thirty frames let the first grunt be destroyed and the one-enemy-left sound be posted on
        // the manager.
        Host.Frames(30);
        Assert.True(first == null);
        Assert.Contains("Wwise event Play_One_Enemy_Left posted on GameManager", output.ToString());

        second.GetComponent<EntityHealth>().DealDamage(10);
        Host.Frames(1);
        // The loading screen object is read from the screen field. It shows one frame after the
        // last kill and hides within 60 frames, by which time the new map has three enemies and
        // the player is back at the origin.
        GameObject screen = Host.Get<GameObject>(Object.FindObjectOfType<LoadingScreen>(), "screen");
        Assert.True(screen.activeSelf);
        Assert.Equal(2, GameManager.instance.currentMapLevel);
        Host.Frames(60);
        Assert.False(screen.activeSelf);
        Assert.Equal(3, Enemies.transform.childCount);
        Assert.Equal(Vector3.zero, Player.transform.position);

        // ResetLevel builds the same map level again.
        Object[] before = Enemies.transform.Cast<Object>().ToArray();
        GameManager.instance.ResetLevel();
        Host.Frames(40);
        Assert.Equal(2, GameManager.instance.currentMapLevel);
        Assert.Equal(3, Enemies.transform.childCount);
        Assert.All(before, enemy => Assert.True(enemy == null));
    }

    [Fact]
    public void EscapePausesAndUnpauses()
    {
        EnterGame();
        Assert.True(Program.Play("escape"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Program.Play("escape"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelUpCheckLevelsOnceACallAndCarriesTheRest()
    {
        Host.Frames(1);
        GameManager manager = GameManager.instance;
        int raised = 0;
        manager.events.OnLevelUp.AddListener(() => raised++);
        // Worked numbers from the asserts: 320 experience gives one level and leaves 170, so that
        // level cost 150. The next two calls together add one more level and leave 20, so one call
        // levels from 170 at a cost of 150 and the other finds too little.
        manager.experienceCounter = 320;

        manager.LevelUpCheck();
        Assert.Equal((170u, 1u, 1u, 1), (manager.experienceCounter, manager.currentLevel, manager.timesLeveled, raised));
        Assert.Contains("Player Leveled Up!", output.ToString());
        manager.LevelUpCheck();
        manager.LevelUpCheck();
        Assert.Equal((20u, 2u, 2), (manager.experienceCounter, manager.currentLevel, raised));
    }
}
