using UnityEngine;
public class MushroomCounter : GUICounter
{
	[SerializeField]
	private string _gameplayFormat;

	private int _buffer;

	private bool _isGameplay;

	/// <summary>
	/// Outside gameplay the text shows value and target; targetValue is kept so OnMainOpen can
	/// redraw it later.
	/// </summary>
	public void Increase(int add, int targetValue)
	{
		this.Value += add;
		if (!this._isGameplay)
		{
			this._textMesh.text = string.Format(this._format, this.Value, targetValue);
		}
		else
		{
			this._textMesh.text = string.Format(this._gameplayFormat, this.Value);
		}
		this._buffer = targetValue;
	}

	public void OnStartGameplay()
	{
		this._textMesh.text = string.Format(this._gameplayFormat, this.Value);
		this._isGameplay = true;
	}

	public void OnMainOpen()
	{
		this._textMesh.text = string.Format(this._format, this.Value, this._buffer);
		this._isGameplay = false;
	}
}
