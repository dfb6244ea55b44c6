/*
 * Plays one-shot clips and the music for a part of the day through the two AudioSources on its
 * object. Init sets their volumes from the saved settings' x and y and starts the saved time's
 * song; each enum's integer value indexes its clip array.
 */
using UnityEngine;

/// <summary>
/// Plays the sounds and the music of the time of day. Its object carries two AudioSources: [0] effects, [1] music.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip[] SoundEffects;
    public AudioClip[] SFXClips;
    public AudioClip[] Songs;

    private AudioSource _fxSource;
    private AudioSource _musicSource;

    private void Awake()
    {
        Instance = this;
        // Fewer than two AudioSources makes the indexing below throw.
        AudioSource[] sources = GetComponents<AudioSource>();
        _fxSource = sources[0];
        _musicSource = sources[1];
    }

    public void Init(PlayerStatsFile ps)
    {
        _fxSource.volume = ps.SavedAudioSettings.x;
        _musicSource.volume = ps.SavedAudioSettings.y;
        SetSongTime(ps.Time);
    }

    public void PlayFX(SoundEffect fx, float volume = 1f)
    {
        _fxSource.PlayOneShot(SoundEffects[(int)fx], volume);
    }

    public void PlaySFX(SFX fx, float volume = 1f)
    {
        _fxSource.PlayOneShot(SFXClips[(int)fx], volume);
    }

    public void SetSongTime(DayTime time)
    {
        _musicSource.clip = Songs[(int)time];
        _musicSource.Play();
    }
}
