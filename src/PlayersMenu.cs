using System;
using UnityEngine;
/// <summary>
/// Character grid laid out as pages × columns × rows. Button index = page*cols*rows + row*cols +
/// column.
/// </summary>
public class PlayersMenu : Window
{
	[SerializeField]
	private Transform _buttonsRoot;

	[SerializeField]
	private PlayerButton _sourceButton;

	[SerializeField]
	[Header("Социальные кнопки")]
	private FacebookPlayerButton _facebookButton;

	[Tooltip("Номера кнопок (в пределах общего количества кнопок)")]
	[SerializeField]
	private int[] _facebookNumber;

	[Tooltip("Ссылки по которым будет переход после нажатия на определённую кнопку")]
	[SerializeField]
	private string[] _facebookURL;

	[Tooltip("Иконки")]
	[SerializeField]
	private Sprite[] _facebookIcon;

	[Tooltip("Номер стартовой страницы")]
	[Header("Страницы с выбором персонажа")]
	[SerializeField]
	private int _defaultOpen;

	[Tooltip("Количество страниц")]
	[SerializeField]
	private int _pagesCount;

	[Tooltip("Количество колонок на одной странице")]
	[SerializeField]
	private int _columnsCount;

	[Tooltip("Количество строк на одной странице")]
	[SerializeField]
	private int _rowsCount;

	[Space(10f)]
	[SerializeField]
	private Vector2 _buttonsRootPos;

	[SerializeField]
	private Vector2 _gap;

	[SerializeField]
	private int[] _prices;

	[SerializeField]
	private PlayersMenu.AnimSettings _animSettings;

	[SerializeField]
	private PlayersMenu.AnimSettings _animPageSettings;

	[SerializeField]
	private Transform _currentPageMarker;

	[SerializeField]
	private Transform _pageMarker;

	[SerializeField]
	private float _pageMarkerSize;

	[SerializeField]
	private GameObject _arrowScrolling;

	private PlayerButton[] _playersButtons;

	private static float _scaleTo;

	private static int _valueToCounter;

	public bool pagesInMove;

	private int _startPage;

	private int _currentPage;

	private Vector3 _rootButtonsPosition;

	private float _startMarkerPagePosition;

	private Transform[] _pageMarkers;

	public int OpenPlayers
	{
		get
		{
			// The count of unlocked players is stored under "OpenPlayers"; when nothing is saved
			// it falls back to _defaultOpen.
			return Saving.GetValue("OpenPlayers", this._defaultOpen);
		}

		private set
		{
			Saving.SetValue("OpenPlayers", value);
		}
	}

	public int CurrentPrice
	{
		get
		{
			// Prices cycle when there are more players than price entries. For example, with 3
			// prices, player 4 costs _prices[1].
			return this._prices[this.OpenPlayers % this._prices.Length];
		}
	}

	public Sprite CurrentSprite
	{
		get
		{
			return MonoSingleton<PlayerSprites>.Instance.MainSprites(this.OpenPlayers, false);
		}
	}

	public int PlayersCount
	{
		get
		{
			return this._columnsCount * this._rowsCount * this._pagesCount;
		}
	}

	public static bool IsUnlockCase
	{
		get
		{
			return Saving.GetValue("SkinUnlockCase") != 0;
		}

		set
		{
			Saving.SetValue("SkinUnlockCase", value ? 1 : 0);
		}
	}

	public bool AllOpen
	{
		get
		{
			// This needs OpenPlayers to reach exactly PlayersCount; the way OpenPlayers grows past
			// the social slots decides whether that happens.
			return this.OpenPlayers == this.PlayersCount;
		}
	}

	public int PageCount
	{
		get
		{
			return this._pagesCount;
		}
	}

	public static float FacebookScaleMultiplier { get; private set; }

