/*
 * Shows the sell button for a Container-tagged object that enters with cargo above zero, handing
 * that container to GameManager. The button hides whenever any tagged object leaves.
 */
using UnityEngine;

public class CargoSellPoint : MonoBehaviour {
    public const string TAG = "Container";

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TAG))
        {
            CargoContainer container = other.gameObject.GetComponent<CargoContainer>();
            if (container && container.ContainerCapacity > 0)
            {
                GameManager.instance.SetSellButton(true, container);
            }
            else
            {
                
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(TAG))
        {
            GameManager.instance.SetSellButton(false, null);
        }
    }
}
