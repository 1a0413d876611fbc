/*
 * While a Container-tagged object stays in this trigger and the player car has capacity, it moves
 * wheat into that container one unit at a time. Each move adds 1 to the container's
 * ContainerCapacity and reports −1 wheat to the fields controller. A locker flag, released 0.3 s
 * later, spaces the transfers, so a 3-second stay moves about 10 units. Particles play during the
 * transfer, and the stored container is cleared on exit.
 */
using UnityEngine;
using System.Collections;

public class ContainerFillerInstrument : MonoBehaviour
{

    public const string CONTAINER_TAG = "Container";
    public ParticleSystem particles;
    /// <summary>
    /// True between a transfer and the end of UnlockCoroutine, so OnTriggerStay's per-physics-step
    /// calls make at most one transfer per 0.3 s.
    /// </summary>
    private bool locker;
    /// <summary>
    /// Set in OnTriggerEnter. OnTriggerStay uses it, so a container must enter before it can be
    /// filled.
    /// </summary>
    private CargoContainer container;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(CONTAINER_TAG))
        {
            container = other.gameObject.GetComponent<CargoContainer>();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag(CONTAINER_TAG) && GameManager.instance.currentPlayerCarInfo.Capacity > 0)
        {
            if (!particles.isPlaying)
            {
                particles.Play();
            }
            if (!locker)
            {
                locker = true;
                GameManager.instance.fieldsController.Harvested(Agriculture.Wheat, -1);
                container.ContainerCapacity++;
                StartCoroutine(UnlockCoroutine());
                if (GameManager.instance.taskController)
                {
                    GameManager.instance.taskController.TakeMilk++;
                }
            }
        }
        else
        {
            // Any other overlapping collider, or zero car capacity, stops the particles.
            particles.Stop();
        }
    }

    private IEnumerator UnlockCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        locker = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(CONTAINER_TAG))
        {
            particles.Stop();
            container = null;
        }
    }


}
