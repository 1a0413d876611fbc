using System;

[Serializable]
public class PlayerCar
{
    public CarType type;
    public float tankVolume = 100;
    public float MAXTANKVOLUME = 100;
    public float durability = 100;
    public float MAXDURABILITY = 100;
    /// <summary> Grain in the car's bunker </summary>
    public int Capacity;
}
