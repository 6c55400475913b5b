/*
 * An integer counter shown in a TextMesh. Increase adds to Value and redraws it with _format. On
 * the first call, _format is replaced by the localized text for _localizationKey whenever that key
 * is non-empty.
 */
using SmartLocalization;

using UnityEngine;

public class GUICounter : MonoBehaviour
{

	[SerializeField]
	protected TextMesh _textMesh;

	[SerializeField]
	protected string _format;

	[SerializeField]
	private string _localizationKey;

	private bool _isLocalized;

	public int Value
	{
		get;
		protected set;
	}

	public void Increase(int add)
	{
		Value += add;
		Localize();

		_textMesh.text = string.Format(_format, Value);
	}

	private void Localize()
	{
		if (!_isLocalized)
		{
			if (_localizationKey != string.Empty)
			{
				_format = LanguageManager.Instance.GetTextValue(_localizationKey);
			}

			// Set even when there is no key, so the lookup runs at most once.
			_isLocalized = true;
		}
	}

	public void SetVisible(bool state)
	{
		gameObject.SetActive(state);
	}
}
