/*
 * Turns a trigger zone into a stop where the player's vehicle or a tractor instrument can act,
 * with carStat choosing which kind of stop it is. One frame after Start, in Classroom mode, it
 * shows the zone's Highlight child only when the current task needs what this zone offers. When
 * the player enters, it switches the ambient clip, may show an interstitial ad, and then runs the
 * zone's action. Those actions include refuel and repair buttons, the shop, trailer unloading, the
 * milk hand-off from station to truck to factory, and info popups. Leaving resets the clip and
 * hides what entering opened. All results go through the static PlayerData values, the GameManager
 * singleton, its task controller counters and EventCounter.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

public class CarInteraction : MonoBehaviour
{
    /// <summary>
    /// Chooses both the Classroom highlight rule and what happens on enter and exit. Each zone
    /// instance carries its own value.
    /// </summary>
    public CarEvents carStat;

    /// <summary>
    /// Gold charged when the refill callback runs. The Refill button is also enabled only while
    /// Gold is at least this value.
    /// </summary>
    public const int refillValue = 100;
    /// <summary>
    /// Gold charged by the repair callback, and the gold needed for the Repair button to be
    /// enabled.
    /// </summary>
    public const int repairValue = 100;
    /// <summary>
    /// Only colliders with this tag trigger the zone actions in OnTriggerEnter and OnTriggerExit.
    /// </summary>
    private const string playerTag = "Player";
    /// <summary>
    /// Colliders with this tag are tractor instruments; only the Home zone reacts to them.
    /// </summary>
    private const string instrumentTag = "Instrument";

    private static UnityAction el;
    private static UnityAction em;
    private void Start()
    {
        StartCoroutine(Highlight());
    }

    /// <summary>
    /// Needs a direct child named Highlight and a current task on the task controller; if either is
    /// absent, the lookups below throw.
    /// </summary>
    private IEnumerator Highlight()
    {

        // Waits one frame so the other objects' Start methods, including the one that sets up the
        // current task, have run before it is read.
        yield return null;

        if (PlayerData.GameRegime == GameRegime.Classroom)
        {
            GameObject highlight = transform.Find("Highlight").gameObject;

            ItemType type = GameManager.instance.taskController.currentTask.actionRequired;

            // Maps each zone to the single task action that lights it up. Garage, Train, Bakery,
            // Grainary and CantBuyField always hide it, and any other zone leaves the highlight as
            // it is.
            switch (carStat)
            {
                case CarEvents.Refilling:
                    
                    if (type == ItemType.Refuel)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.Repairing:
                    if (type == ItemType.Repaired)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.Garage:
                    highlight.SetActive(false);
                    break;
                case CarEvents.Shop:
                    if (type == ItemType.FeedBought)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.AreaForMixer:
                    if (type == ItemType.MixerToField)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                // Lights up on the same FeedBought action as the Shop zone.
                case CarEvents.UnloadingArea:
                    if (type == ItemType.FeedBought)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.DairyFactory:
                    if (type == ItemType.SoldMilk)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.FeederArea:
                    if (type == ItemType.MixerToFeeder)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.MilkStaion:
                    if (type == ItemType.TakeMilk)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.Home:
                    if (type == ItemType.DeliveredToHomeStore)
                    {
                        highlight.SetActive(true);
                    }
                    else
                    {
                        highlight.SetActive(false);
                    }
                    break;
                case CarEvents.Train:
                    highlight.SetActive(false);
                    break;

                case CarEvents.Bakery:
                    highlight.SetActive(false);
                    break;

                case CarEvents.Grainary:
                    highlight.SetActive(false);
                    break;

                case CarEvents.CantBuyField:
                    highlight.SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Player entries run audio, then ads, then the zone switch, in that order. Instrument entries
    /// only matter for Home.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == playerTag)
        {
            // Industrial ambience for these four zones. The other zones keep the current clip,
            // except Forest below. Leaving any zone goes back to the farm clip.
            if (carStat == CarEvents.Train
                || carStat == CarEvents.Bakery
                || carStat == CarEvents.Repairing
                || carStat == CarEvents.Grainary)
            {
                AudioManager.instance.PlayBackgroundClip("industrial_zones", true);
            }
            // Every zone except Forest, Classroom, Repairing and Shop shows an interstitial on
            // entry. Refilling then shows another when the button is pressed.
            if (carStat != CarEvents.Forest 
                && carStat != CarEvents.Classroom 
                && carStat != CarEvents.Repairing 
                && carStat != CarEvents.Shop)
            {
                AdsManager.ShowInterstitial(null);
            }
            switch (carStat)
            {
                case CarEvents.Refilling:
                    // Offers the button only when the Fuel to MaxFuel ratio, computed here, is
                    // below 0.8. Otherwise the player just gets a popup.
                    if (PlayerData.Fuel / PlayerData.MaxFuel < 0.8f)
                    {
                        // The delegate runs when the button is pressed. It bumps the event
                        // counter, fills the tank to MaxFuel, charges refillValue gold, shows an
                        // ad and counts a refuel for the task. The gold comparison passed next
                        // decides whether the button is pressable.
                        GameManager.instance.SetFuelInteractionButton(true, "Refill", delegate ()
                        {
                            EventCounter.instance.Counter++;
                            PlayerData.Fuel = PlayerData.MaxFuel;
                            PlayerData.Gold -= CarInteraction.refillValue;
                            AdsManager.ShowInterstitial(null);
                            // Unity object truthiness: with no task controller present, the task
                            // count is skipped.
                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.Refueled++;
                            }
                        },
                        PlayerData.Gold >= CarInteraction.refillValue,
                        true);
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("You don't need to refill");
                    }
                    break;
                case CarEvents.Repairing:
                    // Same 0.8 ratio rule as refilling, applied to Durability and MaxDurability.
                    if (PlayerData.Durability / PlayerData.MaxDurability < 0.8f)
                    {
                        // Pressing restores Durability to MaxDurability, charges repairValue gold
                        // and counts a repair for the task.
                        GameManager.instance.SetRepairInteractionButton(true, "Repair", delegate ()
                        {
                            EventCounter.instance.Counter++;
                            PlayerData.Durability = PlayerData.MaxDurability;
                            PlayerData.Gold -= CarInteraction.repairValue;
                            AdsManager.ShowInterstitial(null);
                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.Repaired++;
                            }
                        },
                        PlayerData.Gold >= CarInteraction.repairValue,
                        true);
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("You don't need to repair");
                    }
                    break;
                case CarEvents.Garage:

                    GameManager.instance.popupInfo.Show("You can’t buy any vehicles right now");
                    break;
                case CarEvents.Shop:
                    // The current instrument's enum name must contain Container, for example a
                    // container trailer. Only then does the shop open.
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Container"))
                    {
                        GameManager.instance.SetShop(true);
                    }
                    else
                    {
                        GameManager.instance.popupInfo.Show("You don’t have any trailer.");
                    }
                    break;
                case CarEvents.Train:
                    GameManager.instance.popupInfo.Show("You can’t use this object right now.");
                    break;
                case CarEvents.Bakery:
                    GameManager.instance.popupInfo.Show("You can’t make any bread right now");
                    break;
                case CarEvents.Grainary:
                    GameManager.instance.popupInfo.Show("You can’t store any grain right now");
                    break;
                case CarEvents.CantBuyField:
                    GameManager.instance.popupInfo.Show("You can’t buy this field right now");
                    break;
                case CarEvents.Forest:
                    AudioManager.instance.PlayBackgroundClip("forest", true);
                    break;
                case CarEvents.Home:
                    break;
                case CarEvents.UnloadingArea:
                    // Unloading happens only in Classroom mode with a container instrument
                    // attached. In Free mode, entering this zone does nothing here.
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Container") && PlayerData.GameRegime == GameRegime.Classroom)
                    {
                        // FindObjectOfType returns the first Pricep found, so this assumes the
                        // scene holds one trailer.
                        if (FindObjectOfType<Pricep>().full)
                        {
                            if (GameManager.instance.fieldsController.type.ToString().Contains("Container"))
                            {
                                FindObjectOfType<Pricep>().UnloadPackage();
                            }
                        }
                        else
                        {
                            GameManager.instance.popupInfo.Show("Trailer empty");
                        }
                    }
                    break;
                // Entering with any instrument whose name contains Mixer counts one mixer-to-field
                // delivery.
                case CarEvents.AreaForMixer:
                    if (GameManager.instance.fieldsController.type.ToString().Contains("Mixer"))
                    {
                        EventCounter.instance.Counter++;
                        if (GameManager.instance.taskController)
                        {
                            GameManager.instance.taskController.MixerToFieldDelivery++;
                        }
                    }
                    break;
                // Milk moves from the station to the truck only when all of these hold: the
                // entering collider itself has a MilkTruck, the truck is not full, and the station
                // is full.
                case CarEvents.MilkStaion:
                    // Looked up before the check below. This assumes a single MilkTruck and a
                    // single MilkStation in the scene.
                    MilkTruck truck = FindObjectOfType<MilkTruck>();
                    MilkStation station = FindObjectOfType<MilkStation>();
                    Debug.Log("!!!!!!!!!!!!");
                    if (other.GetComponent<MilkTruck>() != null)
                    {
                        Debug.Log("&&&&&&&&&&&&");
                        if (truck.full)
                        {
                            GameManager.instance.popupInfo.Show("Milk truck already full");
                        }
                        else if (!station.full)
                        {
                            GameManager.instance.popupInfo.Show("Milking machine has not been filled to 100%.");
                        }
                        else
                        {
                            // The transfer is all or nothing: the truck becomes full at level 100
                            // and its UI text shows 100, while the station is emptied to 0 and
                            // marked not full.
                            EventCounter.instance.Counter++;
                            truck.full = true;
                            truck.fillingLevel = 100;
                            GameManager.instance.containerMilkTruckText.text = 100.ToString();
                            station.full = false;
                            station.FillingLevel = 0f;
                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.TakeMilk++;
                            }
                        }
                    }
                    break;
                // Selling needs the MilkTruck itself to enter while full. It pays a fixed 250
                // gold, empties the truck and counts one milk sale.
                case CarEvents.DairyFactory:
                    if (other.GetComponent<MilkTruck>() != null)
                    {
                        if (!FindObjectOfType<MilkTruck>().full)
                        {
                            GameManager.instance.popupInfo.Show("Milk truck empty");
                        }
                        else
                        {
                            EventCounter.instance.Counter++;
                            FindObjectOfType<MilkTruck>().full = false;
                            FindObjectOfType<MilkTruck>().fillingLevel = 0;
                            GameManager.instance.containerMilkTruckText.text = 0.ToString();
                            PlayerData.Gold += 250;

                            if (GameManager.instance.taskController)
                            {
                                GameManager.instance.taskController.SoldMilk++;
                            }
                        }

                    }
                    break;
                default:
                    break;

            }
        }
        else if (other.CompareTag(instrumentTag))
        {
            // Opens the home store for a container instrument only if its ShopCargo has seeds or
            // fertilizer bought. The instrument must carry both TraktorInstrument and ShopCargo
            // components.
            switch (carStat)
            {
                case CarEvents.Home:
                    if(other.GetComponent<TraktorInstrument>().type.ToString().Contains("Container"))
                    {
                        if(other.GetComponent<ShopCargo>().SeedsBought || other.GetComponent<ShopCargo>().FertilizerBought)
                        {

                            GameManager.instance.SetHomeStore(other.GetComponent<ShopCargo>());
                        }

                    }
                    
                    break;
            }
        }

    }

   

    /// <summary>
    /// Undoes what entering opened: the farm clip for every zone, then hiding the refuel or repair
    /// button or closing the shop. Instruments leaving trigger nothing.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == playerTag)
        {
            AudioManager.instance.PlayBackgroundClip("farm", true);
            switch (carStat)
            {
                case CarEvents.Refilling:
                    // false hides the button. The empty label and null callback clear what
                    // OnTriggerEnter set.
                    GameManager.instance.SetFuelInteractionButton(false, string.Empty, null, true, false);
                    break;
                case CarEvents.Repairing:
                    GameManager.instance.SetRepairInteractionButton(false, string.Empty, null, true, false);
                    break;
                case CarEvents.Garage:
                    break;
                case CarEvents.Shop:
                    GameManager.instance.SetShop(false);
                    break;
                default:
                    break;

            }
        }
        else if (other.CompareTag(instrumentTag))
        {

        }
    }
}
