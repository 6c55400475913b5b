/*
 * A rewarded-video bonus button whose video icon slides back and forth. A press sets HitMode,
 * blinks, centers the icon, hides the mushroom and, after delayToHit, asks hophophop.Reward to
 * show the reward. The result returns through OnConsumeReward, and both of its paths clear
 * HitMode.
 */
using System.Collections;

using UnityEngine;

public class RewardButton : BonusButton
{
	[SerializeField]
	private Transform _videoIcon;

	[SerializeField]
	private GameObject _mushroom;

	[SerializeField]
	private TextMesh _valueTextMesh;

	[SerializeField]
	private string _valueFormat;

	[SerializeField]
	private AnimSettings _animSettings;

	[SerializeField]
	private HitSettings _hitSettings;

	[SerializeField]
	private Flicker _flicker;

	private Vector3 _videoInitialPosition;

	/// <summary>
	/// Static, so it is shared by every RewardButton instance. It stays true from the press until
	/// the reward is consumed.
	/// </summary>
	public static bool HitMode
	{
		get;
		private set;
	}

	private void Awake()
	{
		_videoInitialPosition = _videoIcon.localPosition;
	}

	private void OnEnable()
	{
		// Re-arms on the same terms as the gift button. It also refreshes the reward value text,
		// shows the mushroom and restarts the slide from the stored position.
		if (!_cachedCollider.enabled && !MonoSingleton<MushroomBonus>.Instance.IsVisible)
		{
			StopAllCoroutines();
			_videoIcon.localPosition = _videoInitialPosition;
			SetValueText(hophophop.Reward.RewardValue);
			_mushroom.SetActive(true);
			iTween.Stop(_videoIcon.gameObject);
			MoveTo();
			EnableRenderers(true);
			_cachedCollider.enabled = true;
		}
	}

	private void OnDown()
	{
		_cachedCollider.enabled = false;
		HitMode = true;
		StartCoroutine(Hit());
	}

	private void OnUp()
	{
	}

	private void MoveTo()
	{
		// The target is the negative of the current x, so the icon swings evenly about zero. For
		// example, it goes from 1.5 to -1.5.
		iTween.MoveTo(_videoIcon.gameObject, iTween.Hash("x", -_videoIcon.localPosition.x,
															"time", _animSettings.time,
															"isLocal", true,
															"easetype", _animSettings.easeType,
															"looptype", iTween.LoopType.pingPong));
	}

	private IEnumerator Hit()
	{
		EnableRenderers(false);

		yield return new WaitForSeconds(0.1f);

		EnableRenderers(true);
		iTween.Stop(_videoIcon.gameObject);
		_flicker.Stop();
		_videoIcon.localPosition = new Vector2(0f, _videoIcon.localPosition.y);
		_mushroom.SetActive(false);

		yield return new WaitForSeconds(_hitSettings.delayToHit);

		hophophop.Reward.ShowReward();
	}

	/// <summary>
	/// Waits delayAfterHit, then adds the mushrooms and starts the bonus animation, which receives
	/// the completion action.
	/// </summary>
	private IEnumerator AnimateAfterHit(System.Action action, int value)
	{
		yield return new WaitForSeconds(_hitSettings.delayAfterHit);

		MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.Reward);
		EnableRenderers(false);
		MonoSingleton<Stars>.Instance.Tween();
		MonoSingleton<GUIController>.Instance.IncreaseValue(GUIController.EGUI.Mushroom, value);
		MonoSingleton<MushroomBonus>.Instance.Animate(action, value);

		HitMode = false;
	}

	private void SetValueText(int value)
	{
		_valueTextMesh.text = string.Format(_valueFormat, value);
	}

	public void OnConsumeReward(System.Action action, int value)
	{
		// A reward of zero or less skips the animation. The button is hidden and the action runs
		// at once.
		if (value > 0)
		{
			StartCoroutine(AnimateAfterHit(action, value));
		}
		else
		{
			EnableRenderers(false);

			if (action != null)
			{
				action();
			}

			HitMode = false;
		}
	}

	[System.Serializable]
	private struct AnimSettings
	{
		public float time;
		public iTween.EaseType easeType;
	}

	[System.Serializable]
	private struct HitSettings
	{
		public float delayToHit;
		public float delayAfterHit;
	}
}
