/*
 * Plays the ring-hit effect. Tween swaps the ring's sprites for the effect sprite, starts an
 * endless ping-pong vertical shake and begins a blink coroutine. When blinking ends, Update fades
 * the sprite's alpha to zero and then notifies the ring, which moves itself off screen. OnSpawn
 * cancels this and restores the starting look, so a pooled ring can be reused.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Эффект кольца
/// </summary>
public class RingEffect : MonoBehaviour
{
    /// <summary>
    /// Настройки анимации
    /// </summary>
    [System.Serializable]
    private struct AnimSettings
    {
        public int blinksCount;
        public float blinkTime;
        public float shakeAmountY;
        public float shakeTime;
        public iTween.EaseType shakeEaseType;
        /// <summary>
        /// Alpha removed per second, not a duration: a value of 2 fades from 1 to 0 in about half a
        /// second.
        /// </summary>
        public float fadeTime;
    }
    
    /// <summary>
    /// Трансформ
    /// </summary>
    [SerializeField]
    private Transform _cachedTransform;
    
    /// <summary>
    /// Рендерер
    /// </summary>
    [SerializeField]
    private SpriteRenderer _cachedRenderer;

    /// <summary>
    /// Пара рендеров sprite'ов кольца
    /// </summary>
    [SerializeField]
    private SpriteRenderer[] _ringRenderers2d;

    /// <summary>
    /// Настройки анимации
    /// </summary>
    [SerializeField]
    private AnimSettings _animSettings;

    /// <summary>
    /// Кольцо
    /// </summary>
    [SerializeField]
    private Ring _ring;

    /// <summary>
    /// Режим затухания
    /// </summary>
    private bool _fadeMode;


    void Update()
    {
        if (_fadeMode)
        {
            Color col = _cachedRenderer.color;
            // Alpha may drop below zero. The next frame then takes the else branch, which clears
            // _fadeMode, so the ring is notified once per fade.
            if (col.a > 0)
            {
                col.a -= _animSettings.fadeTime * Time.deltaTime;
                _cachedRenderer.color = col;
            }
            else
                OnTweenComplete();
        }
    }


    /// <summary>
    /// Анимируем
    /// </summary>
    public void Tween()
    {
        EnableRenderer(true);
        // The ring's own sprites stay hidden until OnSpawn shows them again.
        EnableRingRenderers(false);

        //пружинка
        iTween.MoveBy
        (
            _cachedRenderer.gameObject,
            iTween.Hash
            (
                "y",
                _animSettings.shakeAmountY,
                "time",
                _animSettings.shakeTime,
                "isLocal",
                true,
                "easetype",
                _animSettings.shakeEaseType,
                "looptype",
                iTween.LoopType.pingPong
            )
        );

        //мигание
        StartCoroutine(Blink(_animSettings.blinksCount, _animSettings.blinkTime));
    }

    /// <summary>
    /// Мигает
    /// </summary>
    private IEnumerator Blink(int numBlinks, float seconds)
    {
        // With blinksCount 3 and blinkTime 0.1, this toggles six times over about 0.6 s. An even
        // toggle count returns the sprite to its state at the start.
        for (int i = 0; i < numBlinks * 2; i++)
        {
            EnableRenderer(!_cachedRenderer.enabled);
            yield return new WaitForSeconds(seconds);
        }

        EnableRenderer(true);
        OnBlinkComplete();
    }
    
    /// <summary>
    /// Разрешить/запретить рендеринг текущего кольца
    /// </summary>
    /// <param name="state">Состояние</param>
    private void EnableRenderer(bool state)
    {
        _cachedRenderer.enabled = state;
    }
    
    /// <summary>
    /// Разрешить/запретить рендеринг кольца, на котором ведётся эффект
    /// </summary>
    /// <param name="state">Состояние</param>
    private void EnableRingRenderers(bool state)
    {
        foreach (SpriteRenderer ringRenderer in _ringRenderers2d)
            ringRenderer.enabled = state;
    }

    /// <summary>
    /// Закончили мигать
    /// </summary>
    private void OnBlinkComplete()
    {
        _fadeMode = true;
    }

    /// <summary>
    /// Закончили анимацию
    /// </summary>
    private void OnTweenComplete()
    {
        // The ring moves itself left by one screen width here.
        _ring.OnTweenComplete();

        _fadeMode = false;
    }
    
    /// <summary>
    /// Сбрасываем
    /// </summary>
    public void OnSpawn()
    {
        // Stops a running blink so it cannot re-enable the effect sprite after this reset.
        StopAllCoroutines();

        iTween.Stop(gameObject);

        _fadeMode = false;
        // Restores full opacity, since a finished fade leaves alpha at or below zero.
        _cachedRenderer.color = new Color(_cachedRenderer.color.r, _cachedRenderer.color.g, _cachedRenderer.color.b, 1);
        _cachedTransform.localPosition = Vector3.zero;

        EnableRenderer(false);
        EnableRingRenderers(true);
    }
}
