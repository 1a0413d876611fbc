using UnityEngine;

/// <summary> A tow tip: the car it touches </summary>
public class Tow : MonoBehaviour
{
    public GameObject carToEvacuate;

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CarEvacuation>() != null)
            carToEvacuate = other.gameObject;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == carToEvacuate)
            carToEvacuate = null;
    }
}
