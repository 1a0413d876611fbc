/*
 * Reads an optional regime and level from the command line, builds and starts the game scene, then
 * feeds each line of standard input to Commands and prints what it returns until input ends.
 */
using System;
using UnityEngine;

/// <summary> Starts the game: dotnet run --project example -- [Mission|Free|Classroom] [level] </summary>
public static class Program
{
    const string Usage = "usage: dotnet run --project example -- [Mission|Free|Classroom] [level]";

    public static int Main(string[] args)
    {
        GameRegime regime = GameRegime.Free;
        int level = 1;
        string wrong = null;
        // The regime is matched ignoring case and must be a declared member. IsDefined rejects
        // numbers such as "7", which Enum.TryParse accepts.
        if (args.Length > 0 && !(Enum.TryParse(args[0], true, out regime) && Enum.IsDefined(regime))) wrong = "no regime " + args[0];
        else if (args.Length > 1 && !int.TryParse(args[1], out level)) wrong = args[1] + " is not a level";
        if (wrong != null)
        {
            Console.WriteLine(wrong + "\n" + Usage);
            // Exit code 1 for bad arguments; 0 once input ends.
            return 1;
        }
        GameScene.Start(regime, level);
        Console.WriteLine(Commands.Help);
        var commands = new Commands();
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(commands.Run(line));
        return 0;
    }
}
