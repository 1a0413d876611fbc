/*
 * Holds one grid cell's state and reacts when a tractor instrument passes through it.
 * ChangeStateTo writes the state to cellInfo and shows the wheat at full height when it is ready
 * to cut. On contact, a harvester cuts ready cells, reports the cut to its Field and the harvest
 * to the fields controller, then replants in Free mode or leaves the cell empty in Classroom. A
 * tuk maker consumes pickup cells made by Field.MakeCellForTukMaker: it reports each one through
 * HarvestedCells and destroys the cell.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FieldCell : MonoBehaviour
{
    public FieldCellInformation cellInfo;
    public Field fieldRef;

    public float cellScaleY;

    [Header("Cell State Gameobjects")]
    public GameObject cutGrass;
    public GameObject wheatGrass;



    private const string TAG_INSTRUMENT = "Instrument";

    GameObject plantedSeed;

    /// <summary>
    /// A y of zero flattens the wheat while keeping its width. In Free mode GrowPlant can then grow
    /// it back from zero.
    /// </summary>
    private readonly Vector3 vector3NoPlants = new Vector3(1, 0, 1);

    private void Start()
    {
    }

    public void ChangeStateTo(FieldState state)
    {
        cellInfo.state = state;

        TurnOffAllCellStateGameobjects();

        switch (state)
        {
            case FieldState.PlantGrow:
                wheatGrass.SetActive(true);
                break;
            case FieldState.ReadyToCutting:
                wheatGrass.SetActive(true);
                wheatGrass.transform.localScale = Vector3.one;
                break;
            default:
                break;
        }
    }

    public void ChooseSeed(Agriculture seedType)
    {
        switch (seedType)
        {
            case Agriculture.Wheat:
                plantedSeed = wheatGrass;
                break;
            default:
                break;
        }
    }

    private void TurnOffAllCellStateGameobjects()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TAG_INSTRUMENT))
        {
            // The action depends on the instrument currently attached through the fields
            // controller, not on the colliding object.
            switch (GameManager.instance.fieldsController.type)
            {
                case TraktorInstrumentType.Harvester:
                    if (cellInfo.state == FieldState.ReadyToCutting)
                    {
                        wheatGrass.transform.localScale = vector3NoPlants;
                        // Goes through Field's CutCells setter, which may spawn a tuk-maker pickup
                        // cell or complete the field.
                        fieldRef.CutCells++;
                        GameManager.instance.fieldsController.Harvested(cellInfo.agriculture, 1);
                        if (PlayerData.GameRegime == GameRegime.Free)
                        {
                            ChangeStateTo(FieldState.PlantGrow);
                        }
                        if (PlayerData.GameRegime == GameRegime.Classroom)
                        {
                            ChangeStateTo(FieldState.none);
                        }
                    }
                    break;
                case TraktorInstrumentType.TukMaker:
                    if (cellInfo.state == FieldState.ReadyToTukMake)
                    {
                        ChangeStateTo(FieldState.none);
                        // Goes through HarvestedCells, so every fifth pickup spawns a tuk.
                        fieldRef.HarvestedCells++;
                        // Destroy takes effect at the end of the frame, so the list cleanup below
                        // still runs.
                        Destroy(gameObject);

                        var toRemove = new List<GameObject>();

                        foreach (var item in PlayerData.instance.cutGrass)
                        {
                            toRemove.Add(item);
                        }
                        PlayerData.instance.cutGrass.RemoveAll(
                            (GameObject x) => { return toRemove.Contains(x); }
                            );
                    }
                    break;
                default:
                    break;
            }

        }
    }
}
