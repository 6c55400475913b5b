/*
 * A blink button whose text shows the count of unlocked players against PlayersCount. Each
 * IncreaseValue call adds one.
 */
using UnityEngine;

public class PlayersButton : BlinkButton
{

	[SerializeField]
	private string _format;

	[SerializeField]
	private TextMesh _textMesh;

	[SerializeField]
	private Transform _boxCollider;

	private int _value;

	public void IncreaseValue()
	{
		_value += 1;
		_textMesh.text = string.Format(_format, _value, MonoSingleton<GUIController>.Instance.Players.PlayersCount);
	}

	protected override void OnDown()
	{
		base.OnDown();

		// Moves the collider object to a fixed world position, then runs its Reposition coroutine.
		_boxCollider.position = new Vector3(0f, 0f, -1.1f);
		StartCoroutine(_boxCollider.GetComponent<RepositionBilboard>().Reposition());
	}
}
