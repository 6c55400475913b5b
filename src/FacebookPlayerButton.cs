/*
 * A skin button that unlocks on its first tap, which also opens openURL. The unlock state is saved
 * for each Number under a "SkinUnlockFacebook" key and restored in ProcessUnlock.
 */
using UnityEngine;

public class FacebookPlayerButton : PlayerButton
{
	[SerializeField]
	private CircleCollider2D _cachedCollider;

	[SerializeField]
	private GameObject _picture;

	[SerializeField]
	private Flicker _flicker;

	public string openURL;

	public override void ProcessUnlock()
	{
		Unlocked = Saving.GetValue(string.Format("{0}{1}", "SkinUnlockFacebook", Number)) == 1;

		if (Unlocked)
		{
			Unlock();
		}

		base.ProcessUnlock();
	}

	protected override void OnUp()
	{
		if (!Unlocked)
		{
			Application.OpenURL(openURL);
			Unlock();
		}

		base.OnUp();
	}

	/// <summary>
	/// Removes the lock picture and flicker, shows the skin's main sprite, widens the collider and
	/// saves the state. It also adds one to the players counter, and this runs for restored unlocks
	/// as well.
	/// </summary>
	private void Unlock()
	{
		Destroy(_picture);
		Destroy(_flicker);

		CachedRenderer.color = Color.white;
		CachedRenderer.sprite = MonoSingleton<PlayerSprites>.Instance.MainSprites(Number, false);

		_cachedCollider.radius *= PlayersMenu.FacebookScaleMultiplier;
		Unlocked = true;

		Saving.SetValue(string.Format("{0}{1}", "SkinUnlockFacebook", Number), Unlocked ? 1 : 0);
		MonoSingleton<GUIController>.Instance.Main.Players.IncreaseValue();
	}
}
