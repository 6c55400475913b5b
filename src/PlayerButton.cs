/*
 * A skin selection button. When unlocked, a tap closes the players menu and gives the player this
 * sprite and Number. When locked, it only plays the locked sound.
 */
using UnityEngine;

public class PlayerButton : MonoBehaviour
{
	[SerializeField]
	private Transform _cachedTransform;

	[SerializeField]
	private SpriteRenderer _cachedRenderer;

	public Transform CachedTransform
	{
		get
		{
			return _cachedTransform;
		}
	}

	public SpriteRenderer CachedRenderer
	{
		get
		{
			return _cachedRenderer;
		}
	}

	public bool Unlocked
	{
		get;
		set;
	}

	public int Number
	{
		get;
		set;
	}

	protected virtual void OnUp()
	{
		if (Unlocked)
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.BasicButton);
			MonoSingleton<GUIController>.Instance.Players.Close();
			MonoSingleton<Player>.Instance.SetSprite(_cachedRenderer.sprite, Number, false);
		}
		else
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.LockedCharacter);
		}
	}

	/// <summary>
	/// An empty hook that subclasses override to restore their unlock state.
	/// </summary>
	public virtual void ProcessUnlock() { }
}
