using UnityEngine;
using Sirenix.OdinInspector;

public class GameController : MonoSingleton<GameController>
{
    /// <summary>
    /// Состояние игры
    /// </summary>
    public enum EState
    {
        /// <summary>
        /// На стартовом экране
        /// </summary>
        Menu,

        /// <summary>
        /// В игре
        /// </summary>
        Gameplay,

        /// <summary>
        /// В игре на паузе
        /// </summary>
        SuspendedGameplay,
    }

    /// <summary>
    /// префовские ключи значений для шифровки
    /// </summary>
    [SerializeField]
    private string _playerPrefsPrivatKey;

    /// <summary>
    /// сами значения для шифровки
    /// </summary>
    [SerializeField]
    private string[] _playerPrefsKeys;

    /// <summary>
    /// Префаб нага
    /// </summary>
    [SerializeField]
    private Player _playerPrefab;
    
    /// <summary>
    /// Нак
    /// </summary>
    private static Player _player;

    /// <summary>
    /// Скорость геймплея
    /// </summary>
    [ShowInInspector]
    public static float GameplayVelocity = 0f;

    /// <summary>
    /// Фон
    /// </summary>
    [SerializeField]
    private Background _background;

    /// <summary>
    /// Состояние игры
    /// </summary>
    public static EState State { get; private set; }

    /// <summary>
    /// Авто смыкание кулака после удара
    /// </summary>
    public static bool AutoJump { get; set; }

    /// <summary>
    /// Число ударов
    /// </summary>
    private static int _hitsCount;

    /// <summary>
    /// дебаг скриптик для управления
    /// </summary>
    [SerializeField]
    private DebugMenu _debugMenu;

    /// <summary>
    /// Запоминаем рекорд, чтобы выслать в соцсеть, если он был побит
    /// </summary>
    private int _recordScore;


    /// <summary>
    /// Инициализация
    /// </summary>
    public override void Init()
    {
        base.Init();

        //проверка шифровки числовых данных из префс данных
        CheckSaveData();

        //установка языка
        Localizer.SetSystemLanguage();
    }

    /// <summary>
    /// Щифровка данных
    /// </summary>
    private void CheckSaveData()
    {
        //получение префбовского ключа для выделки зашифрованных данных
        EncryptedPlayerPrefs.SetPrivatKey = _playerPrefsPrivatKey;

        //получение префбовских ключей из инспектора для зашифровки пар 
        //ключ-значение с числовым содержанием
        EncryptedPlayerPrefs.keys = new string[_playerPrefsKeys.Length];
        for (int i = 0; i < _playerPrefsKeys.Length; i++)
        {
            EncryptedPlayerPrefs.keys[i] = _playerPrefsKeys[i];
        }
    }

    private void Start()
    {
        Application.targetFrameRate = 60;

        //авторизация у социалки
        SocialController.Authenticate();

        //если авторизация была успешной
        if (SocialController.Authenticated)
            //отправляем рекорд
            MonoSingleton<NativeCommon>.Instance.SubmitScore(MonoSingleton<GUIController>.Instance.Record);

        //создаём нака перед всем остальным
        _player = CreatePlayer();

        //задаём сдвиг границы по половине ширины нака
        Border.OffsetX = _player.Size.x / 2;

        //спавним все кольца
        MonoSingleton<LevelGenerator>.Instance.LoadElements(LevelGenerator.EElementType.Ring, 3);

        //спавним полы
        MonoSingleton<LevelGenerator>.Instance.LoadElements(LevelGenerator.EElementType.Floor, 2);

        //спавним облака
        MonoSingleton<LevelGenerator>.Instance.LoadElements(LevelGenerator.EElementType.Cloud, 3);

        //спавним холмы
        MonoSingleton<LevelGenerator>.Instance.LoadElements(LevelGenerator.EElementType.Hill, 2);

        //загружаем дебаг-меню
        _debugMenu.Load();

        //сбрасываем
        Reset(false);
    }

