/*
 * A scenery element that moves at its own _velocityX instead of the gameplay speed and is drawn
 * with a fixed alpha. When _alwaysMoving is set, the velocity is applied once at Start and
 * SetVelocity leaves it untouched, so it keeps moving outside gameplay too.
 */
using UnityEngine;

public class Environment : Element
{
	[SerializeField] private float _velocityX;
	[SerializeField] private float _alpha;
	[SerializeField] private bool _alwaysMoving;

    private void Start()
    {
        if (_alwaysMoving)
        {
            UpdateVelocity(_velocityX);
        }
    }

    protected override void SetVelocity()
    {
        if (!_alwaysMoving)
        {
            if (GameController.State == GameController.EState.Gameplay)
            {
                UpdateVelocity(_velocityX);
            }
            else
            {
                _cachedRigidbody2d.velocity = Vector2.zero;
            }
        }
    }

    public override void SetColor(Color color)
    {
        // The palette color's alpha is replaced, so color changes keep this element's
        // transparency.
        color.a = _alpha;
        base.SetColor(color);
    }

    private void UpdateVelocity(float velX)
    {
        if (_cachedRigidbody2d.velocity.x != velX)
        {
            _cachedRigidbody2d.velocity = Vector2.right * velX;
        }
    }
}
