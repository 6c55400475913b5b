/*
 * Slides a panel of buttons in and out and handles its sound, purchase, restore and rating
 * buttons. Start places the buttons root half a screen below its scene height. Open activates
 * every child and tweens back up; Close tweens down, hides the picture and notifies GUIController.
 * The mute toggles flip the SoundController flag and refresh the matching button sprite.
 */
using System;
using UnityEngine;

public class TutorialMenu : MonoBehaviour
{
    [SerializeField] private Transform _cachedTransform;
    [SerializeField] private Transform _buttonsRoot;
    [SerializeField] private SpriteRenderer _pictureRenderer;
    [SerializeField] private MuteButton[] _muteButtons;
    [SerializeField] private GameObject[] _purchaseButtons;
    [SerializeField] private AnimSettings _animSettings;

    /// <summary>
    /// Static, so every TutorialMenu shares the values set by the last Start to run.
    /// </summary>
    private static float _initialY;
    private static float _targetY;

    [Serializable]
    private struct AnimSettings
    {
        public float transTime;
        public iTween.EaseType transEaseType;
    }

    private void Start ()
    {
        _initialY = _buttonsRoot.position.y;
        _targetY = _initialY - MainCamera.Instance.HalfWorldSize.y;
        // Vector2.up * _targetY also sets x and z to zero.
        _buttonsRoot.position = Vector2.up * _targetY;
    }

    private void OnMusicUp ()
    {
        SoundController.Instance.MuteMusic = !SoundController.Instance.MuteMusic;
        // The array must be ordered like MuteButton.EType, since the enum value is the index.
        _muteButtons[(int)MuteButton.EType.Music].UpdateSprite ();
    }

    private void OnSoundUp ()
    {
        SoundController.Instance.MuteSFX = !SoundController.Instance.MuteSFX;
        _muteButtons[(int)MuteButton.EType.SFX].UpdateSprite ();
    }

    private void OnAdsUp ()
    {
        NativeCommon.Instance.OnPurchase();
    }

    private void OnRestoreUp(){
        NativeCommon.Instance.RestorePurchase();
    }

    private void OnRatingUp ()
    {
        NativeCommon.Instance.RateDialog();
    }

    public void Open ()
    {
        // Enumerating a Transform visits only its direct children.
        foreach (Transform t in _cachedTransform)
            t.gameObject.SetActive (true);

        MoveTo (_initialY);
    }

    public void Close ()
    {
        MoveTo (_targetY);
        _pictureRenderer.gameObject.SetActive (false);
        GUIController.Instance.OnTutorialClose ();
    }

    private void MoveTo (float posY)
    {
        iTween.MoveTo (_buttonsRoot.gameObject, iTween.Hash (
            "y", posY,
            "time", _animSettings.transTime,
            "isLocal", false,
            "easetype", _animSettings.transEaseType
        ));
    }

    public void SetPurchaseButtons (bool state)
    {
        foreach (GameObject g in _purchaseButtons)
            g.SetActive (state);
    }
}
