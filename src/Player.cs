/*
 * Controls the player's body. During gameplay it jumps under 2D physics while FixedUpdate pulls it
 * back toward its starting x; in menus it runs a looping blink animation through PlayerSprites.
 * Death runs as a timed chain: Kill hides the sprite and shows a flicker, OnPlayerKill follows
 * after the flicker's loop time and notifies every ring, and OnGameOver follows after
 * _toGameOverTime and tells GameController. Reset restores the start pose and cancels any pending
 * step of that chain. The selected skin index is persisted under "CurrentPlayer".
 */
using System;
using System.Collections;
using UnityEngine;

public class Player : MonoSingleton<Player>
{
    [SerializeField] private Transform _cachedTransform;
    [SerializeField] private Rigidbody2D _cachedRigidbody2d;
    [SerializeField] private SpriteRenderer _cachedRenderer;
    [SerializeField] private SpriteFlicker _spriteFlicker;
    [SerializeField] private float _toGameOverTime;
    [SerializeField] private AnimSettings _animSettings;
    [SerializeField] private BlinkTimes _blinkTimes;
    [SerializeField] private float _jumpForce;
    [SerializeField] private float _torque;

    /// <summary>
    /// Captured in Init and used by FixedUpdate, ScaleTo and Reset as the rest pose.
    /// </summary>
    private Vector2 _initialPos;
    private Vector3 _initialScale;

    public Transform CachedTransform { get { return _cachedTransform; } }
    public Rigidbody2D CachedRigidbody2d { get { return _cachedRigidbody2d; } }
    public Vector2 Size { get { return _cachedRenderer.bounds.size; } }
    public float JumpForce { get { return _jumpForce; } set { _jumpForce = value; } }
    public float Torque { get { return _torque; } set { _torque = value; } }
    public static int Number{ get { return Saving.GetValue ("CurrentPlayer"); } }

    [Serializable]
    private struct AnimSettings
    {
        public float time;
        public iTween.EaseType easeType;
    }

    [Serializable]
    private struct BlinkTimes
    {
        public float openEyesMin;
        public float openEyesMax;
        public float closeEyes;
        public float jump;
    }

    public override void Init ()
    {
        base.Init ();
        _initialPos = _cachedTransform.position;
        _initialScale = _cachedTransform.localScale;
    }

    private void Start ()
    {
        ScaleTo (false);
    }

    private void OnEnable ()
    {
        StartCoroutine (BlinkInMenu ());
    }

    private void FixedUpdate ()
    {
        // Lerp with factor 10 * deltaTime: at a 0.02 s step the factor is 0.2, so x of 1 with
        // start x 0 becomes 0.8, closing a fifth of the gap per step while y stays under physics.
        if (GameController.State == GameController.EState.Gameplay)
            _cachedRigidbody2d.position = new Vector2 (Mathf.Lerp(_cachedTransform.position.x, _initialPos.x, 10 * Time.deltaTime), _cachedRigidbody2d.position.y);
    }

    public void OnStartGameplay ()
    {
        // Leaving kinematic mode enables Jump; StopAllCoroutines ends the menu blink loop before
        // the jump blink starts.
        CachedRigidbody2d.isKinematic = false;
        StopAllCoroutines ();
        Jump ();
    }

    public void Jump ()
    {
        // Kinematic means menu or dead, so jumps are ignored then. Velocity and spin are zeroed
        // first so every jump gets the same height and spin whatever the current fall.
        if (!_cachedRigidbody2d.isKinematic)
        {
            SoundController.Instance.Play (SoundController.ESound.Jump);
            _cachedRigidbody2d.velocity = Vector2.zero;
            _cachedRigidbody2d.AddForce (_jumpForce * Vector2.up);
            _cachedRigidbody2d.angularVelocity = 0;
            _cachedRigidbody2d.AddTorque (_torque);
            StartCoroutine (Blink ());
        }
    }

