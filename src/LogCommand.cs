/*
 * Console command "log" that logs its arguments joined by single spaces.
 */
using UnityEngine;

public class LogCommand : ConsoleCommand
{
   public LogCommand(){
       commandWord = "log";
   }

    public override bool Process(string[] args)
    {
        Debug.Log(string.Join(" ", args));
        return true;
    }

}
