/*
 * A new-record flag that slides left by offset when shown. On Reset it slides back to its starting
 * x and hides.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{

	[SerializeField]
	private Transform _cachedTransform;

	[SerializeField]
	private AnimSettings _animSettings;

	/// <summary>
	/// Both fields are static, so every Flag instance shares them.
	/// </summary>
	private static bool _isShowed;
	private static float _initialPositionX;

	private void Awake()
	{
		_initialPositionX = _cachedTransform.localPosition.x;
	}

	public void Show()
	{
		// Showing happens only while the flag is inactive, so later record gains in the same game
		// don't replay the sound or the slide.
		if (!gameObject.activeSelf)
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.NewRecord);
			gameObject.SetActive(true);

			Tween(_cachedTransform.localPosition.x - _animSettings.offset);
		}
	}

	private void Tween(float posX)
	{
		iTween.MoveTo(gameObject, iTween.Hash("x", posX,
													"time", _animSettings.time,
													"isLocal", true,
													"oncomplete", "OnTweenComplete",
													"oncompletetarget", gameObject,
													"easetype", _animSettings.easeType));
	}

	/// <summary>
	/// _isShowed flips each time a tween completes. After the show tween it becomes true; after the
	/// return tween it is still true, so the object hides and the flag flips back to false.
	/// </summary>
	private void OnTweenComplete()
	{
		if (_isShowed)
		{
			gameObject.SetActive(false);
		}

		_isShowed = !_isShowed;
	}

	public void Reset()
	{
		if (gameObject.activeSelf)
		{
			iTween.Stop(gameObject);
			// A show tween stopped here never completes, so the flag counts as shown from now on.
			_isShowed = true;
			Tween(_initialPositionX);
		}
	}

	[System.Serializable]
	private struct AnimSettings
	{
		public float offset;
		public float time;
		public iTween.EaseType easeType;
	}
}
