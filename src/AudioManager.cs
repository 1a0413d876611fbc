/*
 * Plays effects on one source and music on another, picking clips from its array by name. Awake
 * publishes the component as the shared instance.
 */
using System.Linq;
using UnityEngine;

/// <summary> Plays the game's sounds and its background music </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource soundSource;
    public AudioSource backgroundSource;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    AudioClip Clip(string name)
    {
        // The first clip with that name, or null when none has it.
        return clips.FirstOrDefault(i => i.name == name);
    }

    public void PlaySound(string name)
    {
        soundSource.clip = Clip(name);
        // Effects never loop; only the music's loop is chosen by the caller.
        soundSource.loop = false;
        soundSource.Play();
    }

    public void PlayBackgroundClip(string name, bool loop)
    {
        backgroundSource.clip = Clip(name);
        backgroundSource.loop = loop;
        backgroundSource.Play();
    }
}
