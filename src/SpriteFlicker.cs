/*
 * A flicker that cycles the renderer through _sprites and restores the _defaultNumber sprite on
 * Stop. LoopTime is the delay times the frame count, so 0.1 s and 4 sprites give 0.4 s.
 */
using UnityEngine;

public class SpriteFlicker : Flicker
{

	[SerializeField]
	private Sprite[] _sprites;

	public float LoopTime
	{
		get
		{
			return _delayBetweenFlicks * _sprites.Length;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		StartCoroutine(Flick(_delayBetweenFlicks, _sprites.Length));
	}

	protected override void OnFlick(int index)
	{
		_cachedRenderer.sprite = _sprites[index];
	}

	public override void Stop()
	{
		base.Stop();

		_cachedRenderer.sprite = _sprites[_defaultNumber];
	}

	public void SetSprite(int number, Sprite setSprite)
	{
		// Replaces one frame in place. A running loop picks it up on its next pass over that
		// index.
		_sprites[number] = setSprite;
	}
}
