/*
 * Once Init starts the coroutine, it hides every fog piece that is still shown and lies within
 * clearRadius of the player's current position, checking once a second. A hidden piece is never
 * shown again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> Clears the fog pieces near the player, now and as the player drives </summary>
public class FogOfWar : MonoBehaviour
{
    public List<GameObject> fogPieces = new List<GameObject>();
    public float clearRadius = 50f;

    public void Init()
    {
        StartCoroutine(Clear());
    }

    IEnumerator Clear()
    {
        // One wait object is reused for every pass.
        var wfs = new WaitForSeconds(1);
        while (true)
        {
            Vector3 player = GameManager.instance.playerTransform.position;
            foreach (GameObject piece in fogPieces)
            {
                // Pieces already hidden are skipped.
                if (piece.activeSelf && Vector3.Distance(piece.transform.position, player) < clearRadius)
                    piece.SetActive(false);
            }
            yield return wfs;
        }
    }
}
