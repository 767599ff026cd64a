/*
 * Tests drive the game's developer console through StandIn.Host and the GameTest helpers
 * (EnterGame, Player, Enemies, output). The first test opens the console with the back-quote key,
 * submits command lines through Program.Submit, and checks how each command changes the game, the
 * scene, time and the cursor. The second test builds a DeveloperConsole by hand with counting
 * commands to check how it picks which command handles a line.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConsoleTests : GameTest
{
    [Fact]
    public void ConsoleKeyOpensAndEachCommandDoesItsWork()
    {
        EnterGame();
        // Holding the key for one frame opens the console, which pauses time and shows the cursor;
        // the first submission after that resumes time and hides the cursor again.
        Host.Hold(KeyCode.BackQuote);
        Host.Frames(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);

        Assert.True(Program.Submit("/log hello there"));
        Assert.Contains("hello there", output.ToString());
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);

        Assert.True(Program.Submit("/help"));
        Assert.Contains("/isinvincible <bool>", output.ToString());

        Assert.True(Program.Submit("/isinvincible true"));
        Assert.True(Player.GetComponent<EntityHealth>().isInvincible);
        // An argument that does not parse, and a missing argument, are still accepted but leave
        // invincibility on; only "0" turns it off.
        Assert.True(Program.Submit("/isinvincible maybe"));
        Assert.True(Program.Submit("/isinvincible"));
        Assert.True(Player.GetComponent<EntityHealth>().isInvincible);
        Assert.True(Program.Submit("/isinvincible 0"));
        Assert.False(Player.GetComponent<EntityHealth>().isInvincible);

        Assert.True(Program.Submit("/level 3"));
        Assert.Equal(3, GameManager.instance.currentMapLevel);
        // Moving to level 3 leaves four enemies under the Enemies object straight away.
        Assert.Equal(4, Enemies.transform.childCount);

        // A line without the slash prefix, a level that is not a number and an unknown command
        // word are all accepted, but none of them changes the level or pauses time.
        Assert.True(Program.Submit("level 5"));
        Assert.True(Program.Submit("/level five"));
        Assert.True(Program.Submit("/teleport 5"));
        Assert.Equal(3, GameManager.instance.currentMapLevel);
        Assert.Equal(1, Time.timeScale);

        Assert.True(Program.Submit("/level next"));
        Assert.Equal(4, GameManager.instance.currentMapLevel);
        // The fifth enemy for level 4 appears only after frames have run.
        Host.Frames(40);
        Assert.Equal(5, Enemies.transform.childCount);

        GameObject player = Player;
        Assert.True(Program.Submit("/changescene GameScene"));
        // The old player is gone once the scene reloads, so it compares equal to null.
        Assert.True(player == null);
        Assert.True(Program.Submit("/changescene MainMenu"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Once the main menu is loaded, a fresh invincibility command refuses its argument.
        Assert.False(new IsInvincibleCommand().Process(new[] { "true" }));
    }

    private sealed class Command : ConsoleCommand
    {
        private readonly bool accepts;
        public int calls;

        public Command(string word, bool accepts)
        {
            commandWord = word;
            this.accepts = accepts;
        }

        public override bool Process(string[] args)
        {
            calls++;
            return accepts;
        }
    }

    [Fact]
    public void ConsoleTriesTheNextCommandWithTheWordUntilOneTakesIt()
    {
        // The words differ only in case, so matching ignores case.
        Command refuses = new Command("go", false), takes = new Command("GO", true), after = new Command("go", true);
        new DeveloperConsole("~?", new List<ConsoleInterface> { refuses, takes, after }).ProcessCommand("~?go now");
        // The command that refuses is asked first and the one that accepts is asked next; the last
        // is never called because dispatch stops at the first command that returns true.
        Assert.Equal((1, 1, 0), (refuses.calls, takes.calls, after.calls));
    }
}
