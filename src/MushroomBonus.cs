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
	private MushroomBonus.AnimSettings _animSettings;
	private Action _action;
	private int _tweenNumber;
	private Vector3 _initialScale;

	public bool IsVisible
	{
		get
		{
			return base.gameObject.activeSelf;
		}
	}

	public override void Init()
	{
		base.Init();
		this._initialScale = this._cachedTransform.localScale;
		this.SetVisible(false);
	}

	/// <summary>
	/// Plays the scale sequence and then runs action once, but only if a skin unlock is still
	/// pending when it ends.
	/// </summary>
	public void Animate(Action action, int value)
	{
		this._action = action;
		this.SetText(value);
		this.Tween();
	}

	/// <summary>
	/// Each tween calls back into Tween, stepping through _animSettings.scales. For example, three
	/// scales give three tweens, and the fourth call resets the counter and schedules completion.
	/// </summary>
	private void Tween()
	{
		this.SetVisible(true);
		if (this._tweenNumber < this._animSettings.scales.Length)
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
			{
				"scale",
				this._animSettings.scales[this._tweenNumber],
				"time",
				this._animSettings.scaleTime,
				"isLocal",
				true,
				"oncomplete",
				"Tween",
				"oncompletetarget",
				base.gameObject,
				"easetype",
				this._animSettings.easeType
			}));
			this._tweenNumber++;
		}
		else
		{
			this._tweenNumber = 0;
			base.Invoke("OnTweenComplete", this._animSettings.delayAfterAnim);
		}
	}

	private void OnTweenComplete()
	{
		// If no unlock is pending, the pop-up stays visible and the action is kept.
		if (PlayersMenu.IsUnlockCase)
		{
			this.SetVisible(false);
			if (this._action != null)
			{
				this._action();
				this._action = null;
			}
		}
	}

	private void SetText(int value)
	{
		this._textMesh.text = string.Format(this._format, value);
	}

	private void SetVisible(bool state)
	{
		if (base.gameObject.activeSelf != state)
		{
			base.gameObject.SetActive(state);
		}
	}

	public void OnStartGameplay()
	{
		// Stopping the tween, the pending invoke and the scale state here lets the next Animate
		// start from the first scale.
		iTween.Stop(base.gameObject);
		base.CancelInvoke();
		this.SetVisible(false);
		this._cachedTransform.localScale = this._initialScale;
		this._tweenNumber = 0;
		this._action = null;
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
