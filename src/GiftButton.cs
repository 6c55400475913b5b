/*
 * A gift bonus button whose icon rocks back and forth. A press runs a sequence: blink, reset the
 * icon, play a sound and pulse its scale, then hide the button, run the stars tween and consume
 * the gift. OnEnable re-arms the button after use.
 */
using System.Collections;

using UnityEngine;

public class GiftButton : BonusButton
{

	[SerializeField]
	private Transform _giftIcon;

	[SerializeField]
	private RotateSettings _rotateSettings;

	[SerializeField]
	private HitSettings _hitSettings;

	private Vector3 _giftScale;

	private void Awake()
	{
		_giftScale = _giftIcon.localScale;
	}

	private void OnEnable()
	{
		// Re-arms only after a press has disabled the collider and while the mushroom bonus
		// animation is not showing. It clears any leftover coroutine and tween, restores the
		// renderers and scale, and restarts the rocking.
		if (!_cachedCollider.enabled && !MonoSingleton<MushroomBonus>.Instance.IsVisible)
		{
			StopAllCoroutines();
			iTween.Stop(_giftIcon.gameObject);
			EnableRenderers(true);
			_giftIcon.localScale = _giftScale;
			RotateTo();
			_cachedCollider.enabled = true;
		}
	}

	private void OnDown()
	{
		// Turning the collider off first blocks further presses until OnEnable re-arms it.
		_cachedCollider.enabled = false;
		StartCoroutine(Hit());
	}

	private void OnUp()
	{
	}

	private void RotateTo()
	{
		// Starts at +angleY and ping-pongs to -angleY, so the rocking is symmetric about zero.
		_giftIcon.localRotation = Quaternion.Euler(Vector3.forward * _rotateSettings.angleY);
		iTween.RotateTo(_giftIcon.gameObject, iTween.Hash("z", -_rotateSettings.angleY,
																"time", _rotateSettings.time,
																"isLocal", true,
																"easetype", _rotateSettings.easeType,
																"looptype", iTween.LoopType.pingPong));
	}

	private IEnumerator Hit()
	{
		EnableRenderers(false);

		yield return new WaitForSeconds(0.1f);

		EnableRenderers(true);
		iTween.Stop(_giftIcon.gameObject);
		_giftIcon.localRotation = Quaternion.identity;
		_giftIcon.localScale = _hitSettings.giftInitialScale;

		yield return new WaitForSeconds(_hitSettings.giftDelayToScale);

		MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.Gift);

		// A ping-pong tween pulses with no end. giftScaleTotalTime decides how long it runs before
		// the stop below.
		iTween.ScaleTo(_giftIcon.gameObject, iTween.Hash("scale", _hitSettings.giftTargetScale,
															"time", _hitSettings.giftScaleTime,
															"isLocal", true,
															"easetype", _hitSettings.giftScaleEaseType,
															"looptype", iTween.LoopType.pingPong));

		yield return new WaitForSeconds(_hitSettings.giftScaleTotalTime);

		iTween.Stop(_giftIcon.gameObject);
		EnableRenderers(false);
		MonoSingleton<Stars>.Instance.Tween();

		Gift.ConsumeGift(true);
	}

	[System.Serializable]
	private struct RotateSettings
	{
		public float angleY;
		public float time;
		public iTween.EaseType easeType;
	}

	[System.Serializable]
	private struct HitSettings
	{
		public Vector3 giftInitialScale;
		public Vector3 giftTargetScale;
		public float giftDelayToScale;
		public float giftScaleTime;
		public float giftScaleTotalTime;
		public iTween.EaseType giftScaleEaseType;
	}
}
