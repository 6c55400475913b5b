/*
 * Holds the sprite sets for each player skin, indexed by the player number. Skin 0 also has
 * special sprites, which are used for its menu animation and for suspended gameplay.
 */
using UnityEngine;

public class PlayerSprites : MonoSingleton<PlayerSprites>
{
    [SerializeField] private Sprite[] _mainSprites;
    [SerializeField] private Sprite[] _additionalSprites;
    [SerializeField] private Sprite[] _specialSprites;

    private const int MAIN_NUMBER = 0;

    public Sprite MainSprites (int index, bool forAnimation)
    {
        // For skin 0 in menu animation, a random special sprite replaces the main one; otherwise
        // the index must lie within _mainSprites.
        if (forAnimation && index == MAIN_NUMBER)
            return _specialSprites [Random.Range (0, _specialSprites.Length)];
        else
            return _mainSprites [index];
    }

    public Sprite AdditionalSprites (int index)
    {
        return _additionalSprites [index];
    }

    public void OnSuspendGameplay (bool suspend)
    {
        // Only suspending skin 0 changes the sprite, to the last special sprite; resuming does
        // nothing here.
        if (suspend && Player.Number == MAIN_NUMBER)
            Player.Instance.SetSprite (_specialSprites [_specialSprites.Length - 1]);
    }

    public void OnHit ()
    {
        if (Player.Number == MAIN_NUMBER)
            Player.Instance.SetSprite (MainSprites (MAIN_NUMBER, false));
    }
}
