/*
 * A floor element whose _partsTransforms order must match EPart: index 0 is Top and index 1 is
 * Bottom. SetPartsPositions puts the bottom part at -(half world height - HalfSize.y/2) and the
 * top part at the mirrored height plus _topOffsetY. GetTeethY returns each part's inner edge,
 * which Border uses.
 */
using UnityEngine;

public class Floor : Element
{
	public enum EPart
	{
		Top,
		Bottom
	}

	[SerializeField] private Transform[] _partsTransforms;
	[SerializeField] private float _topOffsetY;

	public void SetPartsPositions()
	{
		for (int i = 0; i < _partsTransforms.Length; i++)
		{
			_partsTransforms[i].position = CalculatePartPosition((EPart)i);
		}
	}

	private Vector3 CalculatePartPosition(EPart part)
	{
		float posY = MonoSingleton<MainCamera>.Instance.HalfWorldSize.y - HalfSize.y/2;

		if (part == EPart.Top)
		{
			posY = -posY - _topOffsetY;
		}

		return new Vector3(_partsTransforms[(int) part].position.x, -posY, _partsTransforms[(int) part].position.z);
	}

	public float GetTeethY(EPart part)
	{
		// The top edge is the part's y minus HalfSize.y/2 and the bottom edge is its y plus that
		// amount, so both values point toward the play area.
		return _partsTransforms[(int) part].position.y + HalfSize.y/2*(part == EPart.Top ? -1 : 1);
	}
}
