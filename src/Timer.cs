/*
 * Plays a round-start countdown of numbers and then "GO". Each step shows the text for half a
 * second and hides it for half a second. It uses real time, so it keeps running while
 * Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Timer : MonoBehaviour
{
    private enum TimerState { Idle, Show }
    private TimerState currentState = TimerState.Idle;
    [SerializeField]
    private Text timerText;
    [SerializeField]
    private Animator timerAnimator;
	
    /// <summary>
    /// Calls made while a countdown is running are ignored.
    /// </summary>
    public void Play(int seconds)
    {
        if (currentState == TimerState.Idle)
        {
            StartCoroutine(IPlay(seconds));
        }
    }

    IEnumerator IPlay(int seconds)
    {
        currentState = TimerState.Show;
        int time = seconds;
        // Example: Play(3) shows 3, 2 and 1, then "GO", for four real seconds in total.
        while (time > 0)
        {
            timerText.text = string.Empty + time;
            timerAnimator.Play("Show");
            // WaitForSecondsRealtime ignores timeScale, so the countdown still moves while the
            // game is paused.
            yield return new WaitForSecondsRealtime(0.5f);
            timerAnimator.Play("Hide");
            yield return new WaitForSecondsRealtime(0.5f);
            time--;
        }
        timerText.text = "GO";
        timerAnimator.Play("Show");
        yield return new WaitForSecondsRealtime(0.5f);
        timerAnimator.Play("Hide");
        yield return new WaitForSecondsRealtime(0.5f);
        // The timer returns to Idle only after the "GO" step, so Play can then start again.
        currentState = TimerState.Idle;
    }
}
