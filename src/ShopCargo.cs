using UnityEngine;

/// <summary> What a trailer carries home from the shop </summary>
public class ShopCargo : MonoBehaviour
{
    public bool SeedsBought;
    public bool FertilizerBought;
}
