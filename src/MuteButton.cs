/*
 * A blink button that shows _muteSprite while its channel is muted in SoundController, and the
 * sprite it started with otherwise.
 */
using UnityEngine;

public class MuteButton : BlinkButton
{

	[SerializeField]
	private EType _type;

	[SerializeField]
	private Sprite _muteSprite;

	private Sprite _defaultSprite;

	private void Start()
	{
		// The start sprite is captured before the first update, so it serves as the unmuted
		// sprite.
		_defaultSprite = _cachedRenderer.sprite;
		UpdateSprite();
	}

	public void UpdateSprite()
	{
		Sprite sprite = null;

		switch (_type)
		{
			case EType.SFX:
				sprite = MonoSingleton<SoundController>.Instance.MuteSFX ? _muteSprite : _defaultSprite;
				break;

			case EType.Music:
				sprite = MonoSingleton<SoundController>.Instance.MuteMusic ? _muteSprite : _defaultSprite;
				break;

			default:
				break;
		}

		// The sprite is assigned only when it differs.
		if (_cachedRenderer.sprite != sprite)
		{
			_cachedRenderer.sprite = sprite;
		}
	}

	public enum EType
	{
		SFX,
		Music,
	}
}
