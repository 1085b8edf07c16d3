/*
 * Fades out the tutorial overlay through its CanvasGroup and then turns it off. The first call to
 * CloseTutorial is the only one that has an effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialUI : MonoBehaviour
{

    private CanvasGroup group;
    /// <summary>
    /// Makes closing happen only once, even if close is pressed again during the fade.
    /// </summary>
    private bool hasClosed = false;
    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }

    public void CloseTutorial()
    {
        if (hasClosed) return;
        hasClosed = true;
        StopAllCoroutines();
        StartCoroutine(IClose());
        
    }

    IEnumerator IClose()
    {
        group.alpha = 1;
        float closeTimer = 1f;
        // Alpha drops by 0.1 each frame, so the fade takes about ten frames, whatever the frame
        // time.
        while (closeTimer >= 0)
        {
            //Fade closing
            group.alpha = closeTimer;
            closeTimer -= 0.1f;
            yield return null;
        }

        // Alpha is set to exactly 0, because the float steps may stop just above it.
        group.alpha = 0;
        group.gameObject.SetActive(false);
    }
}
