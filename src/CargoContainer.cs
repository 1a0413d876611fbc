/*
 * Moves a level marker between lower and upper anchors in proportion to a player trailer's load
 * over its maximum. Start binds the first trailer whose type matches this container's, and every
 * capacity read and write goes through it, so Start must run first.
 */
using System.Linq;
using UnityEngine;

public class CargoContainer : MonoBehaviour
{
    public TraktorInstrumentType type;
    [SerializeField] private Transform upperLevel;
    [SerializeField] private Transform lowerLevel;
    [SerializeField] private Transform currentLevel;

    private PlayerTrailer _trailer;

    private const string POPUP_FULL_TRAILER = "Trailer is full!";

    public int ContainerCapacity
    {
        get
        {
            return _trailer.Capacity;
        }
        set
        {
            // A value above the maximum leaves the load unchanged and shows a popup, but the
            // marker is refreshed either way.
            if(value <= MaxCapacity)
            {
                _trailer.Capacity = value;
            }
            else
            {
                GameManager.instance.Popup(POPUP_FULL_TRAILER);
            }
            SetCargoLevel();
        }
    }

    private void SetCargoLevel()
    {
        currentLevel.gameObject.SetActive(ContainerCapacity > 15);
        var previousPos = currentLevel.localPosition;
        // Linear interpolation: with lower y 0, upper y 2 and a load of 50 out of 100, the marker
        // goes to y 1.
        var newYPos = lowerLevel.localPosition.y + (upperLevel.localPosition.y - lowerLevel.localPosition.y) * ContainerCapacity / MaxCapacity;
        previousPos.y = newYPos;
        currentLevel.localPosition = previousPos;
    }

    public int MaxCapacity
    {
        get
        {
            return _trailer.MaxCapacity;
        }
    }

    private void Start()
    {
        _trailer = PlayerData.instance.playerTrailers.FirstOrDefault((i) => i.type == type);
    }
}