	private void Awake()
	{
		// The template's x scale is read before it is destroyed, and it is the target scale of the
		// open animation.
		PlayersMenu._scaleTo = this._sourceButton.CachedTransform.localScale.x;
		PlayersMenu.FacebookScaleMultiplier = this._facebookButton.CachedTransform.localScale.x / this._sourceButton.CachedTransform.localScale.x;
		this._playersButtons = this.CreateButtons(this._sourceButton);
		this._buttonsRoot.localPosition = new Vector3(this._buttonsRootPos.x, this._buttonsRootPos.y, this._buttonsRoot.localPosition.z);
		// The source and social templates are only used for cloning and are removed once the grid
		// exists.
		UnityEngine.Object.Destroy(this._sourceButton.gameObject);
		UnityEngine.Object.Destroy(this._facebookButton.gameObject);
		if (this._pagesCount > 1)
		{
			this.GeneratePageMrkers();
		}
		else
		{
			UnityEngine.Object.Destroy(this._currentPageMarker.gameObject);
		}
		UnityEngine.Object.Destroy(this._pageMarker.gameObject);
		this.UpdateNewPlayers();
		// If the saved count lands on a social slot, it is moved past it, because social buttons
		// are not unlocked by count.
		for (int i = 0; i < this._facebookNumber.Length; i++)
		{
			if (this.OpenPlayers == this._facebookNumber[i])
			{
				int openPlayers = this.OpenPlayers;
				this.OpenPlayers = openPlayers + 1;
			}
		}
		for (int j = 0; j < this.OpenPlayers; j++)
		{
			this.UnlockPlayer(false, j);
		}
	}

	protected override void Start()
	{
		base.Start();
		if (Saving.GetValue("Scrolling") == 0)
		{
			this._arrowScrolling.SetActive(true);
		}
		int value = Saving.GetValue("CurrentPlayer");
		MonoSingleton<Player>.Instance.SetSprite(MonoSingleton<PlayerSprites>.Instance.MainSprites(value, false), value, false);
	}

	private void GeneratePageMrkers()
	{
		this._pageMarkers = new Transform[this._pagesCount];
		// Centers the markers on zero. For example, 3 pages of size 1 start at -1, giving -1, 0
		// and 1.
		this._startMarkerPagePosition = -((float)this._pagesCount * this._pageMarkerSize / 2f - this._pageMarkerSize * 0.5f);
		this._currentPageMarker.localPosition = new Vector3(this._startMarkerPagePosition, -6.5f, -1.5f);
		for (int i = 0; i < this._pagesCount; i++)
		{
			Transform transform = UnityEngine.Object.Instantiate<Transform>(this._pageMarker);
			transform.parent = base.transform;
			transform.localPosition = new Vector3(this._startMarkerPagePosition + this._pageMarkerSize * (float)i, -6.5f, -1f);
			transform.gameObject.SetActive(false);
			this._pageMarkers[i] = transform;
		}
	}

