using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary> A floating text at a world position; hides itself, so the pool can hand it out again </summary>
public class InGamePopup : MonoBehaviour
{
    public Text text;
    public float showTime = 1.5f;

    /// <summary> The game passes 0 as the last value; nothing of the popup depends on it </summary>
    public void Show(Vector3 position, Color color, string message, int value)
    {
        transform.position = position;
        text.color = color;
        text.text = message;
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
    }
}
