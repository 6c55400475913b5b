using UnityEngine;
using System.Linq;

/// <summary>
/// Генератор уровней
/// </summary>
public class LevelGenerator : MonoSingleton<LevelGenerator>
{
    /// <summary>
    /// Типы элементов
    /// </summary>
    public enum EElementType
    {
        /// <summary>
        /// Кольца
        /// </summary>
        Ring, 

        /// <summary>
        /// Полы
        /// </summary>
        Floor,

        /// <summary>
        /// Облака
        /// </summary>
        Cloud,

        /// <summary>
        /// Холмы
        /// </summary>
        Hill,

        /// <summary>
        /// Количество
        /// </summary>
        Count
    }

    /// <summary>
    /// Порядковый номер заспавненного нового кольца
    /// </summary>
    public static int RingSpawnNumber = 0;

    /// <summary>
    /// Префабы элементов
    /// </summary>
    [SerializeField]
    private Element[] _elementsPrefabs;

    /// <summary>
    /// Корневые трансформы, чтобы разложить всё по иерархии
    /// </summary>
    [SerializeField]
    private Transform[] _elementsRoots;

    /// <summary>
    /// Высота прошлого кольца
    /// </summary>
    private static float _lastRingY;

    /// <summary>
    /// Высота облака по умолчанию
    /// </summary>
    private static float _cloudDefaultY;

    /// <summary>
    /// Флаг высоты облака
    /// </summary>
    private static bool _cloudHeightFlag;

    /// <summary>
    /// В случае, когда должен спавниться гриб
    /// </summary>
    public bool IsMushroomCase
    {
        // This is true on the 3rd, 6th, 9th… spawned ring. Ring.OnSpawn increments the number and
        // a reset sets it to 0.
        get { return ((RingSpawnNumber >= GeneratorValues.MUSHROOM_INTERVAL) && (RingSpawnNumber % GeneratorValues.MUSHROOM_INTERVAL == 0)); }
    }

    /// <summary>
    /// Инициалиция
    /// </summary>
    public override void Init()
    {
        base.Init();

        // The sign of this seed picks whether the first ring goes up or down.
        _lastRingY = Random.Range(-1f, 1f);
    }

    /// <summary>
    /// Загрузка элементов
    /// </summary>
    /// <param name="type">Тип элемента</param>
    /// <param name="count">Количество элементов</param>
    public void LoadElements(EElementType type, int count)
    {
        //создаём пулл
        PoolCollection.CreatePool(type, _elementsPrefabs[(int) type], count);

        //пост настройка
        switch (type)
        {
            // Floors are tuned right after their pool exists, before the hills read floor teeth
            // heights.
            case EElementType.Floor:
                TuneFloors();
                break;
            case EElementType.Cloud:
                // The default cloud height is taken from the prefab, not from a spawned cloud.
                _cloudDefaultY = _elementsPrefabs[(int) type].CachedTransform.position.y;
                break;
        }
    }

    /// <summary>
    /// Устанавливаем начальные позиции
    /// </summary>
    /// <param name="gameover">после завершения игры?</param>
    public void SetInitialPositions(bool gameover)
    {
        // The pool index is cast to EElementType and also indexes _elementsRoots, so pools must be
        // created in enum order. Rings come first, so a count of 1 resets only rings.
        Pool[] pools = PoolCollection.GetPools();

        //если после завершения игры, сбрасываем только пул колец
        int count = gameover ? 1 : pools.Length;

        for (int i = 0; i < count; i++)
        {
            Pool pool = pools[i];

            for (int j = 0; j < pool.Elements.Count; j++)
            {
                // x is the offset plus (gap + first element width) × j. With offset 3, gap 4.5 and
                // width 1, positions are 3, 8.5 and 14. For rings the gap is drawn anew for each
                // j.
                pool.Elements[j].CachedTransform.position =
                    new Vector2(GetOffsetX((EElementType) i) + (GapX((EElementType) i) + pool.Elements[0].Size.x) * j,
                        GetElementHeight((EElementType) i));

                pool.Elements[j].CachedTransform.parent = _elementsRoots[i];

                // OnSpawn runs after positioning, so ring spawn code sees the final place.
                pool.Elements[j].OnSpawn();
            }
        }
    }

