/*
 * Counts what the player did per ItemType and passes every increment to the current level's task,
 * raising MissionCompleted each time that task reports completion. currentTask must be set,
 * normally by Init, before any increment. The named properties are views of the count dictionary,
 * and their setters also go through IncrementItem. In free ride, each increment is also passed to
 * GameManager's freeRideTaskController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> The mission levels' tasks (one a level) and the counts of what the player did </summary>
public class TaskController : MonoBehaviour
{
    public List<GameTask> tasks = new List<GameTask>();
    public GameTask currentTask;
    public GameObject gameGUI;

    public event Action MissionCompleted;

    readonly Dictionary<ItemType, int> items = new Dictionary<ItemType, int>();

    public void Init()
    {
        // missionLevel 0 picks tasks[0], and 7 with 5 tasks picks tasks[4]. An empty list gives
        // index -1.
        currentTask = tasks[Mathf.Clamp(PlayerData.missionLevel, 1, tasks.Count) - 1];
        // Only the task's progress restarts. The counts in items are not cleared.
        currentTask.done = 0;
    }

    public int Harvested { get { return Count(ItemType.Harvest); } set { Set(ItemType.Harvest, value); } }
    public int Tuked { get { return Count(ItemType.MakeTuk); } set { Set(ItemType.MakeTuk, value); } }
    public int Refueled { get { return Count(ItemType.Refuel); } set { Set(ItemType.Refuel, value); } }
    public int Repaired { get { return Count(ItemType.Repaired); } set { Set(ItemType.Repaired, value); } }
    public int MixerToFieldDelivery { get { return Count(ItemType.MixerToField); } set { Set(ItemType.MixerToField, value); } }
    public int TakeMilk { get { return Count(ItemType.TakeMilk); } set { Set(ItemType.TakeMilk, value); } }
    public int SoldMilk { get { return Count(ItemType.SoldMilk); } set { Set(ItemType.SoldMilk, value); } }
    public int FeedBought { get { return Count(ItemType.FeedBought); } set { Set(ItemType.FeedBought, value); } }

    int Count(ItemType type)
    {
        int count;
        // A type never counted gives 0.
        items.TryGetValue(type, out count);
        return count;
    }

    void Set(ItemType type, int value)
    {
        // Adds the difference: setting Harvested to 5 when it is 3 increments by 2, and a lower
        // value passes a negative count.
        IncrementItem(type, value - Count(type));
    }

    /// <summary> Counts an item toward the mission and, in the free ride, toward its task </summary>
    public void IncrementItem(ItemType type, int count)
    {
        items[type] = Count(type) + count;
        if (currentTask.Count(type, count) && MissionCompleted != null)
            MissionCompleted();
        if (PlayerData.GameRegime == GameRegime.Free)
            GameManager.instance.freeRideTaskController.IncrementItem(type, count);
    }

    public void AddGold(int gold)
    {
        PlayerData.Gold += gold;
    }
}
