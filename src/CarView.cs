using UnityEngine;

/// <summary> A car the player can drive </summary>
public class CarView : MonoBehaviour
{
    public CarType type;
    public GameObject view;
}
