/*
 * Runs the shop panel, where buying feed spends gold, fills the container trailer and loads its
 * feed package. A rewarded ad can grant gold instead. Opening the panel subscribes to gold changes
 * so both labels stay current until it closes.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public Button feedButton, homeButton,earnButton;

    public Text moneyText, feedPriceText;

    private const float FERTILIZER_UNIT_VALUE = 0.3f;

    private const float SEEDS_UNIT_VALUE = 0.2f;

    void Start()
    {
        homeButton.onClick.AddListener(() => {
            gameObject.SetActive(false);
            GameManager.instance.Play();
        });

        feedButton.onClick.AddListener(BuyFeed);
    }

    /// <summary>
    /// Ad callback: gold is added only when the ad finished, so a skipped or failed ad gives
    /// nothing.
    /// </summary>
    void GiveReward(bool isComplete) {
        if (isComplete)
        {
            PlayerData.Gold += 50;
            moneyText.text = PlayerData.Gold.ToString();
        }
    }

    void Update()
    {
        earnButton.interactable = AdsManager.unityAdsEnabled ;
    }

    public void EarnButton()
    {
        AdsManager.ShowRewarded(GiveReward);
    }

    void OnEnable() {
        feedButton.interactable = true;

        // Listeners are cleared first so that reopening the panel never stacks a second handler on
        // the earn button.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButton);

        AdsManager.ShowRewarded(GiveReward);

        // Paired with the unsubscribe in OnDisable, so a hidden panel receives no label updates.
        PlayerData.GoldChanged += ChangeMoneyText;

        ChangeMoneyText();
    }

    void OnDisable()
    {
        PlayerData.GoldChanged -= ChangeMoneyText;
    }

    void ChangeMoneyText()
    {
        moneyText.text = PlayerData.Gold.ToString();

        feedPriceText.text = GetPrice(Products.Feed).ToString();
    }

    public int GetPrice(Products product)
    {
        if (product == Products.Feed)
        {
            return 50;
        }

        return 0;
    }

    void BuyFeed()
    {
        // With the fixed price of 50, a balance of 49 shows the popup and 50 buys the feed and
        // leaves 0.
        if (PlayerData.Gold >= GetPrice(Products.Feed))
        {
            EventCounter.instance.Counter++;

            PlayerTrailer playerTrailer = PlayerData.instance.playerTrailers.FirstOrDefault(i => i.type == TraktorInstrumentType.PricepContainer);

            int cost = GetPrice(Products.Feed);

            PlayerData.Gold -= cost;

            playerTrailer.Capacity = playerTrailer.MaxCapacity;

            Pricep pricep = FindObjectOfType<Pricep>();

            pricep.feedPackage.SetActive(true);
            pricep.feedPackage.GetComponent<Rigidbody>().isKinematic = true;
            pricep.full = true;

            // Stays disabled until the next OnEnable, allowing one purchase per opening.
            feedButton.interactable = false;
            Debug.Log("BuyFeed");

            // Inside a task, a purchase also closes the shop, resumes driving and counts toward
            // the task.
            if (GameManager.instance.taskController)
            {
                gameObject.SetActive(false);
                GameManager.instance.rccCanvas.SetActive(true);
                GameManager.instance.Play();
                Debug.Log("GameManager.instance.rccCanvas.SetActive (true);");
                GameManager.instance.taskController.FeedBought++;
            }
        }
        else
        {
            GameManager.instance.popupInfo.Show("Not enough money");
        }
    }
}
