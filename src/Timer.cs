using UnityEngine;

/// <summary> Counts down on game time while active; the game is over at zero </summary>
public class Timer : MonoBehaviour
{
    public bool timerActive;
    public float residualTime;

    void Update()
    {
        if (!timerActive)
            return;
        residualTime = Mathf.Max(0f, residualTime - Time.deltaTime);
        if (residualTime <= 0f)
        {
            timerActive = false;
            GameManager.instance.GameOver();
        }
    }
}
