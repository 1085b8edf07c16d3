/*
 * Shows a random victory phrase. It picks one line of the "WinWords" text resource, fades the text
 * in with the FadeGroup on the same object, and fades it out again after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class WinText : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the most recently awakened instance, so callers can reach it without a
    /// reference.
    /// </summary>
    public static WinText instance = null;
    private FadeGroup fadeGroup;
    [SerializeField]
    private Text textField;
    public void Awake()
    {

        instance = this;
        fadeGroup = GetComponent<FadeGroup>();
    }
    public void Show()
    {

        // Calling Show again restarts the three-second window with a new phrase.
        StopAllCoroutines();
        StartCoroutine(IShow());
    }
    IEnumerator IShow()
    {

        //Find words in textFile:
        TextAsset textFile = (TextAsset)Resources.Load("WinWords");
        // Each line of the resource is one candidate phrase.
        string[] words = textFile.text.Split('\n'); //All words
        // The upper bound is exclusive, so any index from 0 to words.Length - 1 can be picked.
        textField.text = words[Random.Range(0, words.Length)]; //Random word

        fadeGroup.UnFade();
        //Showing:
        yield return new WaitForSeconds(3);
        // Runs three scaled seconds after UnFade, so it waits longer while time is slowed and
        // never ends while timeScale is 0.
        fadeGroup.Fade();
    }
}
