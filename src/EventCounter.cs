using UnityEngine;

/// <summary> Counts the player's paid events </summary>
public class EventCounter : MonoBehaviour
{
    public static EventCounter instance;
    public int Counter;

    void Awake()
    {
        instance = this;
    }
}
