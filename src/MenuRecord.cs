/*
 * Shows a score in a TextMesh using a plain or a record format, and in record mode blinks the
 * renderer with a repeating Invoke. On the first SetValue, if both localization keys are set, the
 * two formats are replaced from LanguageManager. Reset redraws the last value and, when the
 * previous call was not a record, stops the blinking.
 */
using SmartLocalization;
using UnityEngine;

public class MenuRecord : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer _cachedRenderer;
	[SerializeField]
	private TextMesh _textMesh;
	[SerializeField]
	private string _simpleFormat;
	[SerializeField]
	private string _recordFormat;
	[SerializeField]
	private string _localizationKeySimple;
	[SerializeField]
	private string _localizationKeyRecord;
	[SerializeField]
	private float _blinkRate;
	private int _buffer;
	private bool _recordCase;
	private bool _isLocalized;

	public void SetValue(int value, bool record)
	{
		Localize();
		_textMesh.text = string.Format(record ? _recordFormat : _simpleFormat, value);
		// The IsInvoking check stops back-to-back records from starting a second repeat.
		if (record && !IsInvoking())
		{
			InvokeRepeating("Blink", 0f, _blinkRate);
		}
		_buffer = value;
		_recordCase = record;
	}

	private void Blink()
	{
		_cachedRenderer.enabled = !_cachedRenderer.enabled;
	}

	public void SetVisible(bool state)
	{
		gameObject.SetActive(state);
	}

	private void Localize()
	{
		if (!_isLocalized)
		{
			if (_localizationKeySimple != string.Empty && _localizationKeyRecord != string.Empty)
			{
				_simpleFormat = LanguageManager.Instance.GetTextValue(_localizationKeySimple);
				_recordFormat = LanguageManager.Instance.GetTextValue(_localizationKeyRecord);
			}
			// The flag is set even when a key is empty, so the lookup is tried only once.
			_isLocalized = true;
		}
	}

	public void Reset()
	{
		_textMesh.text = string.Format(_recordCase ? _recordFormat : _simpleFormat, _buffer);
		// The first Reset after a record keeps the blinking and clears the flag, so the next Reset
		// stops it. Enabling the renderer keeps it from staying hidden mid-blink.
		if (!_recordCase)
		{
			CancelInvoke();
			_cachedRenderer.enabled = true;
		}
		_recordCase = false;
	}
}
