using UnityEngine;
using Sirenix.OdinInspector;
/// <summary>
/// Кольцо, которое надо долбить. Активируется триггерами сверху и снизу
/// </summary>
public class Ring : Element
{
    /// <summary>
    /// Состояние
    /// </summary>
    private enum EState
    {
        Simple,
        Animate
    }

    /// <summary>
    /// Число очков за ударное кольцо
    /// </summary>
    private const int RING_VALUE_TOP = 2;
    
    /// <summary>
    /// Число очков за ударное кольцо
    /// </summary>
    private const int RING_VALUE_BOTTOM = 3;
    
    
    /// <summary>
    /// Настройки анимации
    /// </summary>
    [System.Serializable]
    private struct AnimSettings
    {
        public float time;
        public iTween.EaseType easeType;
    }
    
    /// <summary>
    /// Все коллайдеры
    /// </summary>
    [SerializeField]
    private Collider2D[] _colliders2d;
    
    /// <summary>
    /// Эффект
    /// </summary>
    [SerializeField]
    private RingEffect _ringEffect;

    /// <summary>
    /// Пара триггеров
    /// </summary>
    [SerializeField]
    private RingTrigger[] _triggers;

    /// <summary>
    /// Пара трансформов, которых нужно масштабировать
    /// </summary>
    [SerializeField]
    private Transform[] _scaleTransforms;

    /// <summary>
    /// Дверь
    /// </summary>
    [SerializeField]
    private Door _door;

    /// <summary>
    /// Гриб
    /// </summary>
    [SerializeField]
    private Mushroom _mushroom;

    /// <summary>
    /// Настройки анимации
    /// </summary>
    [SerializeField]
    private AnimSettings _animSettings;

    /// <summary>
    /// Состояние
    /// </summary>
    private EState _state;
    

    /// <summary>
    /// Столкновение с кольцом: приостанавливаем игру
    /// </summary>
    void OnCollisionEnter2D()
    {
        // Only a ring still in Simple state pauses play. After Hit the state stays Animate until
        // OnSpawn, so later bounces on this ring are ignored.
        if (_state == EState.Simple)
        {
            MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.Bounce);
            MonoSingleton<GameController>.Instance.SuspendGameplay(true);
        }
    }

    /// <summary>
    /// Ударили
    /// </summary>
    public void Hit(RingTrigger.EType trigger)
    {
        if (_state == EState.Simple)
        {
            // The state is switched first so that a repeated trigger entry during the animation
            // does nothing until OnSpawn resets it to Simple.
            _state = EState.Animate;

            MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.TopHit);
            if (trigger == RingTrigger.EType.Top)
                MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.BottomHit);
            MonoSingleton<SoundController>.Instance.OnHit();

            Player player = MonoSingleton<Player>.Instance;
            // Horizontal player speed is zeroed and vertical speed is kept. The Vector3 is
            // narrowed to the 2D velocity, so z is dropped.
            player.CachedRigidbody2d.velocity = new Vector3(0, player.CachedRigidbody2d.velocity.y);

            _ringEffect.Tween();
            _door.Open();
            // The colliders are turned off so the player passes through the opened ring instead of
            // bouncing off it again.
            EnableColliders(false);

            // The bottom trigger scores RING_VALUE_TOP (2) and the top trigger scores
            // RING_VALUE_BOTTOM (3).
            MonoSingleton<GUIController>.Instance.IncreaseValue(GUIController.EGUI.Score, trigger == RingTrigger.EType.Bottom ? RING_VALUE_TOP : RING_VALUE_BOTTOM);

            // This counts the hit toward the speed-up and performs a queued auto jump before play
            // resumes.
            GameController.OnHit();

            // This resumes the play that OnCollisionEnter2D paused.
            MonoSingleton<GameController>.Instance.SuspendGameplay(false);

            MonoSingleton<ColorController>.Instance.OnHit();
        }
    }
    
    /// <summary>
    /// Выводим за экран
    /// </summary>
    private void MoveOutOfScreen()
    {
        // The ring is moved left by one full camera world width so it leaves the view.
        CachedTransform.position += Vector3.left * MonoSingleton<MainCamera>.Instance.WorldSize.x;
    }
    
    /// <summary>
    /// Разрешить или запретить коллайдеры
    /// </summary>
    /// <param name="state">Состояние</param>
    private void EnableColliders(bool state)
    {
        foreach (Collider2D collider in _colliders2d)
            collider.enabled = state;
    }

    private void SetScale(Vector3 scale)
    {
        foreach (Transform scaleTransform in _scaleTransforms)
            scaleTransform.localScale = scale;
    }

    private void SetPartColor()
    {
        // This assumes the inherited _renderers array has at least three entries; only the first
        // three are recoloured.
        for (int i = 0; i < 3; i++)
            _renderers[i].color = MonoSingleton<ColorController>.Instance.RingColor;
    }

    /// <summary>
    /// Pooled rings are reused, so every per-hit change (scale, colliders, door, effect, state) is
    /// undone here. The spawn number is bumped before ColorController is told of the new ring.
    /// </summary>
    public override void OnSpawn()
    {
        base.OnSpawn();

        //всё стопим
        iTween.Stop(gameObject);

        //сбрасываем всем скейлит
        SetScale(Vector3.one);

        //говорим триггерам, что началась игра
        foreach (RingTrigger trigger in _triggers)
            trigger.OnSpawn();

        //говорим двери, что началась игра
        _door.OnSpawn();

        //говорим грибу, что началась игра
        _mushroom.OnSpawn();

        //говорим эффекту, что началась игра
        _ringEffect.OnSpawn();

        //разрешаем коллайдеры
        EnableColliders(true);

        //обновляем номер спавна
        LevelGenerator.RingSpawnNumber++;

        //говорим контроллеру, что началась игра
        MonoSingleton<ColorController>.Instance.OnSpawnRing();

        //устанавливаем цвет
        SetPartColor();

        //устанавливаем состояние
        _state = EState.Simple;
    }

    public void OnTap()
    {
        foreach (RingTrigger ringTrigger in _triggers)
            ringTrigger.OnTap();
    }

    public override void OnPlayerKill()
    {
        // This shrinks both scale transforms from 1 to 0 through OnValueTo over
        // _animSettings.time.
        iTween.ValueTo
        (
            gameObject,
            iTween.Hash
            (
                "from",
                1f,
                "to",
                0f,
                "time",
                _animSettings.time,
                "isLocal",
                true,
                "onupdate",
                "OnValueTo",
                "onupdatetarget",
                gameObject,
                "easetype",
                _animSettings.easeType
            )
        );

        _door.Open();
    }

    private void OnValueTo(float value)
    {
        // The value runs from 1 down to 0, so 0.5 halves each scale transform.
        SetScale(Vector3.one * value);
    }
    
    /// <summary>
    /// RingEffect calls this once its fade reaches zero alpha.
    /// </summary>
    public void OnTweenComplete()
    {
        MoveOutOfScreen();
    }
}
