/*
 * Console command "level". "next" advances through GameManager. A number sets that level on the
 * scene's LevelGenerator, but only while the active scene is the game scene.
 */
using UnityEngine;

public class LevelCommand : ConsoleCommand
{
    private LevelGenerator levelGen;
    public LevelCommand()
    {
        this.commandWord = "level" ;
    }

    public override bool Process(string[] args)
    {
        if (args.Length == 0)
        {
            return false;
        }

        if (args[0].Equals("next", System.StringComparison.OrdinalIgnoreCase))
        {
            GameManager.instance.NextLevel();
            
            return true;
        }


        bool valid = float.TryParse(args[0], out float f);

        if (!valid)
        {
            return false;
        }


        levelGen = GameObject.FindObjectOfType<LevelGenerator>();

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameManager.Scene.GameScene.ToString())
        {
            // The argument parses as a float and is truncated, so "3.7" selects level 3.
            levelGen.SetLevel((int)f);
            return true;       
        }

        return false;
    }
}
