/*
 * Drives a 2D light's intensity. Start fades it from startIntensity to targetIntensity over
 * fadeInDuration. After that, whenever no fade is running and updateFlicker is set, Update starts
 * a new fade toward a random value within flickerPerc of targetIntensity. The coroutine sets
 * _isChanging before its first yield and clears it at the end, so Update does not start a second
 * fade while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightControl : MonoBehaviour
{
    public float startIntensity;
    public float targetIntensity;
    public float fadeInDuration;
    public float flickerPerc;
    public float flickerDuration;
    public bool updateFlicker;

    bool _isChanging = true;
    Light2D _lightSource;

    private System.Random rand;

    private void Awake()
    {
        rand = new System.Random();
        _lightSource = gameObject.GetComponent<Light2D>();
    }

    void Start()
    {
        _lightSource.intensity = startIntensity;
        if (startIntensity != targetIntensity)
        {
            StartCoroutine(GraduallyChangeIntensityToValue(targetIntensity, fadeInDuration));
        }
        else
        {
            _isChanging = false;
        }
    }

    private void Update()
    {
        if (updateFlicker && !_isChanging)
        {
            // With targetIntensity 2 and flickerPerc 0.1, the random target lies between 1.8 and
            // 2.2.
            float minValue = targetIntensity * (1 - flickerPerc);
            float maxValue = targetIntensity * (1 + flickerPerc);
            float randomValue = minValue + (float)rand.NextDouble() * (maxValue - minValue);
            StartCoroutine(GraduallyChangeIntensityToValue(randomValue, flickerDuration));
        }
    }

    IEnumerator GraduallyChangeIntensityToValue(float targetValue, float duration)
    {
        _isChanging = true;
        var currentTime = 0f;
        var start = _lightSource.intensity;
        while (currentTime < duration)
        {
            // Time advances before the lerp, and Mathf.Lerp clamps t at 1, so the last step lands
            // exactly on the target. A duration of zero or less skips the loop and leaves the
            // intensity unchanged.
            currentTime += Time.deltaTime;
            _lightSource.intensity =
                Mathf.Lerp(start, targetValue,
                    currentTime / duration);
            yield return null;
        }

        _isChanging = false;
    }




}
