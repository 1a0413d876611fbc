using UnityEngine;

/// <summary> Knows the instrument on the player's car, prices cargo and fills the car's bunker </summary>
public class FieldsController : MonoBehaviour
{
    public Terrain terrain;
    public TraktorInstrument currentInstrument;
    public TraktorInstrumentType type;

    const int CARGO_UNIT_VALUE = 10;

    void Start()
    {
        SetCurrentInstrument();
        GameManager.instance.CarChanged += SetCurrentInstrument;
    }

    void SetCurrentInstrument()
    {
        currentInstrument = GameManager.instance.playerCar.GetComponentInChildren<TraktorInstrument>();
        if (currentInstrument != null)
        {
            type = currentInstrument.type;
            GameManager.instance.SetOnIndividualGUI();
        }
    }

    public int CountCargoValue(CargoContainer cargoContainer)
    {
        return cargoContainer.ContainerCapacity * CARGO_UNIT_VALUE;
    }

    /// <summary> Adds a harvest (or, negative, takes it) to the current car's bunker </summary>
    public void Harvested(Agriculture agriculture, int amount)
    {
        GameManager.instance.currentPlayerCarInfo.Capacity += amount;
    }
}
