using UnityEngine;

/// <summary>
/// Базовая функциональность для кнопок
/// </summary>
public class BasicButton : MonoBehaviour
{
    /// <summary>
    /// трансформ
    /// </summary>
    [SerializeField]
    protected Transform _cachedTransform;

    /// <summary>
    /// Рендерер
    /// </summary>
    [SerializeField]
    protected SpriteRenderer _cachedRenderer;

    /// <summary>
    /// Цель для отправки сообщения
    /// </summary>
    [SerializeField]
    private GameObject _target;

    /// <summary>
    /// Имя метода
    /// </summary>
    [SerializeField]
    private string _methodName;
    
    /// <summary>
    /// Нажатие
    /// </summary>
    protected virtual void OnDown()
    {
        // Pressing sends the message; releasing does nothing in this class.
        ProcessMessage();
    }

    /// <summary>
    /// Отжатие
    /// </summary>
    protected virtual void OnUp()
    {
    }

    /// <summary>
    /// Послаем сообщение
    /// </summary>
    protected void ProcessMessage()
    {
        // Unity's bool check also treats a destroyed target as missing.
        if (!_target || string.IsNullOrEmpty(_methodName))
        {
            Debug.LogWarning("Not set target or method name!");
            return;
        }

        // With default options SendMessage requires a receiver and logs an error if no component
        // has the method.
        _target.SendMessage(_methodName);
    }

    /// <summary>
    /// Устанавливаем видимость
    /// </summary>
    /// <param name="state">Видимость</param>
    public void SetVisible(bool state)
    {
        gameObject.SetActive(state);
    }
}
