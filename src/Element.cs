/*
 * Base class for pooled level pieces. During gameplay they scroll horizontally at
 * GameController.GameplayVelocity, and at other times they stand still. Once a piece has passed
 * fully beyond the left screen edge, Update asks LevelGenerator to spawn an element of its type
 * and then calls its own OnSpawn, which subclasses override to reset themselves. HalfSize comes
 * from the main renderer's bounds.
 */
using UnityEngine;

public class Element : MonoBehaviour
{
	public Transform CachedTransform { get { return _cachedTransform; } }
	[SerializeField] Transform _cachedTransform;

    [SerializeField] protected Rigidbody2D _cachedRigidbody2d;

    [SerializeField] private SpriteRenderer _cachedRenderer;
    [SerializeField] protected SpriteRenderer[] _renderers;

    [SerializeField]
    private LevelGenerator.EElementType _type;

    [SerializeField] private bool _isPaired;

    public bool IsBusy
    {
        // Example: with half the world width at 5.75 and HalfSize.x at 1, the element stays busy
        // until its x drops below -6.75.
        get { return _cachedTransform.position.x >= -MonoSingleton<MainCamera>.Instance.HalfWorldSize.x - HalfSize.x; }
    }

    public Vector2 HalfSize { get; protected set; }

    public Vector2 Size { get { return HalfSize*2; } }

    protected virtual void Awake()
	{
		HalfSize = _cachedRenderer.bounds.size/2;

        // A paired element counts double height: HalfSize.y is added to itself.
        if (_isPaired)
        {
            HalfSize += Vector2.up*HalfSize.y;
        }
	}

    private void FixedUpdate()
    {
        SetVelocity();
    }

    private void Update()
    {
        if (!IsBusy)
        {
            LevelGenerator.SpawnElement(_type);
            OnSpawn();
        }
    }



    protected virtual void SetVelocity()
    {
        if (GameController.State == GameController.EState.Gameplay)
        {
            // The velocity is written only when it differs from the target, and is zeroed in every
            // non-gameplay state.
            if (_cachedRigidbody2d.velocity.x != GameController.GameplayVelocity)
            {
                _cachedRigidbody2d.velocity = Vector3.right * GameController.GameplayVelocity;
            }
        }
        else
        {
            _cachedRigidbody2d.velocity = Vector2.zero;
        }
    }

    public virtual void SetColor(Color color)
    {
        foreach (SpriteRenderer renderer in _renderers)
        {
            renderer.color = color;
        }
    }


    #region Abstract Methods

    public virtual void OnSpawn() { }

    public virtual void OnPlayerKill() { }

    #endregion Abstract Methods
}
