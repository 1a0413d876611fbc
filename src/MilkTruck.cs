using UnityEngine;

/// <summary> The milk truck's tank </summary>
public class MilkTruck : MonoBehaviour
{
    public bool full;
    public int fillingLevel;
}
