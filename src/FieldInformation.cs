/*
 * Serializable record of one field, holding its name, crop type, whether it was bought, cell grid,
 * cell spacing and counters of cells by state.
 */
using System;
[Serializable]
public class FieldInformation
{
    public string fieldName;
    public Agriculture type;
    public FieldCellInformation[,] cells;
    public bool bought;
    public int cutCells;
    public int grownCells;
    public int harvestedCells;
    public int tuks;
    public float cellStep = 2f;
    public int CellsForTukemaker;
    public int HarvestedByTukemaker;
}
