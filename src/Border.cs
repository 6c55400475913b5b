/*
 * Places the arena's boundary blocks once at Start and then removes this component. The optional
 * left block sits just past the screen's left edge, is moved further left by the shared OffsetX,
 * and spans the full world height. The bottom and top blocks sit against the first pooled Floor's
 * teeth and are widened to three world widths.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
	public static float OffsetX { get; set; }

	[SerializeField] Transform _leftTransform;
	[SerializeField] Transform _topTransform;
	[SerializeField] Transform _bottomTransform;

	void Start()
	{
		SetBoxPositions();

		// Destroys only this component, not the game object, so the border blocks and their
		// colliders stay in place.
		Destroy(this);
	}

	private void SetBoxPositions()
	{
		if (_leftTransform != null)
		{
			_leftTransform.localPosition =
				Vector2.left * (MonoSingleton<MainCamera>.Instance.HalfWorldSize.x + _leftTransform.localScale.x/2); 
			_leftTransform.localPosition += (Vector3) Vector2.left * OffsetX;
			_leftTransform.localScale = new Vector2(_leftTransform.localScale.x, 
				MonoSingleton<MainCamera>.Instance.WorldSize.y);
		}

		// Needs the Floor pool to hold at least one element, with its parts already positioned,
		// before this Start runs.
		Floor floor = (Floor) PoolCollection.GetPool(LevelGenerator.EElementType.Floor).Elements[0];

		_bottomTransform.localPosition =
			new Vector2(_bottomTransform.localPosition.x,
				floor.GetTeethY(Floor.EPart.Bottom) - _bottomTransform.localScale.y/2);

		_topTransform.localPosition =
			new Vector2(_topTransform.localPosition.x, floor.GetTeethY(Floor.EPart.Top) + _topTransform.localScale.y/2);

		_bottomTransform.localScale = new Vector2(MonoSingleton<MainCamera>.Instance.WorldSize.x*3,
			_bottomTransform.localScale.y); 
		_topTransform.localScale = _bottomTransform.localScale;
	}
}
