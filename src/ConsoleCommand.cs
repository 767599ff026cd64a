using UnityEngine;

/// <summary>
/// Base for console commands; Process returning false lets the console try the next command with
/// the same word.
/// </summary>
public abstract class ConsoleCommand : ConsoleInterface
{
    // Command to be typed for object to do something
    [SerializeField] protected string commandWord = string.Empty;

    // Check if the command is the right command and if so process it not if not
    public abstract bool Process(string[] args);

    // Command Word of the command, ex: "changescene" or "help"
    public string CommandWord {get {return commandWord;}}
}
