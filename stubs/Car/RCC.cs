// Stand-in for the car controller asset: plain kinematics, no driving physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true, engineRunning = true, steeringWheelControl, useAccelerometerForSteer, towOn, towCoupled;
    public float speed;

    public void KillOrStartEngine() => engineRunning = !engineRunning;

    void Update()
    {
        if (canControl && engineRunning) transform.position += transform.forward * speed * Time.deltaTime;
    }
}

public class RCCCarCamera : MonoBehaviour { public Transform playerCar; }

// The dashboard's tow button: a click switches the car's tow; switching it off while coupled raises CarDecouple.
public class RCCUIDashboardButton : MonoBehaviour
{
    public RCCCarControllerV2 car;
    public event System.Action CarDecouple;

    void Awake()
    {
        var button = GetComponent<UnityEngine.UI.Button>();
        if (button) button.onClick.AddListener(() =>
        {
            if (!car) return;
            car.towOn = !car.towOn;
            if (!car.towOn && car.towCoupled) CarDecouple?.Invoke();
        });
    }
}
