/*
 * A window that shows and hides its text object together with itself.
 */
using UnityEngine;

public class InfoMenu : Window
{

	[SerializeField]
	private GameObject _text;

	protected override void SetVisible(bool state)
	{
		base.SetVisible(state);
		_text.SetActive(state);
	}
}
