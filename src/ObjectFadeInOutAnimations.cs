/*
 * Each call stops any running fade and starts a coroutine that lerps the CanvasGroup alpha over
 * fadeDuration, so a fade-out always starts from full alpha.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a panel in and out through its CanvasGroup: fading in activates the panel, fading out
/// deactivates it at the end.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ObjectFadeInOutAnimations : MonoBehaviour
{
    public float fadeDuration = 0.2f;

    private Coroutine _fadeRoutine;

    public void PanelFadeIn()
    {
        gameObject.SetActive(true);
        StartFade(0f, 1f, false);
    }

    public void PanelFadeOut()
    {
        StartFade(1f, 0f, true);
    }

    private void StartFade(float from, float to, bool deactivate)
    {
        // Stops the earlier fade so two fades never write alpha at once; a fade-out stopped this
        // way never deactivates the panel.
        if (_fadeRoutine != null)
        {
            StopCoroutine(_fadeRoutine);
        }
        _fadeRoutine = StartCoroutine(Fade(from, to, deactivate));
    }

    private IEnumerator Fade(float from, float to, bool deactivate)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        // With fadeDuration at zero or below, the loop is skipped and alpha jumps to its target.
        for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
        {
            canvasGroup.alpha = Mathf.Lerp(from, to, t / fadeDuration);
            yield return null;
        }
        // The loop ends before t reaches fadeDuration, so this sets the exact final value.
        canvasGroup.alpha = to;
        _fadeRoutine = null;
        if (deactivate)
        {
            gameObject.SetActive(false);
        }
    }
}
