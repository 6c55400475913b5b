/*
 * Character-selection window. Awake builds a page-by-page grid of PlayerButton copies, puts social
 * buttons in the configured slots, destroys the templates and unlocks slots below the saved
 * OpenPlayers count. Progress is kept in saved keys across runs. Opening the window zeroes every
 * button's scale and replays a looping ValueTo that grows one row per loop. SwitchPage tweens the
 * button root and the page marker together, and pagesInMove stays true until the root tween ends.
 */
using System;
using UnityEngine;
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

	/// <summary>
	/// Indexed by OpenPlayers modulo the array length. With 3 prices and OpenPlayers at 4, the
	/// price is _prices[1].
	/// </summary>
	[SerializeField]
	private int[] _prices;

	[SerializeField]
	private AnimSettings _animSettings;

	[SerializeField]
	private AnimSettings _animPageSettings;

	[SerializeField]
	private Transform _currentPageMarker;

	[SerializeField]
	private Transform _pageMarker;

	[SerializeField]
	private float _pageMarkerSize;

	[SerializeField]
	private GameObject _arrowScrolling;

	private PlayerButton[] _playersButtons;

	/// <summary>
	/// The template's x scale, which is the full size the open animation grows buttons to.
	/// </summary>
	private static float _scaleTo;

	/// <summary>
	/// The row currently growing in the open animation.
	/// </summary>
	private static int _valueToCounter;

	/// <summary>
	/// Set true when SwitchPage starts and false when the root tween completes.
	/// </summary>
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
			return Saving.GetValue("OpenPlayers", _defaultOpen);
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
			return _prices[OpenPlayers % _prices.Length];
		}
	}

	public Sprite CurrentSprite
	{
		get
		{
			return MonoSingleton<PlayerSprites>.Instance.MainSprites(OpenPlayers, false);
		}
	}

	public int PlayersCount
	{
		get
		{
			// Counts every slot, social slots included. Three columns, two rows and two pages give
			// 12.
			return _columnsCount * _rowsCount * _pagesCount;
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
			// Social slots are skipped by raising the count, so reaching the total counts them as
			// open too.
			return OpenPlayers == PlayersCount;
		}
	}

	public int PageCount
	{
		get
		{
			return _pagesCount;
		}
	}

	public static float FacebookScaleMultiplier { get; private set; }

	private void Awake()
	{
		_scaleTo = _sourceButton.CachedTransform.localScale.x;
		// The ratio of the two template scales, applied to locked social buttons in OnValueTo.
		FacebookScaleMultiplier = _facebookButton.CachedTransform.localScale.x / _sourceButton.CachedTransform.localScale.x;
		_playersButtons = CreateButtons(_sourceButton);
		_buttonsRoot.localPosition = new Vector3(_buttonsRootPos.x, _buttonsRootPos.y, _buttonsRoot.localPosition.z);
		// The templates are destroyed after copying, so they must not be used afterwards.
		Destroy(_sourceButton.gameObject);
		Destroy(_facebookButton.gameObject);
		if (_pagesCount > 1)
		{
			GeneratePageMarkers();
		}
		else
		{
			Destroy(_currentPageMarker.gameObject);
		}
		Destroy(_pageMarker.gameObject);
		UpdateNewPlayers();
		// A saved count that lands on a social slot moves past it. The checks run in array order:
		// with {4,5} a count of 4 becomes 6, but with {5,4} it stops at 5.
		for (int i = 0; i < _facebookNumber.Length; i++)
		{
			if (OpenPlayers == _facebookNumber[i])
			{
				OpenPlayers++;
			}
		}
		// Unlocks each slot below the count without the user-unlock effects.
		for (int j = 0; j < OpenPlayers; j++)
		{
			UnlockPlayer(false, j);
		}
	}

	protected override void Start()
	{
		base.Start();
		if (Saving.GetValue("Scrolling") == 0)
		{
			_arrowScrolling.SetActive(true);
		}
		int value = Saving.GetValue("CurrentPlayer");
		MonoSingleton<Player>.Instance.SetSprite(MonoSingleton<PlayerSprites>.Instance.MainSprites(value, false), value, false);
	}

	private void GeneratePageMarkers()
	{
		_pageMarkers = new Transform[_pagesCount];
		// Centers the marker row on zero. With 3 pages of size 1, start is -(1.5-0.5) = -1, so
		// markers sit at -1, 0 and 1.
		_startMarkerPagePosition = -(_pagesCount * _pageMarkerSize / 2f - _pageMarkerSize * 0.5f);
		_currentPageMarker.localPosition = new Vector3(_startMarkerPagePosition, -6.5f, -1.5f);
		for (int i = 0; i < _pagesCount; i++)
		{
			// The marker copies stay hidden until SetVisible shows them.
			Transform marker = Instantiate(_pageMarker);
			marker.parent = transform;
			marker.localPosition = new Vector3(_startMarkerPagePosition + _pageMarkerSize * i, -6.5f, -1f);
			marker.gameObject.SetActive(false);
			_pageMarkers[i] = marker;
		}
	}

	private PlayerButton[] CreateButtons(PlayerButton source)
	{
		PlayerButton[] buttons = new PlayerButton[_columnsCount * _rowsCount * _pagesCount];
		Vector2 buttonSize = source.GetComponent<SpriteRenderer>().bounds.size;
		// The full span of one page's grid, used to center that grid.
		Vector2 pageSize = new Vector2(buttonSize.x * _columnsCount + _gap.x * (_columnsCount - 1), buttonSize.y * _rowsCount + _gap.y * (_rowsCount - 1));
		float pageWidth = MonoSingleton<MainCamera>.Instance.WorldSize.x;
		for (int i = 0; i < _pagesCount; i++)
		{
			for (int j = 0; j < _columnsCount; j++)
			{
				for (int k = 0; k < _rowsCount; k++)
				{
					// Each page is shifted by one world width, and rows go downward.
					Vector2 position = new Vector2(pageWidth * i + (buttonSize.x + _gap.x) * j, -(buttonSize.y + _gap.y) * k);
					// Centers the grid. With 2 columns of width 1 and a gap of 0.5, the page is
					// 2.5 wide, so the columns sit at -0.75 and 0.75.
					position = new Vector2(position.x - pageSize.x / 2f + buttonSize.x / 2f, position.y + pageSize.y / 2f - buttonSize.y / 2f);
					// Numbers run row-major within a page, then by page. With 3 columns and 2
					// rows, page 1, row 1, column 2 gives 3+2+6 = 11.
					int number = k * _columnsCount + j + i * (_columnsCount * _rowsCount);
					PlayerButton playerButton = null;
					bool isSocial = false;
					for (int l = 0; l < _facebookNumber.Length; l++)
					{
						if (number == _facebookNumber[l])
						{
							// The template gets this slot's link and icon just before it is
							// copied, so each copy carries its own.
							_facebookButton.openURL = _facebookURL[l];
							_facebookButton.transform.GetChild(0).GetComponent<SpriteFlicker>().SetSprite(1, _facebookIcon[l]);
							playerButton = AddButton(_facebookButton, position);
							playerButton.Number = number;
							playerButton.ProcessUnlock();
							isSocial = true;
							break;
						}
					}
					if (!isSocial)
					{
						playerButton = AddButton(source, position);
						playerButton.Number = number;
					}
					// Stored by Number, so the array follows slot order even though columns are
					// the outer loop.
					buttons[playerButton.Number] = playerButton;
				}
			}
		}
		return buttons;
	}

	private PlayerButton AddButton(PlayerButton source, Vector2 pos)
	{
		PlayerButton playerButton = Instantiate(source);
		// The position is set in world space before parenting. Assigning parent keeps the world
		// position.
		playerButton.CachedTransform.position = new Vector3(pos.x, pos.y, -1f);
		playerButton.CachedTransform.parent = _buttonsRoot;
		return playerButton;
	}

	public void UnlockPlayer(bool byUser, int index)
	{
		// Social buttons are not unlocked by count.
		if (Array.IndexOf(_facebookNumber, index) < 0)
		{
			PlayerButton playerButton = _playersButtons[index];
			if (!playerButton.Unlocked)
			{
				playerButton.Unlocked = true;
				playerButton.CachedRenderer.sprite = MonoSingleton<PlayerSprites>.Instance.MainSprites(index, false);
				// The counter rises only on a first unlock, so repeated calls don't count twice.
				MonoSingleton<GUIController>.Instance.Main.Players.IncreaseValue();
			}
		}
		if (byUser)
		{
			// A user unlock also selects this slot as the current player and clears the unlock
			// case.
			MonoSingleton<Player>.Instance.SetSprite(MonoSingleton<PlayerSprites>.Instance.MainSprites(index, false), index, true);
			IsUnlockCase = false;
			OpenPlayers++;
			// After a user unlock, the count skips the social slots that follow it, as in Awake.
			for (int j = 0; j < _facebookNumber.Length; j++)
			{
				if (OpenPlayers == _facebookNumber[j])
				{
					OpenPlayers++;
				}
			}
		}
	}

	protected override void SetVisible(bool state)
	{
		base.SetVisible(state);
		// Markers exist only when there is more than one page.
		if (_pagesCount > 1)
		{
			foreach (Transform marker in _pageMarkers)
			{
				marker.gameObject.SetActive(state);
			}
			_currentPageMarker.gameObject.SetActive(state);
		}
		_buttonsRoot.gameObject.SetActive(state);
		if (state)
		{
			if (_pagesCount > 1)
			{
				// Opens on the page that holds Player.Number. With 6 slots per page, number 8
				// gives page 1. The root's x is set to -11.5 per page.
				_startPage = Player.Number / (_columnsCount * _rowsCount);
				_buttonsRoot.localPosition = new Vector3(-11.5f * _startPage, 1.3f, 0f);
				_currentPage = _startPage;
				_currentPageMarker.localPosition = new Vector3(_startMarkerPagePosition + _pageMarkerSize * _startPage, -6.5f, -1.5f);
			}
			foreach (PlayerButton playerButton in _playersButtons)
			{
				// Every button starts at zero scale and appears when the animation reaches its
				// row.
				playerButton.CachedTransform.localScale = Vector2.zero;
			}
			ValueTo();
		}
	}

	protected override void CloseWindow()
	{
		base.CloseWindow();
		_startPage = _currentPage;
	}

	private void ValueTo()
	{
		// Each loop lasts totalTime divided by the row count, and its completion calls OnOpen to
		// move to the next row. For example, 1.2 s over 3 rows gives 0.4 s per row.
		iTween.ValueTo(gameObject, iTween.Hash("from", _animSettings.scaleFrom,
			"to", _scaleTo,
			"time", _animSettings.totalTime / _rowsCount,
			"onupdate", "OnValueTo",
			"onupdatetarget", gameObject,
			"oncomplete", "OnOpen",
			"oncompletetarget", gameObject,
			"easetype", _animSettings.easeType,
			"looptype", iTween.LoopType.loop));
	}

	private void OnValueTo(float value)
	{
		for (int i = 0; i < _pagesCount; i++)
		{
			for (int j = 0; j < _columnsCount; j++)
			{
				// Same numbering as CreateButtons, so the current row grows on every page at once.
				int number = i * _columnsCount * _rowsCount + j + _columnsCount * _valueToCounter;
				_playersButtons[number].CachedTransform.localScale = Vector2.one * value;
				for (int k = 0; k < _facebookNumber.Length; k++)
				{
					// Locked social buttons get the multiplier, while unlocked ones use the plain
					// scale.
					if (number == _facebookNumber[k] && !_playersButtons[number].Unlocked)
					{
						_playersButtons[number].CachedTransform.localScale *= FacebookScaleMultiplier;
						break;
					}
				}
			}
		}
	}

	private void OnOpen()
	{
		_valueToCounter++;
		// After the last row, the loop stops and the counter resets for the next opening.
		if (_valueToCounter == _rowsCount)
		{
			iTween.Stop(gameObject);
			_valueToCounter = 0;
		}
	}

	public void SwitchPage(int direction)
	{
		if (Saving.GetValue("Scrolling") == 0)
		{
			Saving.SetValue("Scrolling", 1);
			_arrowScrolling.SetActive(false);
		}
		pagesInMove = true;
		float previousPage = _currentPage;
		_currentPage += direction;
		// At either end the page is clamped and the tween runs in place, so its EndMovePage still
		// clears pagesInMove once the swipe's release has passed.
		if (_currentPage < 0)
		{
			_currentPage = 0;
		}
		else if (_currentPage >= _pagesCount)
		{
			_currentPage = _pagesCount - 1;
		}
		SwitchPageMarker(previousPage, _currentPage);
		// Tweens from the old page to the new one in world widths. MovePage negates the value, so
		// page n ends at -n widths.
		iTween.ValueTo(gameObject, iTween.Hash("from", previousPage * MonoSingleton<MainCamera>.Instance.WorldSize.x,
			"to", _currentPage * MonoSingleton<MainCamera>.Instance.WorldSize.x,
			"time", _animPageSettings.totalTime,
			"onupdate", "MovePage",
			"onupdatetarget", gameObject,
			"oncomplete", "EndMovePage",
			"oncompletetarget", gameObject,
			"easetype", _animPageSettings.easeType,
			"looptype", iTween.LoopType.none));
	}

	private void MovePage(float value)
	{
		_rootButtonsPosition = _buttonsRoot.localPosition;
		_rootButtonsPosition.x = -value;
		_buttonsRoot.localPosition = _rootButtonsPosition;
	}

	private void EndMovePage()
	{
		pagesInMove = false;
	}

	private void SwitchPageMarker(float from, float to)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", _startMarkerPagePosition + from * _pageMarkerSize,
			"to", _startMarkerPagePosition + to * _pageMarkerSize,
			"time", _animPageSettings.totalTime,
			"onupdate", "MovePageMarker",
			"onupdatetarget", gameObject,
			"oncomplete", "EndMovePageMarker",
			"oncompletetarget", gameObject,
			"easetype", _animPageSettings.easeType,
			"looptype", iTween.LoopType.none));
	}

	private void MovePageMarker(float value)
	{
		// Reuses _rootButtonsPosition as a scratch vector.
		_rootButtonsPosition = _currentPageMarker.localPosition;
		_rootButtonsPosition.x = value;
		_currentPageMarker.localPosition = _rootButtonsPosition;
	}

	private void EndMovePageMarker()
	{
	}

	private void UpdateNewPlayers()
	{
		// TotalPlayers records the grid size so a change can be detected. On a change with a
		// positive record, it sets NewPlayers and turns the scroll hint back on. With a zero
		// record, it turns the hint off instead.
		if (Saving.GetValue("TotalPlayers") != PlayersCount)
		{
			Saving.SetValue("TotalPlayers", PlayersCount);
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
