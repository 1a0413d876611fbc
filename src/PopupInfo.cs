using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary> A message panel that shows a text for a few seconds </summary>
public class PopupInfo : MonoBehaviour
{
    public GameObject panel;
    public Text text;
    public float showTime = 3f;

    IEnumerator hiding;

    public void Show(string message)
    {
        Open(message, HideAfter(false));
    }

    /// <summary> Counts the seconds in real time, so the message also shows while the game is paused </summary>
    public void ShowTimeIndependent(string message)
    {
        Open(message, HideAfter(true));
    }

    void Open(string message, IEnumerator hide)
    {
        if (hiding != null)
            StopCoroutine(hiding);
        panel.SetActive(true);
        text.text = message;
        hiding = hide;
        StartCoroutine(hiding);
    }

    IEnumerator HideAfter(bool realTime)
    {
        float elapsed = 0;
        while (elapsed < showTime)
        {
            elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
        panel.SetActive(false);
    }
}
