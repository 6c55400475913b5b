using UnityEngine;

/// <summary>
/// Константы для генерации уровня
/// </summary>
public class GeneratorValues
{
    /// <summary>
    /// Минимальная скорость
    /// </summary>
    public static float VELOCITY_MIN = -3.2f;
    
    /// <summary>
    /// Максимальная скорость
    /// </summary>
    public static float VELOCITY_MAX = -4.5f;

    /// <summary>
    /// Сколько ударов проходит до изменения скорости
    /// </summary>
    public static int VELOCITY_HITS_STEP = 2;

    /// <summary>
    /// На сколько изменяется скорость
    /// </summary>
    public static float VELOCITY_STEP = -0.1f;

    /// <summary>
    /// Минимальный горизонтальный зазор между кольцами
    /// </summary>
    public static float RING_MIN_GAP_X = 4.32f;

    /// <summary>
    /// Максимальный горизонтальный зазор между кольцами
    /// </summary>
    public static float RING_MAX_GAP_X = 5f;

    /// <summary>
    /// Минимальный вертикальный зазор между кольцами
    /// </summary>
    public const float RING_MIN_GAP_Y = 0.95f;

    /// <summary>
    /// Дистанция между зубьями и нижней гранью кольца
    /// </summary>
    public const float RING_DIST_TO_LOWER_EDGE_Y = 4.22f;

    /// <summary>
    /// Дистанция между зубьями и верхней гранью кольца
    /// </summary>
    public const float RING_DIST_TO_UPPER_EDGE_Y = 3.54f;

    /// <summary>
    /// Через какое число ударов меняется цвет
    /// </summary>
    public static int COLOR_HITS_STEP = 4;

    /// <summary>
    /// Коэффициент сдвига гриба в зависимости от расстояния между кольцами
    /// </summary>
    public const float MUSHROOM_COEF_X = 0.35f;

    /// <summary>
    /// Дистанция от предыдущего кольца
    /// </summary>
    public const float MUSHROOM_DIST_FROM_PREV_RING_Y = 1.33f;

    /// <summary>
    /// Дистанция от следующего кольца
    /// </summary>
    public const float MUSHROOM_DIST_FROM_NEXT_RING_Y = 1f;

    /// <summary>
    /// 1 из скольки ударов спавнится гриб
    /// </summary>
    public const int MUSHROOM_INTERVAL = 3;

    /// <summary>
    /// Интервал между облаками
    /// </summary>
    public const float CLOUD_GAP_X = 3.3f;

    /// <summary>
    /// Альтернативная высота размещения облака
    /// </summary>
    public const float CLOUD_ALTERNATIVE_POS_Y = 0.88f;

    /// <summary>
    /// Дистанция от зубьев холма до нижней границы
    /// </summary>
    public const float HILL_DIST_TO_LOWER_EDGE_Y = -1.76f;
}
