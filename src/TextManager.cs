using UnityEngine;

/// <summary> Holds the game's texts in the scene </summary>
public class TextManager : MonoBehaviour
{
}
