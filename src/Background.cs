/*
 * Stretches the background to the camera's world size in Awake and passes a press on it to
 * GameController.OnTap; a release does nothing.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	private void Awake()
	{
		Vector2 worldSize = MonoSingleton<MainCamera>.Instance.WorldSize;
		transform.localScale = new Vector3(worldSize.x, worldSize.y, 1);
	}

	#region Messages

	private void OnDown()
	{
		MonoSingleton<GameController>.Instance.OnTap();
	}

	private void OnUp()
	{
	
	}

	#endregion
}
