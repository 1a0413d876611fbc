/*
 * Shows a random sprite from the variants on this object's Image each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeNPCImage : MonoBehaviour
{
  public Image npcImage;
  [Tooltip("Варианты рандомной картинки")] public Sprite[] npcVariants;

  private void Awake()
  {
    npcImage = GetComponent<Image>();
  }

  private void OnEnable()
  {
    // Integer Random.Range excludes its upper bound, so any variant index from zero to Length
    // minus one can be picked.
    npcImage.overrideSprite = npcVariants[Random.Range(0, npcVariants.Length)];
  }
}
