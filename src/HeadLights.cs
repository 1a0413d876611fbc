/*
 * Cycles a car's headlights through three states and shows only the matching light object.
 */
using UnityEngine;

/// <summary> A car's headlights: off, near, far </summary>
public class HeadLights : MonoBehaviour
{
    public GameObject nearLights;
    public GameObject farLights;
    public LightStates state;

    public LightStates ChangeLight()
    {
        // Adds one to the state's number and wraps at 3, so after the third state it returns to
        // the first.
        state = (LightStates)(((int)state + 1) % 3);
        // In any state other than NEAR and FAR, both light objects are hidden.
        nearLights.SetActive(state == LightStates.NEAR);
        farLights.SetActive(state == LightStates.FAR);
        return state;
    }
}
