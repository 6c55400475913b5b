/*
 * Counter text with two formats. Outside gameplay, _format shows the value with a target; during
 * gameplay, _gameplayFormat shows only the value. _buffer keeps the last target so OnMainOpen can
 * redraw.
 */
using UnityEngine;
public class MushroomCounter : GUICounter
{
	[SerializeField]
	private string _gameplayFormat;

	private int _buffer;

	private bool _isGameplay;

	public void Increase(int add, int targetValue)
	{
		Value += add;
		if (!_isGameplay)
		{
			_textMesh.text = string.Format(_format, Value, targetValue);
		}
		else
		{
			_textMesh.text = string.Format(_gameplayFormat, Value);
		}
		_buffer = targetValue;
	}

	public void OnStartGameplay()
	{
		_textMesh.text = string.Format(_gameplayFormat, Value);
		_isGameplay = true;
	}

	public void OnMainOpen()
	{
		_textMesh.text = string.Format(_format, Value, _buffer);
		_isGameplay = false;
	}
}
