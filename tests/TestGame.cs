using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Starts the example's game scene fresh for each test and types commands into it </summary>
public abstract class TestGame
{
    protected readonly Commands commands = new Commands();

    protected TestGame()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "farm-tests-" + Environment.ProcessId + ".json");
        PlayerPrefs.DeleteAll();
    }

    /// <summary> As a new run of the program: the engine and the player's statics as at start; saves stay </summary>
    protected static void NewRun(GameRegime regime, int level = 1)
    {
        Host.Reset();
        foreach (string name in new[] { "GoldChanged", "FuelChanged", "DurabilityChanged" })
            typeof(PlayerData).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        PlayerData.instance = new PlayerData();
        PlayerData.Gold = 300;
        PlayerData.Fuel = PlayerData.MaxFuel = PlayerData.Durability = PlayerData.MaxDurability = 100;
        PlayerData.steeringType = PlayerData.tutorialCompleted = PlayerData.tutorialTimberCompleted = PlayerData.tutorialTowCompleted = 0;
        PlayerData.highestLevel = 1;
        GameScene.Start(regime, level);
    }

    protected string Run(params string[] lines)
    {
        return string.Concat(lines.Select(commands.Run));
    }

    protected static string Screen => Commands.Screen();

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static GameManager Game => GameManager.instance;
}
