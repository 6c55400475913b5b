/*
 * A debug window that tunes player physics and generator values at runtime. Load reads the current
 * live values as defaults and then lets each DebugItem fill in its own value. Filling calls
 * SetValue here, so saved values override the live ones. Edits from any item come back through
 * SetValue, which writes to the Player singleton or the static GeneratorValues.
 */
using UnityEngine;

public class DebugMenu : Window
{

	/// <summary>
	/// Every member is used as an index into _debugItems, so the order of the array in the
	/// inspector must match this order.
	/// </summary>
	public enum EItem
	{
		PlayerMass,
		PlayerGravitationScale,
		PlayerFriction,
		PlayerBounciness,
		PlayerJumpForce,
		PlayerJumpTorque,
		RingGapMin,
		RingGapMax,
		GameplayVelocityMin,
		GameplayVelocityMax,
		GameplayVelocityStep,
	};

	[SerializeField]
	private Transform _itemsRoot;

	[SerializeField]
	private DebugItem[] _debugItems;

	public void Load()
	{
		// Defaults are taken from the live objects before any item is filled. Filling may
		// overwrite these same properties with saved values.
		_debugItems[(int)EItem.PlayerMass].DefaultValue = MonoSingleton<Player>.Instance.CachedRigidbody2d.mass;
		_debugItems[(int)EItem.PlayerGravitationScale].DefaultValue = MonoSingleton<Player>.Instance.CachedRigidbody2d.gravityScale;
		_debugItems[(int)EItem.PlayerFriction].DefaultValue = MonoSingleton<Player>.Instance.GetComponent<Collider2D>().sharedMaterial.friction;
		_debugItems[(int)EItem.PlayerBounciness].DefaultValue = MonoSingleton<Player>.Instance.GetComponent<Collider2D>().sharedMaterial.bounciness;
		_debugItems[(int)EItem.PlayerJumpForce].DefaultValue = MonoSingleton<Player>.Instance.JumpForce;
		_debugItems[(int)EItem.PlayerJumpTorque].DefaultValue = MonoSingleton<Player>.Instance.Torque;

		_debugItems[(int)EItem.RingGapMin].DefaultValue = GeneratorValues.RING_MIN_GAP_X;
		_debugItems[(int)EItem.RingGapMax].DefaultValue = GeneratorValues.RING_MAX_GAP_X;
		_debugItems[(int)EItem.GameplayVelocityMin].DefaultValue = GeneratorValues.VELOCITY_MIN;
		_debugItems[(int)EItem.GameplayVelocityMax].DefaultValue = GeneratorValues.VELOCITY_MAX;
		_debugItems[(int)EItem.GameplayVelocityStep].DefaultValue = GeneratorValues.VELOCITY_STEP;

		foreach (DebugItem debugItem in _debugItems)
		{
			debugItem.Fill();
		}
	}

	public void SetValue(EItem item, float value)
	{
		switch (item)
		{
			case EItem.PlayerMass:
				MonoSingleton<Player>.Instance.CachedRigidbody2d.mass = value;
				break;

			case EItem.PlayerGravitationScale:
				MonoSingleton<Player>.Instance.CachedRigidbody2d.gravityScale = value;
				break;

			// Writes to sharedMaterial, so any collider that uses the same physics material
			// changes too.
			case EItem.PlayerFriction:
				MonoSingleton<Player>.Instance.GetComponent<Collider2D>().sharedMaterial.friction = value;
				break;

			case EItem.PlayerBounciness:
				MonoSingleton<Player>.Instance.GetComponent<Collider2D>().sharedMaterial.bounciness = value;
				break;

			case EItem.PlayerJumpForce:
				MonoSingleton<Player>.Instance.JumpForce = value;
				break;

			case EItem.PlayerJumpTorque:
				MonoSingleton<Player>.Instance.Torque = value;
				break;

			case EItem.RingGapMin:
				GeneratorValues.RING_MIN_GAP_X = value;
				break;

			case EItem.RingGapMax:
				GeneratorValues.RING_MAX_GAP_X = value;
				break;

			// Velocity bounds also call GameController.ClampVelocity, so the current speed is
			// brought back inside the new range at once.
			case EItem.GameplayVelocityMin:
				GeneratorValues.VELOCITY_MIN = value;
				GameController.ClampVelocity();
				break;

			case EItem.GameplayVelocityMax:
				GeneratorValues.VELOCITY_MAX = value;
				GameController.ClampVelocity();
				break;

			case EItem.GameplayVelocityStep:
				GeneratorValues.VELOCITY_STEP = value;
				break;

			default:
				break;
		}
	}

	protected override void SetVisible(bool state)
	{
		base.SetVisible(state);
		// The item rows are toggled along with the window, so they hide and show together with it.
		_itemsRoot.gameObject.SetActive(state);
	}
}
