/*
 * Console command "isinvincible" that sets EntityHealth.isInvincible on the first object tagged
 * Player. Case-insensitively, true or 1 turns invincibility on and false or 0 turns it off. A
 * missing argument, no player, or any other value returns false.
 */
using UnityEngine;

public class IsInvincibleCommand : ConsoleCommand
{
    public IsInvincibleCommand()
    {
        this.commandWord = "isinvincible";
    }

    public override bool Process(string[] args)
    {
        var playerObjs = GameObject.FindGameObjectsWithTag("Player");
        GameObject playerObj = playerObjs.Length > 0 ? playerObjs[0] : null;
        if (args.Length == 0)
        {
            // Tell user that the command needs an arg.
            Debug.Log("usage: /isinvincible <bool>");

            return false;
        }

        // With no player in the scene, such as the main menu, nothing is set and failure is reported.
        else if (playerObj == null)
        {
            return false;
        }

        else if (args[0].Equals("true", System.StringComparison.OrdinalIgnoreCase))
        {

            playerObj.GetComponent<EntityHealth>().isInvincible = true;
            return true;
        }

        else if (args[0].Equals("false", System.StringComparison.OrdinalIgnoreCase))
        {

            playerObj.GetComponent<EntityHealth>().isInvincible = false;
            return true;
        }

        else if (args[0].Equals("1", System.StringComparison.OrdinalIgnoreCase))
        {
            playerObj.GetComponent<EntityHealth>().isInvincible = true;
            return true;
        }

        else if (args[0].Equals("0", System.StringComparison.OrdinalIgnoreCase))
        {
            playerObj.GetComponent<EntityHealth>().isInvincible = false;
            return true;
        }

        // Values such as "yes" or "2" reach here, leaving invincibility unchanged.
        return false;


    }
}
