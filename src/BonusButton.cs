using UnityEngine;

/// <summary>
/// Базовая функциональность для бонусных кнопок
/// </summary>
public class BonusButton : MonoBehaviour
{
    /// <summary>
    /// Коллайдер
    /// </summary>
    [SerializeField]
    protected Collider2D _cachedCollider;
    
    /// <summary>
    /// Рендереры
    /// </summary>
    [SerializeField]
    protected Renderer[] _renderers;
    
    /// <summary>
    /// Устанавливаем видимость
    /// </summary>
    /// <param name="state">Видимость</param>
    protected void EnableRenderers(bool state)
    {
        // Only renderers are switched; the collider is left as it is.
        foreach (Renderer renderer in _renderers)
            renderer.enabled = state;
    }
}
