/// <summary>
/// Keeps one static Pool per LevelGenerator.EElementType in a four-slot array indexed by the enum's
/// integer value. CreatePool overwrites that slot.
/// </summary>
public class PoolCollection
{
    static Pool[] _pools = new Pool[4];

    public static Pool CreatePool(LevelGenerator.EElementType type, Element prefab, int count)
    {
        _pools[(int)type] = new Pool(prefab, count);
        return GetPool(type);
    }

    public static Pool[] GetPools()
    {
        return _pools;
    }

    public static Pool GetPool(LevelGenerator.EElementType type)
    {
        return _pools[(int)type];
    }
}
