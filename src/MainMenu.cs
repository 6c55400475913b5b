/*
 * Runs the main menu. Start records two coordinates for each of two roots, one on screen and one
 * off screen, each along a single axis. Open and Close tween the roots between those coordinates,
 * and after the transition time OnOpen or OnClose hands control back to GUIController. Most button
 * handlers set GUIController.State before they call Close, so Close sees the new state.
 * ProcessBigButton picks the play-button mode and shows at most one big button. Sharing copies the
 * screen into a single texture that every share reuses.
 */
using System;
using System.Collections;
using SmartLocalization;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class MainMenu : MonoBehaviour
{
	[SerializeField]
	private AnimSettings _animSettings;
	[SerializeField]
	private float _bigButtonSFXDelay;
	[SerializeField]
	private GameObject _arrowNewPlayers;
	[SerializeField]
	private Transform _resetButton;
	[SerializeField]
	private Transform[] _roots;
	[SerializeField]
	private PlayButton _playButton;
	[SerializeField]
	private PlayersButton _playersButton;
	[SerializeField]
	private MonoBehaviour[] _bigButtons;
	/// <summary>
	/// These static arrays are indexed by ERoot and filled in Start, so every instance shares them.
	/// </summary>
	private static string[] _tweenAxes;
	private static float[] _initialCoords;
	private static float[] _targetCoords;
	/// <summary>
	/// Sized to the screen once in Start and filled again on each share.
	/// </summary>
	private Texture2D shareTexture;
	/// <summary>
	/// Stays true while a capture coroutine runs, so further share taps are ignored.
	/// </summary>
	private bool shareDelay;
	public PlayersButton Players
	{
		get
		{
			return _playersButton;
		}
	}

	private void Start()
	{
		MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.MenuStart);
		// The arrays take their size from _roots, but only the Logo and Buttons entries are
		// filled, so _roots needs at least two entries.
		_tweenAxes = new string[_roots.Length];
		_initialCoords = new float[_roots.Length];
		_targetCoords = new float[_roots.Length];
		_initialCoords[(int)ERoot.Logo] = _roots[(int)ERoot.Logo].position.x;
		_initialCoords[(int)ERoot.Buttons] = _roots[(int)ERoot.Buttons].position.y;
		// The logo hides by moving left one full world width. For example, a logo at x 0 in a
		// world 10 wide gets a target of -10. The buttons hide by dropping half the world height.
		_targetCoords[(int)ERoot.Logo] = _roots[(int)ERoot.Logo].position.x - MonoSingleton<MainCamera>.Instance.WorldSize.x;
		_targetCoords[(int)ERoot.Buttons] = _roots[(int)ERoot.Buttons].position.y - MonoSingleton<MainCamera>.Instance.HalfWorldSize.y;
		_tweenAxes[(int)ERoot.Logo] = "x";
		_tweenAxes[(int)ERoot.Buttons] = "y";
		// PlayersMenu.UpdateNewPlayers sets this flag, and OnPlayersUp clears it.
		if (Saving.GetValue("NewPlayers") == 1)
		{
			_arrowNewPlayers.SetActive(true);
		}
		shareTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
	}

	private void OnPlayUp()
	{
		// While RewardButton.HitMode is set, a play tap does nothing.
		if (!RewardButton.HitMode)
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.MenuStart);
			// The state is set to Tutorial before Close, so Close skips the player's ScaleTo on
			// this path.
			GUIController.State = GUIController.EState.Tutorial;
			MonoSingleton<GUIController>.Instance.OnPlayUp();
			MonoSingleton<AdsController>.Instance.TelbetorSquareHide();
			Close();
		}
	}

	private void OnLikeUp()
	{
		MonoSingleton<NativeCommon>.Instance.RunExternalApp(null, "https://facebook.com/telbetorgames?fref=ts");
	}

	private void OnInfoUp()
	{
		GUIController.State = GUIController.EState.Info;
		Close();
	}

	private void OnShareUp()
	{
		StartCoroutine(ShareTextureGenerate());
	}

	private IEnumerator ShareTextureGenerate()
	{
		if (shareDelay)
		{
			yield break;
		}
		shareDelay = true;
		// ReadPixels has to run after rendering has finished. It copies the whole screen into the
		// texture at the origin.
		yield return new WaitForEndOfFrame();
		shareTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		// Waits 15 more frames before Apply uploads the pixels. The flag is cleared before
		// ShareMedia, so a tap during the share starts a new capture.
		for (int i = 0; i < 15; i++)
		{
			yield return null;
		}
		shareTexture.Apply();
		shareDelay = false;
		MonoSingleton<NativeCommon>.Instance.ShareMedia(shareTexture, true);
	}

	private void OnTwitterUp()
	{
		Application.OpenURL("https://twitter.com/telbetorgames");
	}

	private void OnGameCenterUp()
	{
		MonoSingleton<NativeCommon>.Instance.ShowLeaderboard();
	}

	private void OnPlayersUp()
	{
		if (Saving.GetValue("NewPlayers") == 1)
		{
			// Clearing the saved flag keeps the arrow hidden on every later Start.
			Saving.SetValue("NewPlayers", 0);
			_arrowNewPlayers.SetActive(false);
		}
		GUIController.State = GUIController.EState.Players;
		Close();
	}

	private void OnDebugUp()
	{
		GUIController.State = GUIController.EState.DebugSettings;
		Close();
	}

	private void OnMediationTest()
	{
		MonoSingleton<AdsController>.Instance.MediationTest();
	}

	public void Open()
	{
		SetRootsActive(true);
		for (int i = 0; i < _roots.Length; i++)
		{
			MoveTo((ERoot)i, _initialCoords[i]);
		}
		// Invoke looks the method up by its name string, so renaming OnOpen stops the callback
		// without any compile error.
		Invoke("OnOpen", _animSettings.transTime);
	}

	private void Close()
	{
		// In every state except Tutorial the player is scaled through ScaleTo(true).
		if (GUIController.State != GUIController.EState.Tutorial)
		{
			MonoSingleton<Player>.Instance.ScaleTo(true);
		}
		for (int i = 0; i < _roots.Length; i++)
		{
			MoveTo((ERoot)i, _targetCoords[i]);
		}
		Invoke("OnClose", _animSettings.transTime);
	}

	private void OnOpen()
	{
		MonoSingleton<GUIController>.Instance.OnMainMenuOpen();
	}

	private void OnClose()
	{
		SetRootsActive(false);
		// When hidden, the logo sits at its initial x minus one width. Adding two widths moves it
		// to initial plus one width, so the next Open slides it in from the right. With initial 0
		// and width 10: -10, then +10, then Open tweens it to 0.
		_roots[(int)ERoot.Logo].position += Vector3.right * MonoSingleton<MainCamera>.Instance.WorldSize.x * 2f;
		MonoSingleton<GUIController>.Instance.OnMainMenuClose();
	}

	/// <summary>
	/// The cast assumes the Reward slot holds a RewardButton.
	/// </summary>
	public void OnConsumeReward(Action action, int value)
	{
		((RewardButton)_bigButtons[(int)EBigButton.Reward]).OnConsumeReward(action, value);
	}

	public void ProcessBigButton(bool withAnim)
	{
		// Default applies when all players are open, or when there is no unlock case, no ad reward
		// and no positive gift. Otherwise the mode is Special. AllOpen with a gift of 3 still
		// gives Default.
		PlayButton.EMode emode = ((MonoSingleton<GUIController>.Instance.Players.AllOpen || (!PlayersMenu.IsUnlockCase && !AdsController.RewardCase() && Gift.GiftValue <= 0)) ? PlayButton.EMode.Default : PlayButton.EMode.Special);
		_playButton.SetMode(emode);
		// Every big button is hidden first, so at most one ends up shown.
		foreach (MonoBehaviour monoBehaviour in _bigButtons)
		{
			monoBehaviour.gameObject.SetActive(false);
		}
		if (emode == PlayButton.EMode.Special)
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.BigButton, _bigButtonSFXDelay);
			// Priority is the skin unlock first, then the gift, then the ad reward.
			if (PlayersMenu.IsUnlockCase)
			{
				_bigButtons[(int)EBigButton.Skin].gameObject.SetActive(true);
				if (withAnim)
				{
					((SkinButton)_bigButtons[(int)EBigButton.Skin]).ScaleButton();
				}
			}
			else if (Gift.GiftValue > 0)
			{
				_bigButtons[(int)EBigButton.Gift].gameObject.SetActive(true);
			}
			else if (AdsController.RewardCase())
			{
				_bigButtons[(int)EBigButton.Reward].gameObject.SetActive(true);
			}
			// Runs in every Special case, whichever button is shown.
			AdsController.ResetRewardGames();
		}
	}

	private void MoveTo(ERoot root, float pos)
	{
		iTween.Stop(gameObject);
		// The hash key is the axis name from _tweenAxes, so only that one coordinate tweens.
		iTween.MoveTo(_roots[(int)root].gameObject, iTween.Hash(_tweenAxes[(int)root], pos,
			"time", _animSettings.transTime,
			"isLocal", true,
			"easetype", _animSettings.transEaseType));
	}

	private void SetRootsActive(bool state)
	{
		foreach (Transform root in _roots)
		{
			root.gameObject.SetActive(state);
		}
	}

	public void Reset()
	{
		ProcessBigButton(false);
	}

	private void ResetAllData()
	{
		// Wipes every PlayerPrefs key, then recomputes the big button from the values that remain.
		PlayerPrefs.DeleteAll();
		Reset();
	}

	/// <summary>
	/// These values index _bigButtons, so the inspector array must hold Gift, Skin and Reward in
	/// that order.
	/// </summary>
	private enum EBigButton
	{
		Gift,
		Skin,
		Reward
	}

	/// <summary>
	/// These values index _roots and the static coordinate arrays.
	/// </summary>
	private enum ERoot
	{
		Logo,
		Buttons
	}

	[Serializable]
	private struct AnimSettings
	{
		public float transTime;

		public iTween.EaseType transEaseType;
	}
}
