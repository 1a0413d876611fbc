using System.Collections.Generic;
using UnityEngine;

/// <summary> Sets the scene's bots going </summary>
public class BotController : MonoBehaviour
{
    public List<GameObject> bots = new List<GameObject>();

    public void Init()
    {
        foreach (GameObject bot in bots)
            bot.SetActive(true);
    }
}
