/*
 * Parses typed console input and dispatches it to a matching command object. Text without the
 * prefix is ignored. Otherwise the prefix is stripped, the rest split on single spaces, the first
 * piece taken as the command word and the rest passed as arguments.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DeveloperConsole 
{
    // Prefix: the prefix to a command, which can be something like "/" or "~?"
    private readonly string prefix;

    // Commands is a list of all possible commands
    private readonly IEnumerable<ConsoleInterface> commands;

    public DeveloperConsole(string prefix, IEnumerable<ConsoleInterface> commands)
    {
        this.prefix = prefix;
        this.commands = commands;
    }
    public void ProcessCommand(string inputValue)
    {


        if (!inputValue.StartsWith(prefix)) { return; }

        inputValue = inputValue.Remove(0, prefix.Length);

        // Repeated spaces give empty pieces: "/level  next" yields the arguments "" and "next".
        string[] inputSplit = inputValue.Split(' ');

        string commandInput = inputSplit[0];

        string[] args = inputSplit.Skip(1).ToArray();
        
        ProcessCommand(commandInput, args);

    }
    

    public void ProcessCommand(string commandInput, string[] args)
    {
        foreach (var command in commands)
        {
            if (!commandInput.Equals(command.CommandWord, System.StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Commands sharing a word are tried in list order until one returns true. If none
            // does, the input is dropped without a message.
            if (command.Process(args))
            {
                return;
            }
        }
    }
}
