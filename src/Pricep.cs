using System.Linq;
using UnityEngine;

/// <summary> The trailer: carries a feed package from the shop </summary>
public class Pricep : MonoBehaviour
{
    public bool full;
    public GameObject feedPackage;

    /// <summary> Puts the feed package down where the trailer stands and leaves the trailer empty </summary>
    public void UnloadPackage()
    {
        GameObject package = Instantiate(GameManager.instance.feedPackage, transform.position, Quaternion.identity);
        package.SetActive(true);
        feedPackage.SetActive(false);
        full = false;
        PlayerData.instance.playerTrailers.First(i => i.type == TraktorInstrumentType.PricepContainer).Capacity = 0;
    }
}
