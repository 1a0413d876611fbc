using UnityEngine;
using UnityEngine.UI;

/// <summary> The menu shown when a mission or a free-ride task is done </summary>
public class WinScreen : MonoBehaviour
{
    public Text rewardText;

    public void Show(int reward)
    {
        gameObject.SetActive(true);
        rewardText.text = reward.ToString();
    }
}
