/*
 * Console command "changescene" that matches its first argument case-insensitively. GameScene
 * loads the game scene and MainMenu returns to the menu.
 */
using UnityEngine;

public class ChangeSceneCommand : ConsoleCommand
{
    public ChangeSceneCommand()
    {
        this.commandWord = "changescene";
    }

    public override bool Process(string[] args)
    {
        if (args.Length == 0)
        {
            return false;
        }

        if (args[0].Equals("GameScene", System.StringComparison.OrdinalIgnoreCase))
        {
            GameManager.instance.ChangeScene(GameManager.Scene.GameScene);
            return true;
        }
        else if (args[0].Equals("MainMenu", System.StringComparison.OrdinalIgnoreCase))
        {
            GameManager.instance.ReturnToMenu();
            return true;
        }
        // A missing or unknown name returns false, so DeveloperConsole goes on to other commands
        // with the same word.
        return false;
    }
}
