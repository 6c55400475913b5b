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
		this.Localize();
		this._textMesh.text = string.Format(record ? this._recordFormat : this._simpleFormat, value);
		// IsInvoking guards against stacking repeated Blink calls when a record is set more than
		// once.
		if (record && !base.IsInvoking())
		{
			base.InvokeRepeating("Blink", 0f, this._blinkRate);
		}
		this._buffer = value;
		this._recordCase = record;
	}

	private void Blink()
	{
		this._cachedRenderer.enabled = !this._cachedRenderer.enabled;
	}

	public void SetVisible(bool state)
	{
		base.gameObject.SetActive(state);
	}

	private void Localize()
	{
		if (!this._isLocalized)
		{
			// Localization runs only once, and only when both keys are set; otherwise the
			// serialized formats stay as they are.
			if (this._localizationKeySimple != string.Empty && this._localizationKeyRecord != string.Empty)
			{
				this._simpleFormat = LanguageManager.Instance.GetTextValue(this._localizationKeySimple);
				this._recordFormat = LanguageManager.Instance.GetTextValue(this._localizationKeyRecord);
			}
			this._isLocalized = true;
		}
	}

	public void Reset()
	{
		// Reset must run after SetValue, since it redraws the buffered value and then clears the
		// record flag.
		this._textMesh.text = string.Format((!this._recordCase) ? this._simpleFormat : this._recordFormat, this._buffer);
		// In the record case the blinking keeps going through this reset, so only one later reset
		// stops it.
		if (!this._recordCase)
		{
			base.CancelInvoke();
			this._cachedRenderer.enabled = true;
		}
		this._recordCase = false;
	}
}
