/*
 * A singleton that coordinates the menus, the score, record and mushroom counters, and the
 * new-record flag. The static State chooses which window OnMainMenuClose opens, so callers set
 * State before the main menu closes. Scores, the record and mushroom totals move only through
 * GUICounter.Increase, which is additive, and the record and mushrooms are saved through Saving.
 */
using UnityEngine;

public class GUIController : MonoSingleton<GUIController>
{

	/// <summary>
	/// Members index _guiCounters, so the order of that array must match this enum.
	/// </summary>
	public enum EGUI
	{
		Score,
		Record,
		Mushroom,
	}

	/// <summary>
	/// Members index _menus, so that array must follow this order. Main, Tutorial, Players, Info
	/// and DebugSettings are cast from it.
	/// </summary>
	public enum EState
	{
		Main,
		Tutorial,
		Players,
		Info,
		DebugSettings,
		NotVisible,
	}

	private const int GAMES_FOR_RECORD_SHOWING = 1;
	private const int SCORE_FOR_RECORD_SHOWING = 1;

	[SerializeField]
	private MonoBehaviour[] _menus;

	[SerializeField]
	private GUICounter[] _guiCounters;

	[SerializeField]
	private Flag _flag;

	[SerializeField]
	private MenuRecord _menuRecord;

	public static EState State
	{
		get;
		set;
	}

	public int Score
	{
		get
		{
			return _guiCounters[(int)EGUI.Score].Value;
		}
	}

	public int Record
	{
		get
		{
			return _guiCounters[(int)EGUI.Record].Value;
		}
	}

	/// <summary>
	/// True once at least one game has been played and the saved record is above 1.
	/// </summary>
	private static bool ShowedRecord
	{
		get
		{
			return Saving.GetValue("TotalGames") >= GAMES_FOR_RECORD_SHOWING &&
				Saving.GetValue("Record") > SCORE_FOR_RECORD_SHOWING;
		}
	}

	public MainMenu Main
	{
		get
		{
			return (MainMenu)_menus[(int)EState.Main];
		}
	}

	private TutorialMenu Tutorial
	{
		get
		{
			return (TutorialMenu)_menus[(int)EState.Tutorial];
		}
	}

	public PlayersMenu Players
	{
		get
		{
			return (PlayersMenu)_menus[(int)EState.Players];
		}
	}

	public override void Init()
	{
		base.Init();

		// Adding zero leaves the score at 0 but renders its text and localized format.
		_guiCounters[(int)EGUI.Score].Increase(0);

		int record = Saving.GetValue("Record");

		_guiCounters[(int)EGUI.Record].Increase(record);
		_menuRecord.SetValue(record, false);

		((MushroomCounter)_guiCounters[(int)EGUI.Mushroom]).Increase(Saving.GetValue("Mushrooms"), Players.CurrentPrice);
	}

	private void Start()
	{
		SetCountersVisible(true);
	}

	public void OpenMain()
	{
		State = EState.Main;
		((MushroomCounter)_guiCounters[(int)EGUI.Mushroom]).OnMainOpen();

		SetCountersVisible(true);
		MonoSingleton<Player>.Instance.SetVisible(true);
		Main.Open();
	}

	public void CloseTutorial()
	{
		Tutorial.Close();
	}

	public void OnMainMenuOpen()
	{
		MonoSingleton<Player>.Instance.ScaleTo(false);
	}

	public void OnMainMenuClose()
	{
		switch (State)
		{
			case EState.Tutorial:
				Tutorial.Open();
				break;

			case EState.Players:
			case EState.Info:
			case EState.DebugSettings:
				SetCountersVisible(false);
				MonoSingleton<Player>.Instance.SetVisible(false);
				// Players, Info and DebugSettings open the entry in _menus at the State index, so
				// those entries must be Windows.
				Window window = (Window)_menus[(int)State];
				window.Open();
				break;

			default:
				break;
		}
	}

