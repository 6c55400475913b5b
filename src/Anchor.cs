/*
 * Once, on Start, moves five anchor transforms to the corners and top center of the camera's world
 * view, using half its world size around the origin, then removes this component.
 */
using UnityEngine;

/// <summary>
/// Привязка игровых позиций
/// </summary>
public class Anchor : MonoBehaviour
{
    /// <summary>
    /// Типы якорей
    /// </summary>
    private enum EType
    {
        /// <summary>
        /// Each value indexes _anchors, so the array needs these five entries in this order.
        /// </summary>
        TopLeft,
        BottomLeft,
        
        TopRight,
        BottomRight,
        
        TopCenter
    }

    /// <summary>
    /// Привязки
    /// </summary>
    [SerializeField]
    private Transform[] _anchors;

    /// <summary>
    /// Настройка позиций
    /// </summary>
    private void Start()
    {
        Vector2 halfSize = MonoSingleton<MainCamera>.Instance.HalfWorldSize;

        _anchors[(int)EType.TopLeft].position = new Vector2(-halfSize.x, halfSize.y);
        _anchors[(int)EType.BottomLeft].position = -halfSize;

        _anchors[(int)EType.TopRight].position = halfSize;
        _anchors[(int)EType.BottomRight].position = new Vector2(halfSize.x, -halfSize.y);

        _anchors[(int)EType.TopCenter].position = new Vector2(0f, halfSize.y);

        Destroy(this);
    }
}
