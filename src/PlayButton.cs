/*
 * A blink button that switches between its start local position and scale, taken in Awake, and the
 * serialized special ones.
 */
using UnityEngine;

public class PlayButton : BlinkButton
{

	public enum EMode
	{
		Default,
		Special,
	};

	[SerializeField]
	private Vector3 _specialPosition;

	[SerializeField]
	private Vector3 _specialScale;

	private Vector3 _initialPosition;
	private Vector3 _initialScale;

	private void Awake()
	{
		// Awake stores the initial values, so SetMode(Default) restores the layout from before any
		// switch.
		_initialPosition = _cachedTransform.localPosition;
		_initialScale = _cachedTransform.localScale;
	}

	public void SetMode(EMode mode)
	{
		switch (mode)
		{
			case EMode.Default:
				_cachedTransform.localPosition = _initialPosition;
				_cachedTransform.localScale = _initialScale;
				break;
			case EMode.Special:
				_cachedTransform.localPosition = _specialPosition;
				_cachedTransform.localScale = _specialScale;
				break;
			default:
				break;
		}
	}
}