    public void Kill ()
    {
        // A disabled renderer marks the player as already dead, so repeated hits during one death
        // do nothing.
        if (_cachedRenderer.enabled)
        {
            SoundController.Instance.Play (SoundController.ESound.Death);
            _cachedRigidbody2d.isKinematic = true;
            _cachedRigidbody2d.velocity = Vector2.zero;
            _cachedRigidbody2d.angularVelocity = 0;
            _cachedRenderer.enabled = false;
            _spriteFlicker.gameObject.SetActive (true);
            ShakeCamera.Instance.OnPlayerKill();
            // Invoked by name; renaming OnPlayerKill or OnGameOver breaks the chain without a
            // compile error.
            Invoke ("OnPlayerKill", _spriteFlicker.LoopTime);
        }
    }

    private void OnPlayerKill ()
    {
        _spriteFlicker.gameObject.SetActive (false);
        foreach (Element ring in PoolCollection.GetPool(LevelGenerator.EElementType.Ring).Elements)
        {
            ring.OnPlayerKill ();
        }
        Invoke ("OnGameOver", _toGameOverTime);
    }

    private void OnGameOver ()
    {
        StartCoroutine(BlinkInMenu());
        GameController.Instance.OnGameOver ();
    }

    public void SetVisible (bool state)
    {
        // Skips SetActive when already in that state; reactivation runs OnEnable and restarts the
        // menu blink.
        if (gameObject.activeSelf != state)
            gameObject.SetActive (state);
    }

    public void SetSprite (Sprite sprite)
    {
        if (_cachedRenderer.sprite != sprite)
            _cachedRenderer.sprite = sprite;
    }

    public void SetSprite (Sprite sprite, int number, bool newSkin)
    {
        // The choice is saved only when the sprite actually changes; newSkin restarts the menu
        // blink so it uses the new index.
        if (_cachedRenderer.sprite != sprite)
        {
            _cachedRenderer.sprite = sprite;
            Saving.SetValue ("CurrentPlayer", number);
            if(newSkin)
            {
                StopAllCoroutines ();
                StartCoroutine (BlinkInMenu ());
            }
        }
    }

    public void ScaleTo (bool zero)
    {
        iTween.ScaleTo (gameObject, iTween.Hash (
            "scale", zero ? Vector3.zero : _initialScale,
            "time", _animSettings.time,
            "easetype", _animSettings.easeType));
    }

    /// <summary>
    /// Shows the additional sprite for _blinkTimes.jump seconds, then the plain main sprite.
    /// </summary>
    private IEnumerator Blink ()
    {
        SetSprite (PlayerSprites.Instance.AdditionalSprites (Number));
        yield return new WaitForSeconds(_blinkTimes.jump);
        SetSprite (PlayerSprites.Instance.MainSprites (Number, false));
    }

    /// <summary>
    /// Endless loop: main or random special sprite for a random time between openEyesMin and
    /// openEyesMax, then the additional sprite for closeEyes, then it starts itself again; it ends
    /// only through StopAllCoroutines or by disabling the object.
    /// </summary>
    private IEnumerator BlinkInMenu ()
    {
        SetSprite (PlayerSprites.Instance.MainSprites (Number, true));
        
        yield return new WaitForSeconds (UnityEngine.Random.Range(_blinkTimes.openEyesMin, _blinkTimes.openEyesMax));
        SetSprite(PlayerSprites.Instance.AdditionalSprites (Number));
        yield return new WaitForSeconds (_blinkTimes.closeEyes);
        SetSprite (PlayerSprites.Instance.MainSprites (Number, true));
        StartCoroutine (BlinkInMenu ());
    }

    public void Reset ()
    {
        _cachedTransform.rotation = Quaternion.identity;
        _cachedTransform.position = _initialPos;
        // Scale is left at zero; ScaleTo(false) grows the player back.
        _cachedTransform.localScale = Vector3.zero;
        _cachedRenderer.enabled = true;
        // Cancels pending OnPlayerKill or OnGameOver calls from an earlier Kill.
        CancelInvoke ();
    }
}