    /// <summary>
    /// Спавн элемента
    /// </summary>
    /// <param name="type">Тип ступнчатого элемента</param>
    public static void SpawnElement(EElementType type)
    {
        Pool pool = PoolCollection.GetPool(type);

        Element element = pool.GetElement();

        // The recycled element takes part in Max with its old position, so it must not be the
        // rightmost one.
        float lastX = pool.Elements.Max(t => t.CachedTransform.position.x);

        element.CachedTransform.position = new Vector2(lastX + (GapX(type) + element.Size.x), GetElementHeight(type));
    }

    /// <summary>
    /// Получение растояния между двумя последними элементами
    /// </summary>
    /// <param name="type">Тип ступенчатого элемента</param>
    /// <returns>Расстояние между двумя последними элементами</returns>
    private static float GapX(EElementType type)
    {
        float result = 0;

        switch (type)
        {
            case EElementType.Ring:
                // The gap is a float in 4.32–5, both ends inclusive.
                result = Random.Range(GeneratorValues.RING_MIN_GAP_X, GeneratorValues.RING_MAX_GAP_X);
                break;
            case EElementType.Cloud:
                result = GeneratorValues.CLOUD_GAP_X;
                break;
        }

        // Floors and hills get a gap of 0 and sit edge to edge.
        return result;
    }

    /// <summary>
    /// Получение сдвига первого кольца от центра камеры
    /// </summary>
    /// <param name="type">Тип ступенчатого элемента</param>
    /// <returns>Сдвиг элемента от центра камеры</returns>
    private static float GetOffsetX(EElementType type)
    {
        float result = 0;

        // The first ring starts just past the right screen edge: half the screen width plus half
        // the ring width.
        if (type == EElementType.Ring)
            result = MonoSingleton<MainCamera>.Instance.HalfWorldSize.x +
                     PoolCollection.GetPool(type).Elements[0].HalfSize.x;

        return result;
    }

    /// <summary>
    /// Получение высоты нового элемента
    /// </summary>
    /// <param name="type">Тип  элемента</param>
    /// <returns>Высота нового элемента</returns>
    private static float GetElementHeight(EElementType type)
    {
        float result = 0;

        switch (type)
        {
            case EElementType.Ring:

                Floor floor = (Floor) PoolCollection.GetPool(EElementType.Floor).Elements[0];
                
                // Heights alternate around 0. With a last height of -0.5, the next is drawn from
                // 0.45 up to the top teeth minus 3.54. A non-negative last height makes the next
                // ring at least 0.95 lower.
                if (_lastRingY < 0)
                {
                    float maxY = floor.GetTeethY(Floor.EPart.Top) - GeneratorValues.RING_DIST_TO_UPPER_EDGE_Y;
                    result = Random.Range(_lastRingY + GeneratorValues.RING_MIN_GAP_Y, maxY);
                }
                else
                {
                    float minY = floor.GetTeethY(Floor.EPart.Bottom) + GeneratorValues.RING_DIST_TO_LOWER_EDGE_Y;
                    result = Random.Range(minY, _lastRingY - GeneratorValues.RING_MIN_GAP_Y);
                }

                // The result is kept so the next ring alternates from it.
                _lastRingY = result;

                break;

            case EElementType.Floor:

                result = 0;

                break;

            case EElementType.Cloud:
                
                // Consecutive clouds alternate between the prefab height and 0.88.
                result = _cloudHeightFlag ? GeneratorValues.CLOUD_ALTERNATIVE_POS_Y : _cloudDefaultY;

                _cloudHeightFlag = !_cloudHeightFlag;

                break;

            case EElementType.Hill:

                // The hill sits 1.76 below the floor's bottom teeth.
                floor = (Floor) PoolCollection.GetPool(EElementType.Floor).Elements[0];
                result = floor.GetTeethY(Floor.EPart.Bottom) + GeneratorValues.HILL_DIST_TO_LOWER_EDGE_Y;
                
                break;
        }

        return result;
    }

    /// <summary>
    /// Финальная настройка полов
    /// </summary>
    private static void TuneFloors()
    {
        // The cast assumes every element in the floor pool is a Floor.
        foreach (Floor floor in PoolCollection.GetPool(EElementType.Floor).Elements)
            floor.SetPartsPositions();
    }
}
