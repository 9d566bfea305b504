using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the sprite of an effect: out to transparent, or from a tint back to white. The two fades
/// work on alpha and on colour separately, so both can run at once.
/// </summary>
public class FadingScript : MonoBehaviour
{
    private Coroutine _fadeRoutine;
    private Coroutine _colorRoutine;

    /// <summary>
    /// Shows the sprite fully, then fades it to transparent over the duration.
    /// </summary>
    public void StartFading(float duration)
    {
        if (_fadeRoutine != null)
        {
            StopCoroutine(_fadeRoutine);
        }
        _fadeRoutine = StartCoroutine(FadeOut(duration));
    }

    /// <summary>
    /// Tints the sprite with the colour, then fades the tint back to white over the duration.
    /// </summary>
    public void StartFadeFromColor(float duration, Color color)
    {
        if (_colorRoutine != null)
        {
            StopCoroutine(_colorRoutine);
        }
        _colorRoutine = StartCoroutine(FadeFromColor(duration, color));
    }

    private IEnumerator FadeOut(float duration)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            SetAlpha(spriteRenderer, 1f - t / duration);
            yield return null;
        }
        SetAlpha(spriteRenderer, 0f);
        _fadeRoutine = null;
    }

    private IEnumerator FadeFromColor(float duration, Color color)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            SetTint(spriteRenderer, color, t / duration);
            yield return null;
        }
        SetTint(spriteRenderer, color, 1f);
        _colorRoutine = null;
    }

    private void SetAlpha(SpriteRenderer spriteRenderer, float alpha)
    {
        Color current = spriteRenderer.color;
        current.a = alpha;
        spriteRenderer.color = current;
    }

    // Moves the tint from the colour towards white by the given fraction, keeping the alpha.
    private void SetTint(SpriteRenderer spriteRenderer, Color color, float fraction)
    {
        spriteRenderer.color = new Color(Mathf.Lerp(color.r, 1f, fraction), Mathf.Lerp(color.g, 1f, fraction),
            Mathf.Lerp(color.b, 1f, fraction), spriteRenderer.color.a);
    }
}
