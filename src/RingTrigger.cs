using UnityEngine;

/// <summary>
/// Триггер для кольца
/// </summary>
public class RingTrigger : MonoBehaviour
{
    /// <summary>
    /// Обрабатывается ли триггер вошедшими коллизиями
    /// </summary>
    private bool WasTriggeredEnter { get; set; }
    
    /// <summary>
    /// Обрабатывается ли триггер вышедшими коллизиями
    /// </summary>
    public bool WasTriggeredExit { get; private set; }

    /// <summary>
    /// Определить ударялся ли нагом
    /// </summary>
    private bool Hit
    {
        get
        {
            // Mathf.Sign returns 1 for zero. A top trigger counts only while the player moves
            // down; a bottom trigger counts while the player moves up or has no vertical speed.
            return (Mathf.Sign(MonoSingleton<Player>.Instance.CachedRigidbody2d.velocity.y) != ((_type == EType.Top) ? 1 : -1));
        }
    }

    /// <summary>
    /// Типы триггеров
    /// </summary>
    public enum EType
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Кольцо-родитель
    /// </summary>
    [SerializeField]
    private Ring _ring;
    
    /// <summary>
    /// Тип триггера
    /// </summary>
    [SerializeField]
    private EType _type;

    /// <summary>
    /// Другой триггер этого кольца
    /// </summary>
    [SerializeField]
    private RingTrigger _anotherTrigger;


    /// <summary>
    /// В триггер кольца влетел нак
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        //если ударились
        if (Hit)
            //то запоминаем это событие
            WasTriggeredEnter = true;

        // The ring is struck when this trigger is entered after the other one recorded a
        // qualifying exit. Ring.Hit ignores repeats.
        if (_anotherTrigger.WasTriggeredExit)
            _ring.Hit(_type);
    }

    /// <summary>
    /// Из триггера кольца вылетел нак
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (Hit)
            WasTriggeredExit = true;
    }

    /// <summary>
    /// Когда на сцене появилось кольцо, это значит началась игра
    /// </summary>
    public void OnSpawn()
    {
        // The flags are cleared so a reused ring starts with no recorded passes.
        WasTriggeredEnter = false;
        WasTriggeredExit = false;
    }

    public void OnTap()
    {
        // A tap during the pause, after a counted top entry, queues a jump that
        // GameController.OnHit performs and clears.
        if (GameController.State == GameController.EState.SuspendedGameplay)
        {
            if (_type == EType.Top)
            {
                if (WasTriggeredEnter)
                    GameController.AutoJump = true;
            }
        }
    }
}
