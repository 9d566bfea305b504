/*
 * Plays a named animation state on a one-shot effect object, optionally starts a FadingScript
 * alpha fade or fade from a tint, drifts it at constant velocity each physics step, and destroys
 * it after aliveTime or the matching clip's length.
 */
using UnityEngine;

public class SpecialEffectBehavior : MonoBehaviour
{
    public string specialEffectName;
    public float fadeTime;
    public float fadeFromColorTime;

    public float aliveTime;
    public float startFrame;

    public Vector2 movement = new Vector2(0,0);
    public Color fadeFromColor = Color.white;

    private Animator _animator;
   
    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void Start()
    {
        // startFrame is passed as normalized time, so 0.5 starts halfway through the state.
        _animator.Play(specialEffectName, 0, startFrame);
        if(fadeTime > 0)
        {
            GetComponent<FadingScript>().StartFading(fadeTime);
        }
        if(fadeFromColor != Color.white)
        {
            // A non-white tint with no duration falls back to half a second.
            if(fadeFromColorTime == 0)
            {
                fadeFromColorTime = 0.5f;
            }
            GetComponent<FadingScript>().StartFadeFromColor(fadeFromColorTime, fadeFromColor);
        }

        // If no clip name matches, aliveTime stays zero and Destroy gets no delay.
        if(aliveTime == 0)
        {
            foreach (AnimationClip clip in _animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name == specialEffectName)
                {      
                    aliveTime = clip.length;
                    break;
                }
            }
        }

        Destroy(gameObject, aliveTime);
    }

    public void SetAlpha(float value)
    {
        var color = GetComponent<SpriteRenderer>().color;
        color.a = value;
        GetComponent<SpriteRenderer>().color = color;
    }

    void FixedUpdate()
    {
        if (movement.x != 0 || movement.y != 0)
        {
            var position = (Vector2)transform.position;
            // movement is in units per second, so (2,0) moves 0.04 units per 0.02 s step.
            position += movement * Time.fixedDeltaTime;
            transform.position = position;
        }
    }
}
