/*
 * Console command "help" that logs one usage line per command. It ignores its arguments and always
 * returns true, so no later command with the same word runs.
 */
using UnityEngine;

public class HelpCommand : ConsoleCommand
{
    public HelpCommand()
    {
        this.commandWord = "help";
    }

    public override bool Process(string[] args)
    {
        Debug.Log("\n/level <int> : brings the user to the indicated map level (must enter a valid level number)");
        Debug.Log("\n/level next : brings the user to the next map level");
        Debug.Log("\n/changescene <string> :  changes the scene to the desired scene (currently only either GameScene or MainMenu)");
        Debug.Log("\n/log <string> : logs a string in the console");
        Debug.Log("\n/isinvincible <bool> : makes player invincible/vulnerable.");
        return true;
    }
}