	public void OnTutorialClose()
	{
		State = EState.NotVisible;

		if (ShowedRecord)
		{
			_guiCounters[(int)EGUI.Record].SetVisible(true);
		}

		((MushroomCounter)_guiCounters[(int)EGUI.Mushroom]).OnStartGameplay();
		MonoSingleton<GameController>.Instance.OnStartGameplay();
	}

	public void OnConsumeGift(bool byUser, int value)
	{
		System.Action action = () => Main.ProcessBigButton(true);

		if (byUser)
		{
			// Animation
			MonoSingleton<MushroomBonus>.Instance.Animate(action, value);
		}
		else
		{
			// without animation
			action();
		}
	}

	public void OnConsumeSkin()
	{
		// Pays the current price before unlocking. The counter is then redrawn with Increase(0)
		// against the next skin's price.
		IncreaseValue(EGUI.Mushroom, -Players.CurrentPrice);

		Players.UnlockPlayer(true, Players.OpenPlayers);
		((MushroomCounter)_guiCounters[(int)EGUI.Mushroom]).Increase(0, Players.CurrentPrice);

		if (Players.AllOpen)
		{
			_guiCounters[(int)EGUI.Mushroom].SetVisible(false);
		}

		Main.ProcessBigButton(false);
	}

	public void OnConsumeReward(int value)
	{
		Main.OnConsumeReward(() => Main.ProcessBigButton(true), value);
	}

	private void SetCountersVisible(bool state)
	{
		_guiCounters[(int)EGUI.Score].SetVisible(state);

		if (!Players.AllOpen)
		{
			_guiCounters[(int)EGUI.Mushroom].SetVisible(state);
		}

		if (ShowedRecord)
		{
			_menuRecord.SetVisible(state);
		}
	}

	public void SetPurchaseButtons(bool state)
	{
		Tutorial.SetPurchaseButtons(state);
	}

	public void IncreaseValue(EGUI type, int count)
	{
		switch (type)
		{
			case EGUI.Score:
				int newValue = _guiCounters[(int)type].Value + count;

				// Once the running score passes the record, the record is raised first. The record
				// counter is hidden, the flag shows, and the menu record shows the new value.
				if (newValue > Record)
				{
					SetRecord(newValue);

					_flag.Show();
					_guiCounters[(int)EGUI.Record].SetVisible(false);
					_menuRecord.SetValue(newValue, true);
				}

				_guiCounters[(int)type].Increase(count);
				break;

			case EGUI.Mushroom:
				if (!Players.AllOpen)
				{
					// Flags an unlock when the total reaches the price. For example, 8 mushrooms
					// plus 3 at a price of 10 gives 11, which is at least 10. Nothing changes once
					// every player is open.
					if (_guiCounters[(int)type].Value + count >= Players.CurrentPrice)
					{
						PlayersMenu.IsUnlockCase = true;
					}

					((MushroomCounter)_guiCounters[(int)type]).Increase(count, Players.CurrentPrice);
					Saving.SetValue("Mushrooms", _guiCounters[(int)type].Value);
				}
				break;

			default:
				break;
		}
	}

	private void SetRecord(int value)
	{
		if (value > Record)
		{
			// The counter only adds, so it is zeroed and then set. For example, a record of 5 and
			// a value of 7 give Increase(-5), which reaches 0, then Increase(7), which reaches 7.
			_guiCounters[(int)EGUI.Record].Increase(-_guiCounters[(int)EGUI.Record].Value);
			_guiCounters[(int)EGUI.Record].Increase(value);

			Saving.SetValue("Record", Record);
		}
	}

	public void OnPlayUp()
	{
		// Resets the score by adding its negative.
		IncreaseValue(EGUI.Score, -Score);
		_menuRecord.SetVisible(false);
		MonoSingleton<AdsController>.Instance.OnPlayUp();
	}

	public void Reset()
	{
		// Adding zero redraws the mushroom counter and may raise IsUnlockCase if the total already
		// meets the price.
		IncreaseValue(EGUI.Mushroom, 0);
		_guiCounters[(int)EGUI.Record].SetVisible(false);
		_flag.Reset();
		_menuRecord.Reset();
		Main.Reset();
	}
}
