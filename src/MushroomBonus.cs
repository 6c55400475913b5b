/*
 * Singleton popup that shows a value and runs a chain of scale tweens. Each tween's oncomplete
 * calls Tween again until the list runs out. After a delay, OnTweenComplete hides the popup and
 * runs the callback, but only while PlayersMenu.IsUnlockCase is set. OnStartGameplay cancels any
 * run and restores the scale captured in Init.
 */
using System;
using UnityEngine;

public class MushroomBonus : MonoSingleton<MushroomBonus>
{
	[SerializeField]
	private Transform _cachedTransform;
	[SerializeField]
	private TextMesh _textMesh;
	[SerializeField]
	private string _format;
	[SerializeField]
	private AnimSettings _animSettings;
	private Action _action;
	private int _tweenNumber;
	private Vector3 _initialScale;

	public bool IsVisible
	{
		get
		{
			return gameObject.activeSelf;
		}
	}

	public override void Init()
	{
		base.Init();
		// Captured once, so OnStartGameplay can undo a tween that stopped partway.
		_initialScale = _cachedTransform.localScale;
		SetVisible(false);
	}

	public void Animate(Action action, int value)
	{
		_action = action;
		SetText(value);
		Tween();
	}

	private void Tween()
	{
		SetVisible(true);
		// With three scales, calls one to three each start a tween, and the fourth call resets the
		// counter and schedules completion.
		if (_tweenNumber < _animSettings.scales.Length)
		{
			iTween.ScaleTo(gameObject, iTween.Hash("scale", _animSettings.scales[_tweenNumber],
				"time", _animSettings.scaleTime,
				"isLocal", true,
				"oncomplete", "Tween",
				"oncompletetarget", gameObject,
				"easetype", _animSettings.easeType));
			_tweenNumber++;
		}
		else
		{
			_tweenNumber = 0;
			Invoke("OnTweenComplete", _animSettings.delayAfterAnim);
		}
	}

	private void OnTweenComplete()
	{
		// When the unlock case is not set, the popup stays visible and _action is kept until
		// OnStartGameplay clears it.
		if (PlayersMenu.IsUnlockCase)
		{
			SetVisible(false);
			if (_action != null)
			{
				_action();
				// Cleared after the call, so the callback runs once.
				_action = null;
			}
		}
	}

	private void SetText(int value)
	{
		_textMesh.text = string.Format(_format, value);
	}

	private void SetVisible(bool state)
	{
		if (gameObject.activeSelf != state)
		{
			gameObject.SetActive(state);
		}
	}

	public void OnStartGameplay()
	{
		iTween.Stop(gameObject);
		CancelInvoke();
		SetVisible(false);
		_cachedTransform.localScale = _initialScale;
		_tweenNumber = 0;
		_action = null;
	}

	[Serializable]
	private struct AnimSettings
	{
		public Vector3[] scales;

		public float scaleTime;

		public float delayAfterAnim;

		public iTween.EaseType easeType;
	}
}
