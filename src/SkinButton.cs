/*
 * The button offered when a new skin can be bought. It shows the current skin sprite on enable,
 * pulses its circle forever and pops in through ScaleButton. A press plays a sound and buys the
 * skin through GUIController.OnConsumeSkin.
 */
using UnityEngine;

public class SkinButton : MonoBehaviour
{

	[SerializeField]
	private Transform _cachedTransform;

	[SerializeField]
	private Transform _circle;

	[SerializeField]
	private SpriteRenderer _cachedRenderer;

	[SerializeField]
	private AnimSettings _animSettings;

	private Vector3 _initialScale;

	private void Start()
	{
		TweenCircle();
	}

	private void OnDown()
	{
		MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.NewCharacter);
		MonoSingleton<GUIController>.Instance.OnConsumeSkin();
	}

	private void OnUp()
	{
	}

	public void OnEnable()
	{
		Sprite currentSprite = MonoSingleton<GUIController>.Instance.Players.CurrentSprite;

		if (_cachedRenderer.sprite != currentSprite)
		{
			_cachedRenderer.sprite = currentSprite;
		}
	}

	public void ScaleButton()
	{
		// The real scale is captured on the first call only, with zero meaning "not yet taken".
		// Later calls, which may start mid-tween, still grow back to the true size.
		if (_initialScale == Vector3.zero)
		{
			_initialScale = _cachedTransform.localScale;
		}

		// Stopping the running tween lets a repeat call restart cleanly from zero.
		iTween.Stop(gameObject);
		_cachedTransform.localScale = Vector3.zero;

		iTween.ScaleTo(gameObject, iTween.Hash("scale", _initialScale,
													"time", _animSettings.buttonTime,
													"isLocal", true,
													"easetype", _animSettings.buttonEaseType));
	}

	private void TweenCircle()
	{
		iTween.ScaleTo(_circle.gameObject, iTween.Hash("scale", Vector3.one * _animSettings.circleScale,
															"time", _animSettings.circleTime,
															"isLocal", true,
															"easetype", _animSettings.circleEaseType,
															"looptype", iTween.LoopType.pingPong));
	}

	[System.Serializable]
	private struct AnimSettings
	{
		public float buttonTime;
		public iTween.EaseType buttonEaseType;
		public float circleScale;
		public float circleTime;
		public iTween.EaseType circleEaseType;
	}
}
