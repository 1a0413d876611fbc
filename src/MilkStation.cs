using UnityEngine;

/// <summary> The milking machine: fills over game time, full at 100 </summary>
public class MilkStation : MonoBehaviour
{
    public bool full;
    public float FillingLevel;
    public float fillingSpeed = 10f;

    void Update()
    {
        if (full)
            return;
        FillingLevel = Mathf.Min(100f, FillingLevel + fillingSpeed * Time.deltaTime);
        full = FillingLevel >= 100f;
    }
}
