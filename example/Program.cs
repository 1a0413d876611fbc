using System;
using UnityEngine;

/// <summary> Starts the game: dotnet run --project example -- [Mission|Free|Classroom] [level] </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameRegime regime = args.Length > 0 ? (GameRegime)Enum.Parse(typeof(GameRegime), args[0], true) : GameRegime.Free;
        GameScene.Start(regime, args.Length > 1 ? int.Parse(args[1]) : 1);
        Console.WriteLine(Commands.Help);
        var commands = new Commands();
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(commands.Run(line));
    }
}