    private void Update()
    {
        if (State == EState.Menu)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
#if UNITY_ANDROID
                Application.Quit();
#endif
            }
        }
    }

    /// <summary>
    /// Создаём игрового нака
    /// </summary>
    /// <returns></returns>
    private Player CreatePlayer()
    {
        Player result = Instantiate(_playerPrefab);
        result.CachedTransform.parent = transform;

        return result;
    }


    /// <summary>
    /// Приостановление игры
    /// </summary>
    /// <param name="suspend"></param>
    public void SuspendGameplay(bool suspend)
    {
        State = suspend ? EState.SuspendedGameplay : EState.Gameplay;

        //приостанавливаем фон
        _background.enabled = !suspend;

        //сообщаем спрайтам нака о приостановке
        MonoSingleton<PlayerSprites>.Instance.OnSuspendGameplay(suspend);
    }

    /// <summary>
    /// Ограничение скорости игры
    /// </summary>
    public static void ClampVelocity()
    {
        GameplayVelocity = Mathf.Clamp(GameplayVelocity, GeneratorValues.VELOCITY_MAX, GeneratorValues.VELOCITY_MIN);
    }

    /// <summary>
    /// Ударили
    /// </summary>
    public static void OnHit()
    {
        _hitsCount++;

        if (_hitsCount == GeneratorValues.VELOCITY_HITS_STEP)
        {
            GameplayVelocity += GeneratorValues.VELOCITY_STEP;
            ClampVelocity();
            Debug.Log(GameplayVelocity);
            _hitsCount = 0;
        }

        if (AutoJump)
        {
            _player.Jump();

            AutoJump = false;
        }

        MonoSingleton<PlayerSprites>.Instance.OnHit();
    }

    /// <summary>
    /// Перезапуск
    /// </summary>
    /// <param name="gameOver">Если после завершения игры</param>
    private void Reset(bool gameOver)
    {
        State = EState.Menu;

        _recordScore = MonoSingleton<GUIController>.Instance.Record;
        
        GameplayVelocity = GeneratorValues.VELOCITY_MIN;
        _hitsCount = 0;

        _player.Reset();

        MonoSingleton<GUIController>.Instance.Reset();
        MonoSingleton<ColorController>.Instance.Reset();
        MonoSingleton<SoundController>.Instance.Reset();
        LevelGenerator.RingSpawnNumber = 0;
        MonoSingleton<LevelGenerator>.Instance.SetInitialPositions(gameOver);

        _background.enabled = true;

        AutoJump = false;
    }

    public void OnTap()
    {
        switch (State)
        {
            case EState.Menu:

                if (GUIController.State == GUIController.EState.Tutorial)
                    MonoSingleton<GUIController>.Instance.CloseTutorial();

                break;
            case EState.Gameplay:

                MonoSingleton<Player>.Instance.Jump();
                break;
        }

        foreach (Ring ring in PoolCollection.GetPool(LevelGenerator.EElementType.Ring).Elements)
            ring.OnTap();
    }

    public void OnStartGameplay()
    {
        State = EState.Gameplay;

        Gift.OnStartGameplay();

        MonoSingleton<MushroomBonus>.Instance.OnStartGameplay();

        AdsController.OnStartGameplay();

        MonoSingleton<Player>.Instance.OnStartGameplay();

        Saving.SetValue("TotalGames", Saving.GetValue("TotalGames") + 1);
    }

    public void OnGameOver()
    {

        MonoSingleton<AdsController>.Instance.TelbetorSquareShow();

        Gift.OnGameOver();
        Rate.OnGameOver();
        
        if (_recordScore < MonoSingleton<GUIController>.Instance.Record)
            MonoSingleton<NativeCommon>.Instance.SubmitScore(MonoSingleton<GUIController>.Instance.Record);

        MonoSingleton<GUIController>.Instance.OpenMain();

        Reset(true);

        AdsController.OnGameOver();

    }
}
