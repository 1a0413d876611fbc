using UnityEngine;

/// <summary> A car that the tow truck can take; parked when not coupled </summary>
public class CarEvacuation : MonoBehaviour
{
    public EvacuationState state = EvacuationState.Decoupled;

    public void ChangeState(EvacuationState newState)
    {
        state = newState;
        if (state == EvacuationState.Decoupled)
            GetComponent<Rigidbody>().isKinematic = true;
    }
}
