/*
 * Cycles a palette color across every pooled element and the logo. Every COLOR_HITS_STEP hits, the
 * saved color index advances. A separate ring index advances as rings spawn, so rings spawned
 * ahead can carry the upcoming color. The color index persists through Saving; the hit count and
 * ring index are static but not saved.
 */
using UnityEngine;

public class ColorController : MonoSingleton<ColorController>
{
    #region Variables

    [SerializeField] private Color[] _colors;
    [SerializeField] private SpriteRenderer _logoRenderer;

    private static int _colorNumber;
    private static int _ringColorNumber;

    private static int _hitsCount;

    private int ColorNumber
    {
        get { return _colorNumber; }
        set
        {
            _colorNumber = value;
            Saving.SetValue("ColorNumber", value);
        }
    }

    #endregion Variables

    public Color RingColor { get { return _colors[_ringColorNumber]; } }
    
    #region Unity methods

    private void Start()
	{
	    _colorNumber = Saving.GetValue("ColorNumber");
		_ringColorNumber = ColorNumber;

		SetColor(_colors[ColorNumber]);
	}

	#endregion Unity methods

    #region Methods

	public void OnHit()
	{
		_hitsCount++;

        // Trace with a step of 5: the first change happens at hit 6. The count then restarts at 1,
        // so each later change comes after five more hits, again at a count of 6.
        if (ColorTrigger(_hitsCount, GeneratorValues.COLOR_HITS_STEP))
        {
            // The setter saves the value before it is wrapped, but the next line saves the wrapped
            // value, so what is stored ends in range.
            ColorNumber++;
            ColorNumber %= _colors.Length;
            SetColor(_colors[ColorNumber]);
            _hitsCount = 1;
        }
    }

	public void OnSpawnRing()
	{
        if (ColorTrigger(LevelGenerator.RingSpawnNumber, GeneratorValues.COLOR_HITS_STEP))
        {
            _ringColorNumber++;
            _ringColorNumber %= _colors.Length;
        }
	}

	private void SetColor(Color color)
	{
		foreach (Pool pool in PoolCollection.GetPools())
		{
			foreach (Element element in pool.Elements)
			{
				element.SetColor(color);
			}
		}

		_logoRenderer.color = color;
	}

    /// <summary>
    /// True only for a count of one more than a multiple of step, from step + 1 upward. A step of 1
    /// never triggers, and a step of 0 would divide by zero.
    /// </summary>
    private bool ColorTrigger(int hit, int step)
    {
        return hit % step == 1 && hit >= step;
    }

    /// <summary>
    /// Points the ring color back at the current color and clears the hit count.
    /// </summary>
    public void Reset()
    {
        _ringColorNumber = ColorNumber;
        _hitsCount = 0;
    }

    #endregion Methods
}
