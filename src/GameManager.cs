/*
 * Runs one gameplay scene: it picks and switches the driven vehicle, drives the per-vehicle GUI
 * panels, tracks fuel and wear, and handles win, lose, pause and scene changes. Awake selects the
 * starting car before Start runs, so Start can read the car's transform, controller and saved
 * record. Start then wires fuel and durability from that record to the static PlayerData events.
 * The CarChanged event re-runs the same setup whenever ChooseCar or ChooseNextCar swaps vehicles.
 * Pausing is done only through Time.timeScale, which also freezes every WaitForSeconds coroutine
 * here until Play is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; most methods, including this class's own, reach shared references through
    /// it.
    /// </summary>
    public static GameManager instance;

    [Header("Farming Controller References")]
    public FieldsController fieldsController;
    public Button chooseNextCarButton;
    public Transform individualHarvesterGUI;
    public Transform individualFertilizerGUI;
    public Transform individualSeederGUI;
    public Transform individualPlowGUI;
    public Transform individualSprinklerGUI;
    public Transform individualJCBGUI;
    public Transform individualPricepGUI;
    public Transform individualMilkTruckGUI;
    public Button sellButton;
    public Transform fieldEndedAction;

    [Header("Garage References")]
    public Button garageButton;
    public GameObject garageMenu;
    public GameObject rccCanvas;

    [Header("Shop References")]
    public Button shopButton;
    public GameObject shopMenu;

    [Space(10)]
    public Button loadCargoToHomeStoreButton;

    [Space(10)]
    public Button playerMapButton;

    [Space(15)]
    public BotController botController;

    /// <summary>
    /// Pool that Popup draws its "Popup" objects from; it is initialised first in Awake.
    /// </summary>
    public MonoPull pull;

    [Tooltip("Mission regime win menu")]
    public WinScreen winMenu;
    [Tooltip("FreeRide regime win menu")]
    public WinScreen taskCompletionMenu;

    public TaskController taskController;
    public FreeRideTaskController freeRideTaskController;

    public Text moneyText;

    public GameObject lose_screen;

    public GameObject lostLogMessage;
    public TextManager textManager;
    public TextManager textManagerCareerRegime;

    [Header("Tutorials")]

    public GameObject tutorialCommon;
    public GameObject tutorialHarvester;
    public GameObject tutorialTow;

    [Header("GUIs")]

    public GameObject commonGameGUI;
    /// <summary> Shared between all cars GUI </summary>
    [Tooltip("Shared between all cars GUI")] public GameObject commonGUI;
    /// <summary> Shared between all cars car GUI </summary>
    [Tooltip("Shared between all cars car GUI")] public GameObject commonCarGUI;

    public GameObject interactionButtonGO;
    public GameObject interactionSubTextGO;
    Button interactionButton;
    Text interactionButtonText;

    public GameObject interactionRepairButtonGO;
    public GameObject interactionRepairSubTextGO;
    Button interactionRepairButton;
    Text interactionRepairButtonText;

    public event System.Action YouLose;

    public event System.Action CarChanged;

    public FogOfWar fogOfWar;
    public Text fuelText;
    public Text breakingText;

    public Transform playerTransform;
    public Transform playerPerson;

    [Header("Player Car Settings")]
    public PopupInfo popupInfo;
    public PopupInfo popupInfo2;

    public bool inDirt = false;
    public UnityEngine.UI.Image DirtImage;
    public AudioSource MudAudioSource;
    public AudioSource SplashAudioSource;
    public AudioSource treeBreak;

    /// <summary>
    /// Every selectable vehicle in the scene; ChooseNextCar cycles through them in array order.
    /// </summary>
    public CarView[] cars;
    public CarView playerCar;

    /// <summary>
    /// Rescue spawn points; RescueButton uses index 1 when the car runs out of fuel and index 0
    /// when it breaks down.
    /// </summary>
    public Transform[] resPoints;

    public GameObject playerMark;

    public GameObject lightOff;
    public GameObject lightNear;
    public GameObject lightFar;

    HeadLights playerHeadLights;

    public bool rain = false;

    bool diffLock = false;

    //Rci options.
    RCCCarControllerV2 playerRCC;
    /// <summary>
    /// Handle to the running fuel and wear coroutine, kept so SetUpFuelConsumption can stop it
    /// before starting a new one on a car change.
    /// </summary>
    IEnumerator fuelConsumption;
    /// <summary>
    /// The gold-label handler is kept in a field so OnDestroy can unsubscribe the same delegate
    /// from the static event.
    /// </summary>
    System.Action moneyTextChange;

    /// <summary>
    /// Saved record for the driven vehicle; fuel and durability are loaded from it on start and on
    /// every car change.
    /// </summary>
    public PlayerCar currentPlayerCarInfo;

    const int PAYFORREPAIR = 100;
    const int PAYFORFUEL = 50;

    Text containerText;
    Text containerFertilizerText;
    Text containerSeederText;
    public Text containerMilkTruckText;

    public GameObject hay;
    public GameObject cutGrass;
    public GameObject feedPackage;
    public Shop shop;

    /// <summary>
    /// Shows the field-ended panel and writes the message into its child named "Message".
    /// </summary>
    public void ShowWindow(string text) {
        fieldEndedAction.gameObject.SetActive(true);
        fieldEndedAction.Find("Message").GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Order matters: the pool and both task controllers are initialised before ChooseCar, which
    /// reads the current task's car type and start position in mission mode.
    /// </summary>
    private void Awake() {
        instance = this;
        pull.Init();
        taskController.Init();
        freeRideTaskController.Init();
        ChooseCar();
        botController.Init();
    }
    /// <summary>
    /// Runs after Awake, so playerTransform already points at the chosen car.
    /// </summary>
    void Start() {
        AdsManager.ShowInterstitial(null);
        ButtonSettings();
        if (taskController != null && PlayerData.GameRegime == GameRegime.Mission) {
            taskController.MissionCompleted += ShowWinMenu;
        } else if (taskController != null && freeRideTaskController != null && PlayerData.GameRegime == GameRegime.Free) {
            freeRideTaskController.TaskCompleted += ShowTaskCompletionMenu;
        }

        PlayerData.instance.LoadData();

        moneyText.text = PlayerData.Gold.ToString();

        // The handler checks moneyText for null because the static event can still fire after the
        // label has been destroyed.
        PlayerData.GoldChanged += moneyTextChange = () => {
            if (moneyText != null) {
                moneyText.text = PlayerData.Gold.ToString();
            }
        };

		Debug.Log (PlayerData.steeringType);
		// The saved steering mode defaults to 0, which matches none of the cases in
		// SetStereringType, so the controller's steering settings stay as they are.
		SetStereringType (PlayerPrefs.GetInt ("SteeringType", 0));

        CheckTutorialComplition(playerCar.type);
        StartCoroutine(MovePlayerMark());
        StartCoroutine(StartGame());
        // These references must be cached before the SetFuelInteractionButton call below, which
        // writes through them.
        interactionButton = interactionButtonGO.GetComponent<Button>();
        interactionButtonText = interactionButtonGO.transform.GetChild(0).GetComponent<Text>();

        interactionRepairButton = interactionRepairButtonGO.GetComponent<Button>();
        interactionRepairButtonText = interactionRepairButtonGO.transform.GetChild(0).GetComponent<Text>();

        // Must be set before the two setup calls below, which read fuel and durability values from
        // it.
        currentPlayerCarInfo = SetCurrentPlayerCarInfo();

        SetUpFuelConsumption();
        SetUpBreaking();

        SetFuelInteractionButton(false, string.Empty, null);

        playerRCC = instance.playerTransform.GetComponent<RCCCarControllerV2>();
        playerRCC.canControl = true;


        // The rigidbody is made non-kinematic so the car can be simulated and driven.
        playerTransform.gameObject.GetComponent<Rigidbody>().isKinematic = false;

        fogOfWar.Init();

        containerText = individualHarvesterGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        if (!containerText) {
            Debug.LogError("No container text for harvester");
        }

        containerSeederText = individualSeederGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        if (!containerSeederText) {
            Debug.LogError("No container text for seeder");
        }

        containerFertilizerText = individualFertilizerGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        if (!containerFertilizerText) {
            Debug.LogError("No container text for fertilizer");
        }

        containerMilkTruckText = individualMilkTruckGUI.Find("ContainerPercentage").GetComponentInChildren<Text>();
        if (!containerMilkTruckText) {
            Debug.LogError("No container text for milkTruck");
        }


        // Subscribed only now, after the first setup, so a car switch reloads fuel and durability
        // from the new car's record; ChooseCar and ChooseNextCar update currentPlayerCarInfo
        // before raising the event.
        CarChanged += SetUpBreaking;
        CarChanged += SetUpFuelConsumption;

        // In free ride a flag records that a save exists.
        if (PlayerData.GameRegime == GameRegime.Free) {
            PlayerPrefs.SetInt("saveExist", 1);
        }

    }

    /// <summary>
    /// Loads the current car's durability into PlayerData and rebinds the durability handlers. It
    /// unsubscribes first so repeated calls on car changes never leave duplicate handlers.
    /// </summary>
    void SetUpBreaking() {
        PlayerData.DurabilityChanged -= DurabilityGUIChange;
        PlayerData.DurabilityChanged -= CheckIfCarBroken;

        PlayerData.Durability = currentPlayerCarInfo.durability;
        PlayerData.MaxDurability = currentPlayerCarInfo.MAXDURABILITY;

        // A max of 0 becomes 100 so the Durability/MaxDurability ratios used across this class
        // have a nonzero divisor.
        if (PlayerData.MaxDurability == 0)
            PlayerData.MaxDurability = 100;

        PlayerData.DurabilityChanged += DurabilityGUIChange;
        PlayerData.DurabilityChanged += CheckIfCarBroken;

        DurabilityGUIChange();
    }

    /// <summary>
    /// Same pattern as SetUpBreaking for fuel, and it also restarts the per-second consumption
    /// coroutine, then refreshes the label and engine state at once.
    /// </summary>
    void SetUpFuelConsumption()
    {
        PlayerData.FuelChanged -= FuelGUIChange;
        PlayerData.FuelChanged -= CheckForEmptyPetrolTank;

        // Stopping the old coroutine keeps a single drain loop running after each car change.
        if (fuelConsumption != null) StopCoroutine(fuelConsumption);

        playerRCC = instance.playerTransform.GetComponent<RCCCarControllerV2>();

        PlayerData.Fuel = currentPlayerCarInfo.tankVolume;
        PlayerData.MaxFuel = currentPlayerCarInfo.MAXTANKVOLUME;

        // A max of 0 becomes 100 for the same reason as in SetUpBreaking.
        if (PlayerData.MaxFuel == 0)
            PlayerData.MaxFuel = 100;

        StartCoroutine(fuelConsumption = ConsumeFuelAndApplyCarWear());

        PlayerData.FuelChanged += FuelGUIChange;

        PlayerData.FuelChanged += CheckForEmptyPetrolTank;

        FuelGUIChange();
        CheckForEmptyPetrolTank();
    }

    /// <summary>
    /// Picks the saved car record: the current car, replaced in mission mode by the task's required
    /// car type, and the Traktor record if either lookup gives null.
    /// </summary>
    PlayerCar SetCurrentPlayerCarInfo() {
        PlayerCar temp = PlayerData.instance.GetCurrentCar();
        if (PlayerData.GameRegime == GameRegime.Mission) {
            temp = PlayerData.instance.GetCarOfType(instance.taskController.currentTask.carType);
        }
        if (temp == null) {
            Debug.Log("LoadDefault car");
            temp = PlayerData.instance.GetCarOfType(CarType.Traktor);
        }
        return temp;
    }

    /// <summary>
    /// Shows a trailer panel only when an instrument is attached; SetOnTrailersGUI reacts only to
    /// the PricepContainer type and ignores every other type.
    /// </summary>
    public void SetOnIndividualGUI() {
        if (instance.fieldsController.currentInstrument != null) {
            SetOnTrailersGUI(instance.fieldsController.currentInstrument.type);
        }
    }

    internal void SetOnTrailersGUI(TraktorInstrumentType type) {
        switch (type) {

            case TraktorInstrumentType.PricepContainer:
                individualPricepGUI.gameObject.SetActive(true);
                break;
        }
    }
    
    internal void SetOffTrailersGUI() {
        individualFertilizerGUI.gameObject.SetActive(false);
        individualSeederGUI.gameObject.SetActive(false);
        individualPlowGUI.gameObject.SetActive(false);
        individualSprinklerGUI.gameObject.SetActive(false);
        individualJCBGUI.gameObject.SetActive(false);
        individualPricepGUI.gameObject.SetActive(false);
    }

    void ButtonSettings() {
        chooseNextCarButton.onClick.AddListener(ChooseNextCar);
    }

    /// <summary>
    /// Removes the static PlayerData handlers so a disabled or unloaded manager does not keep
    /// receiving fuel and durability changes.
    /// </summary>
    private void OnDisable()
    {
        PlayerData.FuelChanged -= FuelGUIChange;
        PlayerData.FuelChanged -= CheckForEmptyPetrolTank;

        PlayerData.DurabilityChanged -= DurabilityGUIChange;
        PlayerData.DurabilityChanged -= CheckIfCarBroken;
    }

    void OnDestroy()
    {
        PlayerData.GoldChanged -= moneyTextChange;
    }

    /// <summary>
    /// Handles fuel thresholds as fractions of MaxFuel. Below 0.8 a refill reminder is queued
    /// unless one is already pending. Below 0.02 a running engine is stopped with a message.
    /// Otherwise, if durability is also at or above 0.08, a stopped engine is started again.
    /// KillOrStartEngine toggles, so engineRunning is checked before each call.
    /// </summary>
    void CheckForEmptyPetrolTank()
    {

        if (playerRCC == null)
            return;

        // Example: with MaxFuel 100 and Fuel 79, the ratio is 0.79, so a reminder is started and
        // the blocker holds off more reminders for about 43 seconds.
        if (PlayerData.Fuel/PlayerData.MaxFuel < 0.8 && !messageRefillNeededBlocker)
        {
            StartCoroutine(ShowMessageRefillNeeded());
        } 

        if (PlayerData.Fuel/PlayerData.MaxFuel < 0.02)
        {
            if (playerRCC.engineRunning)
            {
                playerRCC.KillOrStartEngine();
                popupInfo.Show("YOU OUT OF FUEL\n CALL RESCUE");
            }
        } else if (PlayerData.Durability / PlayerData.MaxDurability >= 0.08 && PlayerData.Fuel / PlayerData.MaxFuel >= 0.02 && !playerRCC.engineRunning)
        {
            playerRCC.KillOrStartEngine();
        }
    }

    /// <summary>
    /// Set while a reminder coroutine runs, so repeated fuel or durability events do not stack
    /// reminders.
    /// </summary>
    bool messageRefillNeededBlocker = false;
    bool messageRepairNeededBlocker = false;

    /// <summary>
    /// Waits 3 seconds, shows the reminder, then keeps the blocker set for 40 more seconds. Both
    /// waits use scaled time, so they stall while the game is paused.
    /// </summary>
    IEnumerator ShowMessageRefillNeeded()
    {
        messageRefillNeededBlocker = true;
        yield return new WaitForSeconds(3);
        popupInfo.ShowTimeIndependent("You need to refill your vehicle");
        yield return new WaitForSeconds(40);
        messageRefillNeededBlocker = false;
    }

    IEnumerator ShowMessageRepairNeeded()
    {
        messageRepairNeededBlocker = true;
        yield return new WaitForSeconds(3);
        popupInfo.ShowTimeIndependent("You need to repair your vehicle");
        yield return new WaitForSeconds(40);
        messageRepairNeededBlocker = false;
    }

    /// <summary>
    /// Same threshold logic as CheckForEmptyPetrolTank, applied to durability. The engine stops
    /// below 0.08 of MaxDurability and restarts only when both ratios are back above their limits.
    /// </summary>
    void CheckIfCarBroken()
    {
        if (playerRCC == null)
            return;

        if (PlayerData.Durability/PlayerData.MaxDurability < 0.8  && !messageRepairNeededBlocker)
        {
            StartCoroutine(ShowMessageRepairNeeded());
        } 

        if (PlayerData.Durability/PlayerData.MaxDurability < 0.08)
        {
            if (playerRCC.engineRunning)
            {
                playerRCC.KillOrStartEngine();
                popupInfo.Show("YOU BROKE\n CALL RESCUE"); 
            }
        }
        else if (PlayerData.Durability / PlayerData.MaxDurability >= 0.08 && PlayerData.Fuel / PlayerData.MaxFuel >= 0.02 && !playerRCC.engineRunning)
        {
            playerRCC.KillOrStartEngine();
        }
    }

    /// <summary>
    /// Example: Fuel 37.4 of MaxFuel 50 gives 0.748, times 100 is 74.8, which rounds to "75%".
    /// </summary>
    void FuelGUIChange()
    {
        fuelText.text = Mathf.RoundToInt((PlayerData.Fuel / PlayerData.MaxFuel) * 100) + "%";
    }

    void DurabilityGUIChange()
    {
        breakingText.text = Mathf.RoundToInt((PlayerData.Durability / PlayerData.MaxDurability) * 100) + "%";
    }
    
    /// <summary>
    /// Every scaled second in which the engine runs and speed is above 0.1, it takes 0.002 fuel and
    /// 0.0001 durability. With a 100-unit tank, dropping from full to the 0.8 reminder takes 10000
    /// seconds of driving. The PlayerData setters raise the change events that refresh the labels
    /// and check the engine.
    /// </summary>
    IEnumerator ConsumeFuelAndApplyCarWear()
    {
        var wfs = new WaitForSeconds(1);
        while (true)
        {
            if (playerRCC != null)
            {
                if (playerRCC.engineRunning && playerRCC.speed > 0.1f)
                {
                    PlayerData.Fuel -= 0.002f;
                    PlayerData.Durability -= 0.0001f;
                }
            }
            yield return wfs;
        }
    }

    /// <summary>
    /// Reconfigures the shared interaction button. All runtime listeners are cleared, so each call
    /// fully replaces the previous action. When the button is shown, a second listener hides it
    /// after a click.
    /// </summary>
    public void SetFuelInteractionButton(bool setActive, string text, UnityEngine.Events.UnityAction action, bool interactible = true, bool setActiveSubtext = false) {

        interactionSubTextGO.SetActive(setActiveSubtext);
        interactionButtonGO.SetActive(setActive);
        interactionButton.interactable = interactible;
        interactionButtonText.text = text;

        interactionButton.onClick.RemoveAllListeners();
        interactionButton.onClick.AddListener(action);
        if (setActive) {
            interactionButton.onClick.AddListener(() => {
                interactionButtonGO.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Listeners are replaced only when none are assigned in the inspector, so inspector-assigned
    /// click handlers take priority.
    /// </summary>
    public void SetGarage(bool setActive) {
        garageButton.gameObject.SetActive(setActive);
        if (garageButton.onClick.GetPersistentEventCount() < 1) {
            garageButton.onClick.RemoveAllListeners();
            garageButton.onClick.AddListener(() => {
                garageMenu.SetActive(true);
                rccCanvas.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Counts one delivery toward the task when fertilizer or seeds were bought; otherwise nothing
    /// happens.
    /// </summary>
    public void SetHomeStore(ShopCargo shopCargo) {
        if (shopCargo.FertilizerBought || shopCargo.SeedsBought)
        {
            instance.taskController.IncrementItem(ItemType.DeliveredToHomeStore, 1); instance.popupInfo.Show("You successfully delivered your purchases.");
        }
    }

    /// <summary>
    /// Hiding the shop button also resumes time. The click handler opens the shop, hides the
    /// driving canvas and pauses, so Play must be called when the shop closes.
    /// </summary>
    public void SetShop(bool setActive) {
        shopButton.gameObject.SetActive(setActive);
        if (!setActive)
        {
            Play();
        }
        if (shopButton.onClick.GetPersistentEventCount() < 1) {
            shopButton.onClick.RemoveAllListeners();
			shopButton.onClick.AddListener(() => {
                AdsManager.ShowInterstitial(null);
                shopMenu.SetActive(true);
                rccCanvas.SetActive(false);
                shopButton.gameObject.SetActive(false);
                Pause();
            });
        }
    }

    /// <summary>
    /// A null container only changes the button's visibility and leaves its previous click handler
    /// in place.
    /// </summary>
    public void SetSellButton(bool setActive, CargoContainer cargoContainer) {
        sellButton.gameObject.SetActive(setActive);
        if (cargoContainer == null) {
            return;
        }
        sellButton.onClick.RemoveAllListeners();
        // Selling credits the container's counted value, shows the price, empties the container
        // and counts one more sale in taskController.SoldMilk.
        sellButton.onClick.AddListener(() => {
            sellButton.gameObject.SetActive(false);
            PlayerData.Gold += fieldsController.CountCargoValue(cargoContainer);
            instance.popupInfo.Show("Sold for " + fieldsController.CountCargoValue(cargoContainer));
            cargoContainer.ContainerCapacity = 0;
            if (instance.taskController) {
                instance.taskController.SoldMilk++;
            }

        });
    }

    /// <summary>
    /// Same as SetFuelInteractionButton, for the separate repair button.
    /// </summary>
    public void SetRepairInteractionButton(bool setActive, string text, UnityEngine.Events.UnityAction action, bool interactible = true, bool setActiveSubtext = false) {

        interactionRepairSubTextGO.SetActive(setActiveSubtext);
        interactionRepairButtonGO.SetActive(setActive);
        interactionRepairButton.interactable = interactible;
        interactionRepairButtonText.text = text;

        interactionRepairButton.onClick.RemoveAllListeners();
        interactionRepairButton.onClick.AddListener(action);
        if (setActive) {
            interactionRepairButton.onClick.AddListener(() => {
                interactionRepairButtonGO.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Sets time scale to 1 after one second of scaled time.
    /// </summary>
    IEnumerator StartGame() {
        yield return new WaitForSeconds(1f);
        Play();
    }

    /// <summary>
    /// Keeps the map marker 200 units above the player car with the same rotation, updated once a
    /// second.
    /// </summary>
    IEnumerator MovePlayerMark() {
        var wfs = new WaitForSeconds(1);
        while (true) {
            playerMark.transform.position = playerTransform.position + Vector3.up * 200;
            playerMark.transform.rotation = playerTransform.rotation;
            yield return wfs;
        }
    }

    /// <summary>
    /// Hides every per-vehicle panel. Panels are later shown only for the newly chosen car.
    /// </summary>
    public void TurnOffCarsGUI() {
        individualHarvesterGUI.gameObject.SetActive(false);
        individualFertilizerGUI.gameObject.SetActive(false);
        individualSeederGUI.gameObject.SetActive(false);
        individualPlowGUI.gameObject.SetActive(false);
        individualSprinklerGUI.gameObject.SetActive(false);
        individualJCBGUI.gameObject.SetActive(false);
        individualPricepGUI.gameObject.SetActive(false);
        individualMilkTruckGUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches to the first car of the given type. The old car's controller is disabled but its
    /// view stays active. The camera target, headlights, panels and saved record all follow the new
    /// car, and then CarChanged reloads fuel and durability.
    /// </summary>
    public void ChooseCar(CarType type) {
        TurnOffCarsGUI();

        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = false;
        playerCar = cars.FirstOrDefault(i => i.type == type);
        playerCar.view.SetActive(true);
        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = true;


        Debug.Log(playerCar);
        Debug.Log(playerCar.view);
        playerTransform = playerCar.transform;
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;

        playerHeadLights = playerCar.GetComponentInChildren<HeadLights>();
        if (playerHeadLights == null)
            Debug.LogWarning("There's no headlights on player's car");

        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        SetActiveIndividualGUI();

        currentPlayerCarInfo = PlayerData.instance.playerCars.FirstOrDefault(i => i.type == playerCar.type);

        if (CarChanged != null)
            CarChanged();
    }
    /// <summary>
    /// Advances to the next car in the array and wraps around. Example: with 3 cars and the player
    /// on index 2, index + 1 equals 3, so index becomes 0. If the current car isn't found, IndexOf
    /// returns -1 and the result is index 0.
    /// </summary>
    void ChooseNextCar() {
        TurnOffCarsGUI();

        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = false;
        int index = cars.ToList().IndexOf(playerCar);
        if (index + 1 == cars.ToList().Count) {
            index = 0;
        } else {
            index++;
        }
        playerCar = cars.ToList()[index];
        playerCar.view.SetActive(true);
        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = true;
        playerTransform = playerCar.transform;
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;

        playerHeadLights = playerCar.GetComponentInChildren<HeadLights>();
        if (playerHeadLights == null)
            Debug.LogWarning("There's no headlights on player's car");

        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        SetActiveIndividualGUI();

        currentPlayerCarInfo = PlayerData.instance.playerCars.FirstOrDefault(i => i.type == playerCar.type);

        if (CarChanged != null)
            CarChanged();
    }

    /// <summary>
    /// Initial car choice run from Awake. Mission mode uses the car matching the task's car type.
    /// Free ride uses the first car and activates every car's view with its controller disabled, so
    /// only the player's car responds to input.
    /// </summary>
    void ChooseCar() {
        TurnOffCarsGUI();

        if (PlayerData.GameRegime == GameRegime.Mission) {
            playerCar = cars.First(car => car.type == taskController.currentTask.carType);
        } else if (PlayerData.GameRegime == GameRegime.Free) {
            if (PlayerData.instance != null) {
                playerCar = cars.First();
            } else {
                playerCar = cars.First();
            }

            foreach (CarView i in cars) {
                i.view.SetActive(true);
                i.view.GetComponent<RCCCarControllerV2>().enabled = false;
            }

        }
        playerCar.view.SetActive(true);
        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = true;

        // Turns on every particle-system child of the chosen car.
        ParticleSystem[] systems = playerCar.view.GetComponentsInChildren<ParticleSystem>();

        foreach (var ps in systems) {
            ps.transform.gameObject.SetActive(true);
        }

        inDirt = false;

        playerTransform = playerCar.transform;
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;

        playerHeadLights = playerCar.GetComponentInChildren<HeadLights>();
        if (playerHeadLights == null)
            Debug.LogWarning("There's no headlights on player's car");

        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        SetActiveIndividualGUI();

        // In missions the car is moved to the task's start position when one is set.
        if (taskController.currentTask.startPosition != null && PlayerData.GameRegime == GameRegime.Mission) {
            instance.playerTransform.transform.position = taskController.currentTask.startPosition.position;
            instance.playerTransform.transform.rotation = taskController.currentTask.startPosition.rotation;
        }
    }

    /// <summary>
    /// Only Harvester, JCB and MilkTruck have their own panel. A Traktor only logs, and any other
    /// type shows nothing.
    /// </summary>
    public void SetActiveIndividualGUI() {
        switch (playerCar.type) {
            case CarType.Traktor:
                Debug.Log("Here you can set individual GUI for Traktor");
                break;
            case CarType.Harvester:
                individualHarvesterGUI.gameObject.SetActive(true);
                break;
            case CarType.JCB:
                individualJCBGUI.gameObject.SetActive(true);
                break;
            case CarType.MilkTruck:
                individualMilkTruckGUI.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When the tutorial flag is 0, it is marked complete and saved one frame later. The car type
    /// argument is not used.
    /// </summary>
    void CheckTutorialComplition(CarType car) {
        if (PlayerData.tutorialCompleted == 0) {
            StartCoroutine(CompletedTutorialSubstitute());
        }
    }

    IEnumerator CompletedTutorialSubstitute() {
        yield return null;
        TutorialCompleted();
    }

    public void TutorialCompleted() {
        PlayerData.instance.TutorialCompleted();
        PlayerData.instance.SaveData();
    }

    public void TutorialCompletedTimber() {
        PlayerData.instance.TutorialCompletedTimber();
        PlayerData.instance.SaveData();
    }

    public void TutorialCompletedTow() {
        PlayerData.instance.TutorialCompletedTow();
        PlayerData.instance.SaveData();
    }


    // Logic for winning in mission regime. Stops application and shows WinMenu
    void ShowWinMenu() {
        Debug.Log("ShowWinMenu");
        TurnOffCarsGUI();
        AudioManager.instance.PlaySound("win");

        StartCoroutine(InvokeAdOnLevelEnded());

        Pause();

        if (PlayerData.missionLevel == PlayerData.highestLevel && PlayerData.missionLevel < 30) {
            PlayerData.highestLevel++;
        }

        taskController.AddGold(taskController.currentTask.reward);
        PlayerData.instance.SaveData();

        taskController.gameGUI.SetActive(false);
        winMenu.Show(taskController.currentTask.reward);
        commonGameGUI.transform.Find("Pause").gameObject.SetActive(false);
        commonGameGUI.transform.Find("Money").gameObject.SetActive(false);
        instance.commonGUI.SetActive(false);

        PlayerData.instance.SaveData();

        AdsManager.ShowInterstitial(null);
    }

    /// <summary>
    /// Free-ride counterpart of ShowWinMenu. It pays the free-ride task's reward through
    /// taskController and saves, and it does not change level progress.
    /// </summary>
    void ShowTaskCompletionMenu() {
        AudioManager.instance.PlaySound("win");

        StartCoroutine(InvokeAdOnLevelEnded());

        Pause();

        taskController.AddGold(freeRideTaskController.CurrentTask.reward);
        PlayerData.instance.SaveData();

        taskCompletionMenu.Show(freeRideTaskController.CurrentTask.reward);
    }
    
    /// <summary> Call in case of failure in MissionRegime, stops application, plays some sounds, turns off unnecessary GUIs </summary>
    public void GameOver() {
        Pause();
        taskController.gameGUI.SetActive(false);
        instance.commonGUI.SetActive(false);
        lose_screen.SetActive(true);

        TurnOffCarsGUI();

        if (YouLose != null) {
            YouLose();
        }
        AudioManager.instance.PlaySound("fail");

        StartCoroutine(InvokeAdOnLevelEnded());
    }

    /// <summary>
    /// Waits two seconds of unscaled time, so it still runs while Pause holds timeScale at 0.
    /// </summary>
    IEnumerator InvokeAdOnLevelEnded()
    {
        float timeElapsed = 0;
        while (timeElapsed < 2)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    public void Pause() {
        Time.timeScale = 0;
    }

    public void Play() {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Time scale is reset before loading because Time.timeScale is global and would stay at 0 in
    /// the new scene.
    /// </summary>
    public void Restart() {
        Play();
        SceneManager.LoadScene("game");
    }

    public void Menu() {
        Play();
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Advances the mission level and saves before reloading the scene, so the new scene starts on
    /// the next level.
    /// </summary>
    public void NextLevel() {
        Play();
        PlayerData.missionLevel++;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Can be run from the component's context menu in the editor to jump to the highest unlocked
    /// level.
    /// </summary>
    [ContextMenu("LoadHigest")]
    public void LoadLast() {
        PlayerData.missionLevel = PlayerData.highestLevel;
        SceneManager.LoadScene("game");
    }
   
	/// <summary>
	/// Mode 1 uses the on-screen steering wheel, mode 2 uses the accelerometer and mode 3 uses
	/// neither. Any other value leaves the controller's settings unchanged. The controller is read
	/// from instance.playerTransform, so a car must already be chosen.
	/// </summary>
	public void SetStereringType(int i){
		PlayerData.steeringType = i;
		RCCCarControllerV2 playerRCC = instance.playerTransform.GetComponent<RCCCarControllerV2>();

        Debug.Log(playerRCC.gameObject.name);

		  if (PlayerData.steeringType == 1) {
            playerRCC.steeringWheelControl = true;
            playerRCC.useAccelerometerForSteer = false;
        } 

      if (PlayerData.steeringType == 2) {
            playerRCC.steeringWheelControl = false;
            playerRCC.useAccelerometerForSteer = true;
      } 

      if (PlayerData.steeringType == 3) {
          playerRCC.useAccelerometerForSteer = false;
          playerRCC.steeringWheelControl = false;
      } 
    }

    /// <summary>
    /// Takes a popup from the pool at the player's position and nudges it 0.2 units up in the car's
    /// local space.
    /// </summary>
    public void Popup(string message) {
        InGamePopup pp = pull.Pop("Popup").GetComponent<InGamePopup>();
        pp.Show(playerTransform.position, Color.white, message, 0);
        pp.transform.Translate(0, 0.2f, 0, playerTransform);
    }

    /// <summary>
    /// Starts from the nearest reset point. Low fuel below 0.06 overrides it with resPoints[1], and
    /// otherwise durability below 0.08 overrides it with resPoints[0]. The fuel check wins when
    /// both apply.
    /// </summary>
    public void RescueButton() {
        Transform res = GetClosestResetPoint();
        if(PlayerData.Fuel /PlayerData.MaxFuel < 0.06)
        {
            res = instance.resPoints[1];
        }
        else if(PlayerData.Durability /PlayerData.MaxDurability < 0.08)
        {
            res = instance.resPoints[0];
        }

        playerTransform.position = res.position;

        playerTransform.rotation = res.rotation;
        StartCoroutine(FreezeCarRigidbody());
    }

    /// <summary>
    /// Keeps the teleported car kinematic for half a scaled second, so physics does not move it
    /// during that time.
    /// </summary>
    IEnumerator FreezeCarRigidbody() {
        instance.playerTransform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(0.5f);
        instance.playerTransform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Linear search for the nearest point; it returns null when resPoints is empty.
    /// </summary>
    private Transform GetClosestResetPoint() {
        Transform ret = null;
        float dis = float.PositiveInfinity;
        Vector3 position = playerTransform.position;
        foreach (var res in instance.resPoints) {
            float d = Vector3.Distance(res.position, position);
            if (d < dis) {
                ret = res;
                dis = d;
            }
        }
        return ret;
    }


    /// <summary>
    /// Cycles the headlight state on the car and shows the matching icon.
    /// </summary>
    public void ChangeLight() {
        LightStates ls = playerHeadLights.ChangeLight();

        ShowSprite(ls);
    }

    /// <summary>
    /// Hides all three icons, then shows the one for the state; an unknown state leaves all hidden.
    /// </summary>
    void ShowSprite(LightStates ls) {
        lightOff.SetActive(false);
        lightNear.SetActive(false);
        lightFar.SetActive(false);
        switch (ls) {
            case LightStates.OFF:
                lightOff.SetActive(true);
                break;
            case LightStates.NEAR:
                lightNear.SetActive(true);
                break;
            case LightStates.FAR:
                lightFar.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets a flag in PlayerData and loads the menu scene.
    /// </summary>
    public void UpgradeFlag() {
        PlayerData.instance.goToUpgradeMenuFlag = true;
        SceneManager.LoadScene("menu");
    }

    public void Save() {
        PlayerData.instance.SaveData();
    }

    /// <summary>
    /// Shows or hides the map button only while the on-foot player object is active.
    /// </summary>
    public void EnableElementsForPlayerGUI(bool enable) {
        if (instance.playerPerson.gameObject.activeSelf) {
            playerMapButton.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// Callback for the rewarded ad: a completed view adds PAYFORFUEL (50) gold, saves and
    /// refreshes the label.
    /// </summary>
    void GiveReward(bool isComplete) {

        if (isComplete)
        {
          PlayerData.Gold += PAYFORFUEL;
            PlayerData.instance.SaveData();
            moneyText.text = PlayerData.Gold.ToString();
        }
    }

    public void EarnButton()
    {
        AdsManager.ShowRewarded(GiveReward);
    }

    /// <summary>
    /// Each frame the Earn button is made clickable only when ads are enabled.
    /// </summary>
    void Update()
    {
        if(Earn != null)
        Earn.interactable = AdsManager.unityAdsEnabled;
    }

    public Button Earn;
}
