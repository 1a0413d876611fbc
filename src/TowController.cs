/*
 * Couples a towed vehicle to this tow truck with a physics joint and keeps the attach/detach
 * button in sync each frame. Both tow tips must detect the same car, and the player must have
 * pressed attach within the last second. Before a new coupling, at least 3 seconds must pass since
 * the last decoupling. The joint is shaped per target vehicle, matched by name. Hard collisions
 * take time off an active level timer, at most once every 5 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowController : MonoBehaviour
{
    /// <summary>
    /// Default connected anchor, used when the target's name matches no special case in SetUpJoint.
    /// </summary>
    public Vector3 standartOffset;
    public float uralX;
    public float uralY=4;
    public float uralZ=9;
    public GameObject carHand;
    private readonly Vector3 KAMAZOFFSET = new Vector3(0,1.5f,7);

    public Button attachCar;
    public Tow towTipRight;
    public Tow towTipLeft;
    [SerializeField] private Collider towCollider;
    [SerializeField] private GameObject towObject;
    [SerializeField] private Timer timer;

    /// <summary>
    /// Raised with the coupled car's GameObject name.
    /// </summary>
    public Action<string> CarCoupled;
    public Action CarDecoupled;

    public CarEvacuation car;

    /// <summary>
    /// joint1 holds the single coupling and lives on carHand. Its presence and connected body are
    /// what Update checks to decide the coupling state.
    /// </summary>
    private ConfigurableJoint joint1, joint2;
    private RCCCarControllerV2 rcc;
    private RCCUIDashboardButton towButton;
    private float damageTimer;

    private Text attachCarText;
    float coolDownTimer;

    private const string ATTACH = "ATTACH";
    private const string DETACH = "DETACH";

    private void Start()
    {
        // Both timers start at their thresholds, so a collision penalty and a first coupling are
        // allowed right after the first frame.
        damageTimer = 5f;
        coolDownTimer = 3f;

        attachCarText = attachCar.GetComponentInChildren<Text>();
        towButton = towObject.GetComponent<RCCUIDashboardButton>();
        // The dashboard tow button's decouple request is forwarded to listeners of CarDecoupled.
        towButton.CarDecouple += () => CarDecoupled?.Invoke();
        rcc = gameObject.GetComponent<RCCCarControllerV2>();
    }

    bool canAttach;

    /// <summary>
    /// Opens a one-second window in which Update may couple. Pressing again restarts the window
    /// instead of adding a second expiry.
    /// </summary>
    public void ClickedAttach() {
        canAttach = true;
        CancelInvoke("CantBeAttached");
        Invoke("CantBeAttached",1);
    }

    void CantBeAttached() {
        canAttach = false;
    }

    private void Update()
    {
        damageTimer += Time.deltaTime;
        coolDownTimer += Time.deltaTime;

        // Decouples in three cases. Towing was switched off while a joint exists, the joint lost
        // its connected body, or towing is on but no longer flagged as coupled.
        if ((!rcc.towOn && joint1) ||
            (joint1 && joint1.connectedBody == null) ||
            (rcc.towOn && !rcc.towCoupled && joint1))
        {
            if(car!=null)
            car.ChangeState(EvacuationState.Decoupled);
            car = null;

            if (joint1 != null)
            {
                // Destroy takes effect at the end of the frame. After that, Unity's null check on
                // joint1 succeeds and a later coupling adds a fresh joint.
                Destroy(joint1);
            }


            // Restarts the cooldown, so a new coupling needs more than 3 seconds to pass first.
            coolDownTimer = 0f;

            rcc.towCoupled = false;

        }
        else if (towTipLeft.carToEvacuate != null && towTipRight.carToEvacuate != null)
        {
            // Coupling is only considered when no working joint exists. An existing joint without
            // a body is reused instead of adding another component.
            if (joint1 == null || (joint1 != null && joint1.connectedBody == null))
            {
                // Both tips must report the same car. Otherwise the car is only partly in reach,
                // and the button just reflects the current state.
                if (towTipLeft.carToEvacuate == towTipRight.carToEvacuate)
                {
                    attachCar.interactable = true;
                    attachCarText.text = ATTACH;
                   
                    // Coupling needs the cooldown to be over and a recent attach press. Clearing
                    // canAttach stops one press from coupling twice.
                    if (coolDownTimer > 3f &&canAttach)
                    {
                        canAttach = false;

                        rcc.towCoupled = true;

                        Debug.Log("сцепить");
                        if (joint1 == null)
                        {
                            joint1 = carHand.AddComponent<ConfigurableJoint>();
                        }
                        SetUpJoint(joint1);
                        car = towTipLeft.carToEvacuate.GetComponent<CarEvacuation>();
                        car.ChangeState(EvacuationState.Coupled);
                        // The car's state is set before listeners are notified, so they see it as
                        // Coupled.
                        CarCoupled?.Invoke(towTipLeft.carToEvacuate.name);


                    }
                }
                else
                {
                    if (rcc.towCoupled)
                    {
                        attachCar.interactable = true;
                        attachCarText.text = DETACH;

                    }
                    else
                    {
                        attachCar.interactable = false;
                        attachCarText.text = ATTACH;
                    }
                }
            }
            else
            {
                if (rcc.towCoupled)
                {
                    attachCar.interactable = true;
                    attachCarText.text = DETACH;

                }
                else
                {
                    attachCar.interactable = false;
                    attachCarText.text = ATTACH;
                }
            }
        }
        else
        {
            if (rcc.towCoupled)
            {
                attachCar.interactable = true;
                attachCarText.text = DETACH;

            }
            else
            {
                attachCar.interactable = false;
                attachCarText.text = ATTACH;
            }
        }
    }


    /// <summary>
    /// Builds the joint. Linear motion is locked and rotation is free, so the car pivots freely
    /// around the hitch. The target's Rigidbody is taken from the left tip, which Update has
    /// checked to match the right tip.
    /// </summary>
    private void SetUpJoint(ConfigurableJoint joint)
    {
        
        Rigidbody connectedBody = towTipLeft.carToEvacuate.GetComponent<Rigidbody>();
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = ConfigurableJointMotion.Free;
        joint.angularYMotion = ConfigurableJointMotion.Free;
        joint.angularZMotion = ConfigurableJointMotion.Free;
        joint.axis = Vector3.right;
        joint.autoConfigureConnectedAnchor = false;
        joint.connectedAnchor = standartOffset;
        joint.secondaryAxis = Vector3.up;

        // The name checks run in order and the first match wins. Each special case lets the hitch
        // move vertically on a spring (50) with damping (5) and limits pitch to ±60 degrees (±70
        // for TowKirovets) and roll to 5 degrees. Some cases also cap yaw at 30 degrees.
        if (connectedBody.name.Contains("FuelTruckKamaz")) {
            joint.connectedAnchor = KAMAZOFFSET;
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion= ConfigurableJointMotion.Limited;
            joint.angularZMotion= ConfigurableJointMotion.Limited;
            joint.angularYMotion= ConfigurableJointMotion.Limited;


            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit =new SoftJointLimit{limit= -60 } ;
            joint.highAngularXLimit =new SoftJointLimit{limit= 60 } ;
            joint.angularZLimit = new SoftJointLimit { limit = 5 };
            joint.angularYLimit = new SoftJointLimit { limit = 30 };


            joint.enablePreprocessing = false;
        }
        else if (connectedBody.name.Contains("LoggingTruck"))
        {
            joint.connectedAnchor = new Vector3(0, 0, 8.96f);
            joint.anchor = new Vector3(0, -1.99f, 0);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;

            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit = new SoftJointLimit { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit { limit = 60 };
            joint.angularZLimit = new SoftJointLimit { limit = 5 };

            joint.enablePreprocessing = false;
        }
        else if (connectedBody.name.Contains("HarvesterTo"))
        {

            joint.connectedAnchor = new Vector3(0, 2.34f, 8.2f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;

            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit = new SoftJointLimit { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit { limit = 60 };
            joint.angularZLimit = new SoftJointLimit { limit = 5 };

            joint.enablePreprocessing = false;
        }
        else if (connectedBody.name.Contains("UAZ"))
        {

            joint.connectedAnchor = new Vector3(0, 2.34f, 6.6f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;


            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit = new SoftJointLimit { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit { limit = 60 };
            joint.angularZLimit = new SoftJointLimit { limit = 5 };
            joint.angularYLimit = new SoftJointLimit { limit = 30 };

            joint.enablePreprocessing = false;
        }
        else if (connectedBody.name.Contains("KRAZ"))
        {

            joint.connectedAnchor = new Vector3(0, 1, 7f);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;


            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit = new SoftJointLimit { limit = -60 };
            joint.highAngularXLimit = new SoftJointLimit { limit = 60 };
            joint.angularZLimit = new SoftJointLimit { limit = 5 };
            joint.angularYLimit = new SoftJointLimit { limit = 30 };

            joint.enablePreprocessing = false;
        }
        else if (connectedBody.name.Contains("TowKirovets"))
        {

            joint.connectedAnchor = new Vector3(0, 2.9f, 9);
            joint.yMotion = ConfigurableJointMotion.Limited;
            joint.angularXMotion = ConfigurableJointMotion.Limited;
            joint.angularZMotion = ConfigurableJointMotion.Limited;
            joint.angularYMotion = ConfigurableJointMotion.Limited;


            JointDrive drive = new JointDrive();
            drive.positionSpring = 50;
            drive.positionDamper = 5;
            joint.yDrive = drive;


            joint.lowAngularXLimit = new SoftJointLimit { limit = -70 };
            joint.highAngularXLimit = new SoftJointLimit { limit = 70 };
            joint.angularZLimit = new SoftJointLimit { limit = 5 };
            joint.angularYLimit = new SoftJointLimit { limit = 30 };

            joint.enablePreprocessing = false;
        }

        Debug.Log(connectedBody.name);

        // The car is made non-kinematic so the joint can drag it through physics.
        joint.connectedBody = connectedBody;
        joint.connectedBody.isKinematic = false;

    }

    private void OnCollisionEnter(Collision collision)
    {
        // Light hits are ignored. A collision counts only if it has contacts and a relative speed
        // of at least 7.
        if (collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < 7)
        {
            return;
        }

        // Rate limit: after a penalty, further hits are ignored until more than 5 seconds pass.
        if (damageTimer > 5f)
        {
            damageTimer = 0f;
            Debug.Log("Boom");
            if (timer.timerActive)
            {
                // Subtracts 30 seconds, clamped at zero. For example, 45 leaves 15, while 20
                // becomes 0.
                if (timer.residualTime > 30)
                {
                    timer.residualTime -= 30;
                }
                else
                {
                    timer.residualTime = 0f;
                }
                GameManager.instance.Popup("-30 sec");
            }
        }
    }
}
