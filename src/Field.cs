/*
 * Lays a grid of cell objects over the field's box collider. The cells are built fresh or restored
 * from the saved FieldInformation with the same name in PlayerData. A coroutine grows the wheat on
 * a timer. FieldCell reports its cuts and tuk-maker pickups back through the CutCells and
 * HarvestedCells setters, and the field's progress logic lives there: every tenth cut spawns a
 * pickup cell, every fifth pickup spawns a tuk, and finishing the cut flips the instrument the
 * field requires. The counters live in fieldInfo, so they travel with the save list, and task
 * counters advance at fixed milestones.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Field : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Written by CalculateCurrentState: Harvester while grown cells lead, TukMaker once cuts catch
    /// up.
    /// </summary>
    public TraktorInstrumentType fieldRequiresInstrument;
    public Sprite plowSprite;
    public Sprite seedSprite;
    public Sprite wetSprite;
    public Sprite fertilizeSprite;
    public Sprite rawSprite;
    public Sprite harviestSprite;


    public FieldInformation fieldInfo;
    /// <summary>
    /// Indexed [x, z], with the same dimensions as fieldInfo.cells, and filled by BuildUpField or
    /// SetUpField.
    /// </summary>
    public FieldCell[,] fieldCells;
    public GameObject cellPrefab;
    public GameObject tukPrefab;
    private BoxCollider boxCollider;
    private LayerMask playerLayer;
    private GameObject agricultureCellPrefab;


    private const string PLAYER_TAG = "Player";
    /// <summary>
    /// Total cells in the grid, set in Start. It stays 0 until then, so GrownCells can match it
    /// only after Start.
    /// </summary>
    private int fieldCellsLength;
    private int fieldCellsCutThreshold;
    public int Raw { get; private set; }
    /// <summary>
    /// Reaching the full cell count recalculates the required instrument and shows an ad. Start
    /// writes fieldInfo.grownCells directly, so it triggers neither.
    /// </summary>
    public int GrownCells
    {
        get
        {
            return fieldInfo.grownCells;
        }
        set
        {
            fieldInfo.grownCells = value;
            if (value == fieldCellsLength)
            {
                CalculateCurrentState();
                AdsManager.ShowInterstitial(null);
            }
        }
    }
    /// <summary>
    /// Called with each new cut count. Every multiple of 10 spawns a pickup cell, and reaching
    /// GrownCells spawns one more for a leftover batch, recalculates the state and resets the
    /// stored count to 0. For example, with GrownCells 25, cuts 10 and 20 spawn cells, and cut 25
    /// spawns a third and completes the field.
    /// </summary>
    public int CutCells
    {
        get
        {
            return fieldInfo.cutCells;
        }
        set
        {
            if (value % 10 == 0)
            {
                MakeCellForTukMaker();
            }
            fieldInfo.cutCells = value;
            if (value == GrownCells)
            {
                if (value % 10 != 0)
                    MakeCellForTukMaker();
                // Runs before the reset, so cuts equal grown here, and the tie in
                // CalculateCurrentState makes TukMaker the required instrument.
                CalculateCurrentState();
                fieldInfo.cutCells = 0;
                AdsManager.ShowInterstitial(null);
            }
            // Integer math, so the milestone is 80 percent rounded down: 25 grown gives 20 and 7
            // grown gives 5. The task harvest count rises once, when that exact cut number
            // arrives.
            if (GameManager.instance.taskController && value == GrownCells * 80 / 100)
            {
                EventCounter.instance.Counter++;
                GameManager.instance.taskController.Harvested++;

            }
        }
    }
    /// <summary>
    /// Counts cells picked up by the tuk maker. Every fifth one, such as 5, 10 or 15, spawns one
    /// tuk.
    /// </summary>
    public int HarvestedCells
    {
        get
        {
            return fieldInfo.HarvestedByTukemaker;
        }
        set
        {
            fieldInfo.HarvestedByTukemaker = value;
            if ((value % 5) == 0)
            {
                MakeTuk();
            }
        }
    }
    public int Tuks
    {
        get
        {
            return fieldInfo.tuks;
        }
        set
        {
            fieldInfo.tuks = value;

        }
    }

    /// <summary>
    /// Spawns a tuk at the tuk maker's ass point, parents it to this field, drops it onto the
    /// terrain and tracks it in PlayerData hay.
    /// </summary>
    private void MakeTuk()
    {

        FieldsController controller = GameManager.instance.fieldsController;

        float terrainHeight = controller.terrain.transform.position.y;

        GameObject go = Instantiate(tukPrefab, TukMaker.instance.ass.position, Quaternion.identity);
        go.transform.SetParent(transform);
        go.name = "tuk ";

        Vector3 newPos = go.transform.position;
        // Terrain.SampleHeight is relative to the terrain's own position, so the terrain's y is
        // added back to get a world height.
        newPos.y = controller.terrain.SampleHeight(go.transform.position) + terrainHeight;
        go.transform.position = newPos;

        Tuks++;
        PlayerData.instance.hay.Add(go);

        // HarvestedCells is checked against 5 and 10 only, so just the first two tuks of a field
        // count toward the task.
        if (GameManager.instance.taskController)
        {
            if (HarvestedCells == 5)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
            if (HarvestedCells == 10)
            {
                GameManager.instance.taskController.Tuked += 1;
            }
        }
    }
    public int CellsForTukemaker
    {
        get
        {
            return fieldInfo.CellsForTukemaker;
        }
        set
        {
            fieldInfo.CellsForTukemaker = value;
        }
    }

    /// <summary>
    /// Spawns a pickup cell at the harvester's ass point, already in ReadyToTukMake with cut grass
    /// shown, so a tuk maker passing over it triggers FieldCell's TukMaker branch.
    /// </summary>
    public void MakeCellForTukMaker()
    {
        FieldsController controller = GameManager.instance.fieldsController;

        float terrainHeight = controller.terrain.transform.position.y;


        GameObject go = Instantiate(cellPrefab, Harvester.instance.ass.position, Quaternion.identity);
        go.transform.SetParent(transform);
        go.name = "cell_for_harvesting ";

        Vector3 newPos = go.transform.position;
        newPos.y = controller.terrain.SampleHeight(go.transform.position) + terrainHeight;
        go.transform.position = newPos;

        FieldCell cell = go.GetComponent<FieldCell>();

        cell.ChangeStateTo(FieldState.ReadyToTukMake);
        cell.fieldRef = this;
        cell.cutGrass.SetActive(true);

        PlayerData.instance.cutGrass.Add(go);

        CellsForTukemaker++;
    }

    /// <summary>
    /// Start order matters. boxCollider must be set before either build path, and the grid must
    /// exist before fieldCellsLength and CalculateCurrentState use it.
    /// </summary>
    private void Start()
    {



        playerLayer = LayerMask.NameToLayer(PLAYER_TAG);

        fieldInfo.fieldName = name;
        boxCollider = GetComponent<BoxCollider>();

        FieldInformation savedField = null;
        if (PlayerData.instance.fieldInfos != null)
            savedField = PlayerData.instance.fieldInfos.FirstOrDefault(i => i.fieldName == fieldInfo.fieldName);


        // A saved grid is restored only in Free mode and only when a save with cells exists under
        // this field's name. Classroom always starts fresh.
        if (PlayerData.instance.fieldInfos == null
            || savedField == null || savedField.cells == null)
        {
            BuildUpField();
        }
        else if (PlayerData.GameRegime == GameRegime.Free)
        {
            SetUpField(savedField);
        }
        else
        {
            BuildUpField();
        }

        fieldCellsLength = fieldCells.GetLength(0) * fieldCells.GetLength(1);

        // Marks every cell as grown. With 25 cells and 0 cuts, CalculateCurrentState then selects
        // Harvester.
        fieldInfo.grownCells = this.fieldCellsLength;
        CalculateCurrentState();

        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        SetInitialState();
        CellsForTukemaker++;

    }

    /// <summary>
    /// Shows the raw sprite on the first SpriteRenderer in the children if any cuts are recorded.
    /// </summary>
    private void SetInitialState()
    {

        if (CutCells > 0)
        {
            spriteRenderer.sprite = rawSprite;
        }
        else
        {

        }



    }

    /// <summary>
    /// Picks the instrument from whichever counter is larger. On a tie the second check wins, so
    /// TukMaker is chosen.
    /// </summary>
    private void CalculateCurrentState()
    {
        int max = Mathf.Max(GrownCells, CutCells);


        if (GrownCells == max)
        {
            fieldRequiresInstrument = TraktorInstrumentType.Harvester;
        }
        if (CutCells == max)
        {
            fieldRequiresInstrument = TraktorInstrumentType.TukMaker;
        }
    }

    /// <summary>
    /// Runs forever at one pass every 2 seconds. Each pass raises the wheat height of growing cells
    /// and matures those that reached full height.
    /// </summary>
    public IEnumerator GrowPlant()
    {
        WaitForSeconds wfs = new WaitForSeconds(2f);
        while (true)
        {
            float ratio;
            // Fast growth, 0.2 per pass or roughly five passes from zero, in Classroom mode or
            // before the first cell ever matures. Otherwise growth is 0.007 per pass. It is
            // recomputed each pass, so a change to firstRun applies on the next tick.
            if (PlayerData.GameRegime == GameRegime.Classroom
                || PlayerPrefs.GetInt("firstRun", 1) == 1)
            {
                ratio = 0.2f;
            }
            else
            {
                ratio = 0.007f;
            }
            for (int i = 0; i < fieldCells.GetLength(0); i++)
            {
                for (int j = 0; j < fieldCells.GetLength(1); j++)
                {
                    // Only PlantGrow cells below full height grow. Any cell at full height is
                    // switched to ReadyToCutting whatever its state, and that also snaps its scale
                    // to exactly one.
                    if (fieldCells[i, j].wheatGrass.transform.localScale.y < 1)
                    {
                        if (fieldCells[i, j].cellInfo.state == FieldState.PlantGrow)
                        {
                            fieldCells[i, j].wheatGrass.transform.localScale += Vector3.up * ratio;
                            // Stores the height in the cell info so a restored field can rebuild
                            // the plant at the same size.
                            fieldCells[i, j].cellInfo.cellScaleY = fieldCells[i, j].wheatGrass.transform.localScale.y;
                        }
                    }
                    else
                    {
                        fieldCells[i, j].ChangeStateTo(FieldState.ReadyToCutting);
                        if (PlayerData.GameRegime == GameRegime.Classroom
                            || PlayerPrefs.GetInt("firstRun", 1) == 1)
                        {
                            // The first maturing cell clears firstRun, which ends fast growth for
                            // later sessions outside Classroom.
                            PlayerPrefs.SetInt("firstRun", 0);
                        }
                    }
                }
            }
            if (PlayerData.GameRegime == GameRegime.Classroom
                            || PlayerPrefs.GetInt("firstRun", 1) == 1)
            {
                ratio = 0.2f;
            }
            else
            {
                ratio = 0.015f;
            }
            yield return wfs;
        }
    }

    /// <summary>
    /// Rebuilds the grid from a save. The saved cells array must be at least count_x by count_z, or
    /// the copy throws on a missing index.
    /// </summary>
    private void SetUpField(FieldInformation tempField)
    {
        Debug.Log("SetUpField");
        FieldsController controller = GameManager.instance.fieldsController;

        float terrainHeight = controller.terrain.transform.position.y;

        // Local-space minimum corner of the box. Cells step from it along x and z and are
        // converted to world space with TransformPoint.
        var offset = boxCollider.center - boxCollider.size / 2;

        // Rounded down, so a partial cell is dropped: a box 10 wide with cellStep 3 gives 3
        // columns.
        int count_x = Mathf.FloorToInt(boxCollider.size.x / fieldInfo.cellStep);
        int count_z = Mathf.FloorToInt(boxCollider.size.z / fieldInfo.cellStep);

        fieldCells = new FieldCell[count_x, count_z];

        fieldInfo.cells = new FieldCellInformation[count_x, count_z];

        for (int k = 0; k < count_x; k++)
            for (int j = 0; j < count_z; j++)
            {
                GameObject go = Instantiate(cellPrefab,
                                                     transform.TransformPoint(offset
                                                     + Vector3.right * fieldInfo.cellStep * k
                                                     + Vector3.forward * fieldInfo.cellStep * j),
                                                     Quaternion.identity);
                go.transform.SetParent(transform);
                go.name = "cell " + k + " " + j;

                Vector3 newPos = go.transform.position;
                newPos.y = controller.terrain.SampleHeight(go.transform.position) + terrainHeight;
                go.transform.position = newPos;

                fieldInfo.cells[k, j] = tempField.cells[k, j];

                go.GetComponent<FieldCell>().fieldRef = this;
                go.GetComponent<FieldCell>().cellInfo = fieldInfo.cells[k, j];
                fieldCells[k, j] = go.GetComponent<FieldCell>();
                fieldCells[k, j].ChangeStateTo(fieldInfo.cells[k, j].state);
                Debug.Log(fieldInfo.cells[k, j].cellScaleY);
                // Restores the saved plant height. This comes after ChangeStateTo, because
                // ReadyToCutting would otherwise leave the scale at one.
                fieldCells[k, j].wheatGrass.transform.localScale =
                    new Vector3(1, fieldInfo.cells[k, j].cellScaleY, 1);
            }
        // From here on, the saved object itself holds this field's counters.
        fieldInfo = tempField;

        // Growth only runs in mission level 1 or Free mode. Otherwise cells stay as built.
        if (PlayerData.missionLevel == 1 || PlayerData.GameRegime == GameRegime.Free)
        {
            StartCoroutine(GrowPlant());
        }
    }

    /// <summary>
    /// Builds a fresh grid with the same layout as SetUpField, taking each cell's cell info as the
    /// starting data, then registers this field in the save list.
    /// </summary>
    private void BuildUpField()
    {
        Debug.Log("BuildUpField");
        fieldInfo.fieldName = name;

        FieldsController controller =

        GameManager.instance.fieldsController;

        float terrainHeight = controller.terrain.transform.position.y;


        Vector3 offset = boxCollider.center - (boxCollider.size / 2);

        int count_x = Mathf.FloorToInt(boxCollider.size.x / fieldInfo.cellStep);
        int count_z = Mathf.FloorToInt(boxCollider.size.z / fieldInfo.cellStep);

        fieldInfo.cells = new FieldCellInformation[count_x, count_z];

        fieldCells = new FieldCell[count_x, count_z];

        for (int k = 0; k < count_x; k++)
            for (int j = 0; j < count_z; j++)
            {
                GameObject go = Instantiate(cellPrefab,
                                                     transform.TransformPoint(offset
                                                     + Vector3.right * fieldInfo.cellStep * k
                                                     + Vector3.forward * fieldInfo.cellStep * j),
                                                     Quaternion.identity);
                go.transform.SetParent(transform);
                go.name = "cell " + k + " " + j;


                Vector3 newPos = go.transform.position;
                newPos.y = controller.terrain.SampleHeight(go.transform.position) + terrainHeight;
                go.transform.position = newPos;

                go.GetComponent<FieldCell>().fieldRef = this;
                fieldCells[k, j] = go.GetComponent<FieldCell>();
                fieldCells[k, j].wheatGrass.SetActive(true);

                fieldInfo.cells[k, j] = fieldCells[k, j].cellInfo;

            }
        Debug.Log(count_x * count_z);

        if (PlayerData.instance.fieldInfos == null)
        {
            PlayerData.instance.fieldInfos = new System.Collections.Generic.List<FieldInformation>();
        }
        // Replaces any earlier entry with this name, so a build leaves a single entry for the
        // field.
        PlayerData.instance.fieldInfos.RemoveAll(i => i.fieldName == fieldInfo.fieldName);
        PlayerData.instance.fieldInfos.Add(fieldInfo);
        if (PlayerData.missionLevel == 1 || PlayerData.GameRegime == GameRegime.Free)
        {
            StartCoroutine(GrowPlant());
        }

    }

    private void DetermineState(int i, int j)
    {
        switch (fieldInfo.cells[i, j].state)
        {
            case FieldState.PlantGrow:
                CutCells++;
                break;
            case FieldState.ReadyToCutting:
                CutCells++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Both entering and leaving switch to the farm clip. This undoes the industrial or forest clip
    /// a zone may have set.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == playerLayer)
        {
            AudioManager.instance.PlayBackgroundClip("farm", true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == playerLayer)
        {
            AudioManager.instance.PlayBackgroundClip("farm", true);
        }
    }


}
