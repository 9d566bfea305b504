using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent singleton that plays the music themes and the interface sounds at the volumes set in
/// the options. Clips are loaded from Resources "Sounds/".
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    // Current sound volume (0..1); combat code also applies it to its own audio sources.
    public float soundVolume;

    private float _musicVolume;
    private string _currentTheme;
    private AudioSource _musicSource;
    private AudioSource _soundSource;
    private Coroutine _fadeRoutine;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        _musicSource = gameObject.AddComponent<AudioSource>();
        _musicSource.loop = true;
        _soundSource = gameObject.AddComponent<AudioSource>();

        // The title runs first; its PlayMusic(true) starts this theme.
        _currentTheme = "menu_theme";
        _musicSource.clip = Resources.Load("Sounds/" + _currentTheme) as AudioClip;
    }

    public void PlaySound(string soundName, bool randomPitch = false)
    {
        _soundSource.clip = Resources.Load("Sounds/" + soundName) as AudioClip;
        _soundSource.pitch = randomPitch ? Random.Range(0.9f, 1.1f) : 1f;
        _soundSource.volume = soundVolume;
        _soundSource.Play();
    }

    public void PlayHoverSound()
    {
        PlaySound("hover");
    }

    /// <summary>
    /// Starts the current theme, or stops the music entirely.
    /// </summary>
    public void PlayMusic(bool on)
    {
        if (on)
        {
            if (!_musicSource.isPlaying)
            {
                _musicSource.Play();
            }
        }
        else
        {
            _musicSource.Stop();
        }
    }

    public void SetMusicVolume(float volume)
    {
        _musicVolume = volume;
        _musicSource.volume = volume;
    }

    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
    }

    /// <summary>
    /// Fades the music from its set volume to the target over the duration (scaled time). The next
    /// theme restores the set volume.
    /// </summary>
    public void FadeAudio(float duration, float targetVolume)
    {
        StopFade();
        _fadeRoutine = StartCoroutine(Fade(duration, targetVolume));
    }

    public void PlayMenuTheme()
    {
        PlayTheme("menu_theme");
    }

    public void PlayBattleTheme()
    {
        PlayTheme("battle_theme");
    }

    public void PlayVictoryTheme()
    {
        PlayTheme("victory_theme");
    }

    public void PlayRetreatTheme()
    {
        PlayTheme("retreat_theme");
    }

    /// <summary>
    /// Switches the music only when the theme differs; with the music volume at zero the clip is
    /// set but not played.
    /// </summary>
    private void PlayTheme(string themeName)
    {
        StopFade();
        _musicSource.volume = _musicVolume;
        if (_currentTheme == themeName)
        {
            return;
        }
        _currentTheme = themeName;
        _musicSource.clip = Resources.Load("Sounds/" + themeName) as AudioClip;
        if (_musicVolume > 0f)
        {
            _musicSource.Play();
        }
    }

    private IEnumerator Fade(float duration, float targetVolume)
    {
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            _musicSource.volume = Mathf.Lerp(_musicVolume, targetVolume, t / duration);
            yield return null;
        }
        _musicSource.volume = targetVolume;
        _fadeRoutine = null;
    }

    private void StopFade()
    {
        if (_fadeRoutine != null)
        {
            StopCoroutine(_fadeRoutine);
            _fadeRoutine = null;
        }
    }
}
