using UnityEngine;

/// <summary> Marks a hay bale or a feed package that the mixer takes </summary>
public class Package : MonoBehaviour
{
}
