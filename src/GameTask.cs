using System;
using UnityEngine;

/// <summary> One task: the car it is played with, where it starts, what it asks and what it pays </summary>
[Serializable]
public class GameTask
{
    public CarType carType;
    public Transform startPosition;
    public ItemType actionRequired;
    public int amount = 1;
    public int reward;
    public int done;

    /// <summary> Counts items toward the task; true only on the count that completes it </summary>
    public bool Count(ItemType type, int count)
    {
        if (type != actionRequired || done >= amount)
            return false;
        done += count;
        return done >= amount;
    }
}
