/*
 * Holds one tunable debug value, shows it as "name: value" text and saves it in PlayerPrefs under
 * a key built from the object's name. Every change goes to the DebugMenu, then is redrawn and
 * saved.
 */
using UnityEngine;

public class DebugItem : MonoBehaviour
{

	private const string SAVE_KEY = "Debug_";

	[SerializeField]
	private DebugMenu.EItem _item;

	[SerializeField]
	private DebugMenu _debugMenu;

	[SerializeField]
	private TextMesh _textMesh;

	[SerializeField]
	private float _stepValue;


	private string _format;
	private string _saveKey;

	public float Value
	{
		get;
		private set;
	}

	public float DefaultValue
	{
		get;
		set;
	}

	/// <summary>
	/// Prefers a saved value over DefaultValue, so DefaultValue must be set before this call, as
	/// DebugMenu.Load does. Either way the value is applied to the game at once.
	/// </summary>
	public void Fill()
	{
		_format = gameObject.name + ": {0}";
		_saveKey = SAVE_KEY + gameObject.name;

		if (PlayerPrefs.HasKey(_saveKey))
		{
			Value = PlayerPrefs.GetFloat(_saveKey);
			SetValue(Value);
		}
		else
		{
			Value = DefaultValue;
			SetValue(DefaultValue);
		}
	}

	private void OnMinus()
	{
		Value -= _stepValue;
		SetValue(Value);
	}

	private void OnPlus()
	{
		Value += _stepValue;
		SetValue(Value);
	}

	private void SetValue(float value)
	{
		_debugMenu.SetValue(_item, value);
		_textMesh.text = string.Format(_format, value);

		PlayerPrefs.SetFloat(_saveKey, value);
	}
}
