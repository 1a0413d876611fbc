using UnityEngine;

/// <summary> The mixer: takes hay bales and feed packages </summary>
public class KUHN : MonoBehaviour
{
    public void Upload(Package package)
    {
        PlayerData.instance.hay.Remove(package.gameObject);
        GameManager.instance.taskController.IncrementItem(
            package.CompareTag("hay") ? ItemType.TukToMixer : ItemType.FeedToMixer, 1);
        Destroy(package.gameObject);
    }
}
