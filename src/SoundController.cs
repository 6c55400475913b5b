/*
 * Plays UI and game sound effects and controls music volume. ButtonSound receives OnDown and OnUp
 * messages on a button and asks the SoundController singleton to play its sound on one of them.
 * SoundController keeps one AudioSource per ESound and persists the mute flags as 1 or 0. It
 * raises the jump pitch on each jump until OnHit or Reset restores it. The Torch types hold
 * Android Java handles and an empty method.
 */
using EasyMobile;
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    [SerializeField] private SoundController.ESound _sound;
    /// <summary>
    /// True plays on press and false on release; only one of the two messages makes a sound.
    /// </summary>
    [SerializeField] private bool _playOnDown = true;

    private void OnDown ()
    {
        if (_playOnDown)
            SoundController.Instance.Play (_sound);
    }

    private void OnUp ()
    {
        if (!_playOnDown) {
            SoundController.Instance.Play (_sound);
        }
    }
}

public class SoundController : MonoSingleton<SoundController>
{
    /// <summary>
    /// Indexed by (int)ESound, so the array order must match the enum.
    /// </summary>
    [SerializeField] private AudioSource[] _audioSources;
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private float _pitchStep;

    public enum ESound
    {
        BasicButton,
        Bounce,
        Death,
        Jump,
        LockedCharacter,
        MenuStart,
        Mushroom,
        NewCharacter,
        NewRecord,
        OpenDoor,
        TopHit,
        BottomHit,
        BigButton,
        Gift,
        Reward
    }

    /// <summary>
    /// Static, so the values read in Init are shared by all instances.
    /// </summary>
    private static float _initialPitch;
    private static float _initialMusicVolume;
    private static bool _muteSFX;
    private static bool _muteMusic;

    private float JumpPitch {
        get { return _audioSources [(int)ESound.Jump].pitch; }
        set { _audioSources [(int)ESound.Jump].pitch = value; }
    }

    /// <summary>
    /// Setting the flag also saves it; OnPlay checks it before each sound.
    /// </summary>
    public bool MuteSFX {
        get { return _muteSFX; }
        set { 
            _muteSFX = value; 
            Saving.SetValue ("MuteSFX", value ? 1 : 0);
        }
    }

    public bool MuteMusic {
        get { return _muteMusic; }
        set { 
            _muteMusic = value; 
            Saving.SetValue ("MuteMusic", value ? 1 : 0);
            UpdateMusicVolume (_muteMusic);
        }
    }

    public override void Init ()
    {
        base.Init ();
        _initialPitch = JumpPitch;
        _initialMusicVolume = _musicSource.volume;
        _muteSFX = Saving.GetValue ("MuteSFX") == 1;
        _muteMusic = Saving.GetValue ("MuteMusic") == 1;
        UpdateMusicVolume (_muteMusic);
    }

    public void Play (ESound sound)
    {
        OnPlay (sound, () => {
            _audioSources [(int)sound].Play ();
        });
    }

    public void Play (ESound sound, float delay)
    {
        OnPlay (sound, () => {
            _audioSources [(int)sound].PlayDelayed (delay);
        });
    }

    private void OnPlay (ESound sound, System.Action action)
    {
        if (!MuteSFX && action != null) {
            // If the jump sound is still playing, PlayOneShot layers a new copy instead of
            // restarting it, and the delayed overload's delay is not applied. Each jump raises the
            // pitch: start 1.0 with step 0.05 gives 1.15 after three jumps.
            if (sound == ESound.Jump) {
                AudioSource source = _audioSources [(int)sound];
                if (source.isPlaying)
                    source.PlayOneShot(source.clip);
                else
                    action.Invoke ();
                JumpPitch += _pitchStep;
            } else {
                action.Invoke ();
            }
        }
    }

    private void UpdateMusicVolume (bool mute)
    {
        _musicSource.volume = mute ? 0 : _initialMusicVolume;
    }

    public void OnHit ()
    {
        JumpPitch = _initialPitch;
    }

    /// <summary>
    /// When music is not muted, true silences it and false restores the initial volume; muted music
    /// stays at zero.
    /// </summary>
    public void OnAds (bool state)
    {
        if (!MuteMusic)
            UpdateMusicVolume (state);
    }

    public void Reset ()
    {
        JumpPitch = _initialPitch;
    }
}

public static class  TorchActivity
{
    /// <summary>
    /// Static initializers create these Java handles on first access to TorchActivity, which needs
    /// an Android player.
    /// </summary>
    public static AndroidJavaClass activityClass = new AndroidJavaClass("com.izaron.habr.unitytorch.UnityTorchActivity");
    public static AndroidJavaClass unityActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

    public static AndroidJavaObject activityObj = unityActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
}

public static class Torch
{
  public static void TurnLightOn()
  {
  }
}
