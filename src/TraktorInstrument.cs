using UnityEngine;

/// <summary> The instrument or trailer a car carries </summary>
public class TraktorInstrument : MonoBehaviour
{
    public TraktorInstrumentType type;
}
