/*
 * Keeps the player's progress in two layers: static fields for the current run's settings and
 * counters, and list fields on the single static instance. Setting Gold, Fuel or Durability raises
 * the matching event, and Fuel and Durability also write the new value into the car that
 * GameManager reports as current, through Changed. SaveData writes gold, the highest level, the
 * tutorial flags and the car, trailer and field lists as one JSON string under one PlayerPrefs
 * key, and the steering type under its own key. LoadData reads them back, while missionLevel,
 * GameRegime, the static fuel and durability and the Max values are never saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary> The player's progress: statics for this run, the instance's lists saved between runs </summary>
public class PlayerData
{
    /// <summary>
    /// LoadData replaces this instance's lists, but the instance itself stays the same object for
    /// the whole run.
    /// </summary>
    public static PlayerData instance = new PlayerData();

    public static GameRegime GameRegime;
    public static int steeringType;
    public static int tutorialCompleted;
    public static int tutorialTimberCompleted;
    public static int tutorialTowCompleted;
    public static int missionLevel = 1;
    public static int highestLevel = 1;

    public static event Action GoldChanged;
    public static event Action FuelChanged;
    public static event Action DurabilityChanged;

    static int gold = 300;
    public static int Gold
    {
        get { return gold; }
        // GoldChanged fires on every assignment, even when the value is the same, including the
        // one in LoadData.
        set { gold = value; if (GoldChanged != null) GoldChanged(); }
    }

    static float fuel = 100;
    public static float MaxFuel = 100;
    /// <summary> Also kept in the current car's tank, so each car has its own fuel </summary>
    public static float Fuel
    {
        get { return fuel; }
        // Nothing clamps the value to 0..MaxFuel. With no current car, only the static field
        // changes.
        set { fuel = value; Changed(car => car.tankVolume = value, FuelChanged); }
    }

    static float durability = 100;
    public static float MaxDurability = 100;
    public static float Durability
    {
        get { return durability; }
        set { durability = value; Changed(car => car.durability = value, DurabilityChanged); }
    }

    /// <summary>
    /// Writes into the car before raising the event, so handlers that read the current car already
    /// see the new value.
    /// </summary>
    static void Changed(Action<PlayerCar> keepInCar, Action changed)
    {
        PlayerCar car = instance.GetCurrentCar();
        if (car != null) keepInCar(car);
        if (changed != null) changed();
    }

    /// <summary>
    /// Starts with one PlayerCar per CarType value. After LoadData the list is whatever was saved,
    /// so GetCarOfType gives null for a type the save lacks.
    /// </summary>
    public List<PlayerCar> playerCars = Enum.GetValues(typeof(CarType)).Cast<CarType>()
        .Select(t => new PlayerCar { type = t }).ToList();
    /// <summary>
    /// Pricep.UnloadPackage finds the PricepContainer entry with First, so this list must keep one.
    /// </summary>
    public List<PlayerTrailer> playerTrailers = new List<PlayerTrailer> { new PlayerTrailer { type = TraktorInstrumentType.PricepContainer } };
    /// <summary>
    /// Null until LoadData finds a saved list.
    /// </summary>
    public List<FieldInformation> fieldInfos;
    public List<GameObject> hay = new List<GameObject>();
    public List<GameObject> cutGrass = new List<GameObject>();
    public bool goToUpgradeMenuFlag;

    /// <summary> The car the player drives now; null before one is chosen </summary>
    public PlayerCar GetCurrentCar()
    {
        // The null check lets the Fuel and Durability setters run before a GameManager exists.
        return GameManager.instance != null ? GameManager.instance.currentPlayerCarInfo : null;
    }

    public PlayerCar GetCarOfType(CarType type)
    {
        return playerCars.FirstOrDefault(i => i.type == type);
    }

    public void TutorialCompleted() { tutorialCompleted = 1; }

    public void TutorialCompletedTimber() { tutorialTimberCompleted = 1; }

    public void TutorialCompletedTow() { tutorialTowCompleted = 1; }

    /// <summary> What SaveData keeps between runs </summary>
    class SavedData
    {
        /// <summary>
        /// Newtonsoft maps these fields by name, so renaming one makes existing saves load it as 0
        /// or null.
        /// </summary>
        public int gold, highestLevel, tutorialCompleted, tutorialTimberCompleted, tutorialTowCompleted;
        public List<PlayerCar> playerCars;
        public List<PlayerTrailer> playerTrailers;
        public List<FieldInformation> fieldInfos;
    }

    const string KEY = "PlayerData";

    public void SaveData()
    {
        // Whole PlayerCar and PlayerTrailer objects are serialised, so fields such as tankVolume
        // and Capacity are saved with them.
        PlayerPrefs.SetString(KEY, JsonConvert.SerializeObject(new SavedData
        {
            gold = Gold, highestLevel = highestLevel, tutorialCompleted = tutorialCompleted,
            tutorialTimberCompleted = tutorialTimberCompleted, tutorialTowCompleted = tutorialTowCompleted,
            playerCars = playerCars, playerTrailers = playerTrailers, fieldInfos = fieldInfos
        }));
        PlayerPrefs.SetInt("SteeringType", steeringType);
    }

    /// <summary> Restores what was saved; keeps the defaults where nothing was, and this run's regime and level </summary>
    public void LoadData()
    {
        // Runs before the key check, so the steering type is restored even when no progress was
        // ever saved.
        steeringType = PlayerPrefs.GetInt("SteeringType", steeringType);
        // With no save, every field keeps its initial value (Gold 300) and GoldChanged does not
        // fire.
        if (!PlayerPrefs.HasKey(KEY))
            return;
        SavedData saved = JsonConvert.DeserializeObject<SavedData>(PlayerPrefs.GetString(KEY));
        highestLevel = saved.highestLevel;
        tutorialCompleted = saved.tutorialCompleted;
        tutorialTimberCompleted = saved.tutorialTimberCompleted;
        tutorialTowCompleted = saved.tutorialTowCompleted;
        // The ?? keeps the default lists when the JSON has no list.
        playerCars = saved.playerCars ?? playerCars;
        playerTrailers = saved.playerTrailers ?? playerTrailers;
        fieldInfos = saved.fieldInfos ?? fieldInfos;
        // Gold is set through the property last, so GoldChanged fires once, after the lists are in
        // place.
        Gold = saved.gold;
    }
}
