/*
 * Cycles through the free ride's tasks in order. Init must run first, on a non-empty list.
 * IncrementItem passes counts to the current task, and when they complete it, raises TaskCompleted
 * and moves on to the next task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> The free ride's tasks, one after another </summary>
public class FreeRideTaskController : MonoBehaviour
{
    public List<GameTask> tasks = new List<GameTask>();
    public GameTask CurrentTask;

    public event Action TaskCompleted;

    int index;

    public void Init()
    {
        index = 0;
        CurrentTask = tasks[index];
        CurrentTask.done = 0;
    }

    public void IncrementItem(ItemType type, int count)
    {
        if (!CurrentTask.Count(type, count))
            return;
        if (TaskCompleted != null)
            TaskCompleted();
        // Wraps to the start: with 3 tasks, index 2 is followed by 0.
        index = (index + 1) % tasks.Count;
        CurrentTask = tasks[index];
        // Reset, so a task met again counts from zero.
        CurrentTask.done = 0;
    }
}