	private PlayerButton[] CreateButtons(PlayerButton source)
	{
		PlayerButton[] array = new PlayerButton[this._columnsCount * this._rowsCount * this._pagesCount];
		Vector2 vector = source.GetComponent<SpriteRenderer>().bounds.size;
		// The whole page size is cells plus gaps between them, used to center the grid on each
		// page.
		Vector2 vector2 = new Vector2(vector.x * (float)this._columnsCount + this._gap.x * (float)(this._columnsCount - 1), vector.y * (float)this._rowsCount + this._gap.y * (float)(this._rowsCount - 1));
		float x = MonoSingleton<MainCamera>.Instance.WorldSize.x;
		for (int i = 0; i < this._pagesCount; i++)
		{
			for (int j = 0; j < this._columnsCount; j++)
			{
				for (int k = 0; k < this._rowsCount; k++)
				{
					// Each page is offset by one world width, which matches the camera-width page
					// scroll in SwitchPage.
					Vector2 vector3 = new Vector2(x * (float)i + (vector.x + this._gap.x) * (float)j, -(vector.y + this._gap.y) * (float)k);
					vector3 = new Vector2(vector3.x - vector2.x / 2f + vector.x / 2f, vector3.y + vector2.y / 2f - vector.y / 2f);
					// The index is row-major within a page even though the loop goes column first.
					int num = k * this._columnsCount + j + i * (this._columnsCount * this._rowsCount);
					PlayerButton playerButton = null;
					bool flag = false;
					for (int l = 0; l < this._facebookNumber.Length; l++)
					{
						if (num == this._facebookNumber[l])
						{
							// The single social template is changed in place before each clone, so
							// every clone copies the URL and icon current at that moment.
							this._facebookButton.openURL = this._facebookURL[l];
							this._facebookButton.transform.GetChild(0).GetComponent<SpriteFlicker>().SetSprite(1, this._facebookIcon[l]);
							playerButton = this.AddButton(this._facebookButton, vector3);
							playerButton.Number = num;
							playerButton.ProcessUnlock();
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						playerButton = this.AddButton(source, vector3);
						playerButton.Number = num;
					}
					array[playerButton.Number] = playerButton;
				}
			}
		}
		return array;
	}

	private PlayerButton AddButton(PlayerButton source, Vector2 pos)
	{
		PlayerButton playerButton = UnityEngine.Object.Instantiate<PlayerButton>(source);
		playerButton.CachedTransform.position = new Vector3(pos.x, pos.y, -1f);
		playerButton.CachedTransform.parent = this._buttonsRoot;
		return playerButton;
	}

	public void UnlockPlayer(bool byUser, int index)
	{
		// Social buttons are not unlocked by count.
		if (Array.IndexOf(this._facebookNumber, index) < 0)
		{
			PlayerButton playerButton = this._playersButtons[index];
			if (!playerButton.Unlocked)
			{
				playerButton.Unlocked = true;
				playerButton.CachedRenderer.sprite = MonoSingleton<PlayerSprites>.Instance.MainSprites(index, false);
				MonoSingleton<GUIController>.Instance.Main.Players.IncreaseValue();
			}
		}
		if (byUser)
		{
			MonoSingleton<Player>.Instance.SetSprite(MonoSingleton<PlayerSprites>.Instance.MainSprites(index, false), index, true);
			PlayersMenu.IsUnlockCase = false;
			int openPlayers = this.OpenPlayers;
			this.OpenPlayers = openPlayers + 1;
			// After a user unlock, the count skips the social slots that follow it, as in Awake.
			for (int j = 0; j < this._facebookNumber.Length; j++)
			{
				if (this.OpenPlayers == this._facebookNumber[j])
				{
					int openPlayers2 = this.OpenPlayers;
					this.OpenPlayers = openPlayers2 + 1;
				}
			}
		}
	}

	protected override void SetVisible(bool state)
	{
		base.SetVisible(state);
		if (this._pagesCount > 1)
		{
			foreach (Transform transform in this._pageMarkers)
			{
				transform.gameObject.SetActive(state);
			}
			this._currentPageMarker.gameObject.SetActive(state);
		}
		this._buttonsRoot.gameObject.SetActive(state);
		if (state)
		{
			if (this._pagesCount > 1)
			{
				// The grid opens on the page that holds the current player.
				this._startPage = Player.Number / (this._columnsCount * this._rowsCount);
				// The hardcoded -11.5 per page stands in for the world width that SwitchPage uses,
				// so the two must match or the pages drift.
				this._buttonsRoot.localPosition = new Vector3(-11.5f * (float)this._startPage, 1.3f, 0f);
				this._currentPage = this._startPage;
				this._currentPageMarker.localPosition = new Vector3(this._startMarkerPagePosition + this._pageMarkerSize * (float)this._startPage, -6.5f, -1.5f);
			}
			foreach (PlayerButton playerButton in this._playersButtons)
			{
				// All buttons start at zero scale so that the row-by-row grow animation shows
				// them.
				playerButton.CachedTransform.localScale = Vector2.zero;
			}
			this.ValueTo();
		}
	}

	protected override void CloseWindow()
	{
		base.CloseWindow();
		this._startPage = this._currentPage;
	}

	private void ValueTo()
	{
		// A looping tween grows one row per loop; OnOpen counts the loops and stops after
		// _rowsCount of them.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this._animSettings.scaleFrom,
			"to",
			PlayersMenu._scaleTo,
			"time",
			this._animSettings.totalTime / (float)this._rowsCount,
			"onupdate",
			"OnValueTo",
			"onupdatetarget",
			base.gameObject,
			"oncomplete",
			"OnOpen",
			"oncompletetarget",
			base.gameObject,
			"easetype",
			this._animSettings.easeType,
			"looptype",
			iTween.LoopType.loop
		}));
	}

	private void OnValueTo(float value)
	{
		for (int i = 0; i < this._pagesCount; i++)
		{
			for (int j = 0; j < this._columnsCount; j++)
			{
				// _valueToCounter picks the row being animated, across every page at once.
				int num = i * this._columnsCount * this._rowsCount + j + this._columnsCount * PlayersMenu._valueToCounter;
				this._playersButtons[num].CachedTransform.localScale = Vector2.one * value;
				for (int k = 0; k < this._facebookNumber.Length; k++)
				{
					// Social buttons that are still locked are drawn larger by the template's
					// scale ratio.
					if (num == this._facebookNumber[k] && !this._playersButtons[num].Unlocked)
					{
						this._playersButtons[num].CachedTransform.localScale *= PlayersMenu.FacebookScaleMultiplier;
						break;
					}
				}
			}
		}
	}

	private void OnOpen()
	{
		PlayersMenu._valueToCounter++;
		if (PlayersMenu._valueToCounter == this._rowsCount)
		{
			iTween.Stop(base.gameObject);
			PlayersMenu._valueToCounter = 0;
		}
	}

	public void SwitchPage(int direction)
	{
		if (Saving.GetValue("Scrolling") == 0)
		{
			Saving.SetValue("Scrolling", 1);
			this._arrowScrolling.SetActive(false);
		}
		this.pagesInMove = true;
		float num = (float)this._currentPage;
		this._currentPage += direction;
		// At either end the page is clamped and the tween runs in place, so its EndMovePage still
		// clears pagesInMove once the swipe's release has passed.
		if (this._currentPage < 0)
		{
			this._currentPage = 0;
		}
		else if (this._currentPage >= this._pagesCount)
		{
			this._currentPage = this._pagesCount - 1;
		}
		{
			this.SwitchPageMarker(num, (float)this._currentPage);
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				num * MonoSingleton<MainCamera>.Instance.WorldSize.x,
				"to",
				(float)this._currentPage * MonoSingleton<MainCamera>.Instance.WorldSize.x,
				"time",
				this._animPageSettings.totalTime,
				"onupdate",
				"MovePage",
				"onupdatetarget",
				base.gameObject,
				"oncomplete",
				"EndMovePage",
				"oncompletetarget",
				base.gameObject,
				"easetype",
				this._animPageSettings.easeType,
				"looptype",
				iTween.LoopType.none
			}));
		}
	}

	private void MovePage(float value)
	{
		this._rootButtonsPosition = this._buttonsRoot.localPosition;
		this._rootButtonsPosition.x = -value;
		this._buttonsRoot.localPosition = this._rootButtonsPosition;
	}

	private void EndMovePage()
	{
		this.pagesInMove = false;
	}

	private void SwitchPageMarker(float from, float to)
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this._startMarkerPagePosition + from * this._pageMarkerSize,
			"to",
			this._startMarkerPagePosition + to * this._pageMarkerSize,
			"time",
			this._animPageSettings.totalTime,
			"onupdate",
			"MovePageMarker",
			"onupdatetarget",
			base.gameObject,
			"oncomplete",
			"EndMovePageMarker",
			"oncompletetarget",
			base.gameObject,
			"easetype",
			this._animPageSettings.easeType,
			"looptype",
			iTween.LoopType.none
		}));
	}

	private void MovePageMarker(float value)
	{
		this._rootButtonsPosition = this._currentPageMarker.localPosition;
		this._rootButtonsPosition.x = value;
		this._currentPageMarker.localPosition = this._rootButtonsPosition;
	}

	private void EndMovePageMarker()
	{
	}

	private void UpdateNewPlayers()
	{
		// When the number of players changes, a player who already has a record is shown the
		// new-players arrow and the scroll hint again.
		if (Saving.GetValue("TotalPlayers") != this.PlayersCount)
		{
			Saving.SetValue("TotalPlayers", this.PlayersCount);
			if (Saving.GetValue("Record") > 0)
			{
				Saving.SetValue("NewPlayers", 1);
				Saving.SetValue("Scrolling", 0);
				return;
			}
			if (Saving.GetValue("Record") == 0)
			{
				Saving.SetValue("Scrolling", 1);
			}
		}
	}

	[Serializable]
	private struct AnimSettings
	{
		public float totalTime;

		public iTween.EaseType easeType;

		public float scaleFrom;
	}
}
