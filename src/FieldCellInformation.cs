/*
 * Serializable per-cell field data, where each new cell starts in the PlantGrow state.
 */
using System;
[Serializable]
public class FieldCellInformation
{
    public FieldState state;
    public Agriculture agriculture;
    public float cellScaleY;

    

    public FieldCellInformation()
    {
        state = FieldState.PlantGrow;
    }
}
