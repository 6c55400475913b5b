/*
 * A door obstacle that kills the player on contact until Open turns off its collider and slides
 * its parts apart. OnSpawn stops any movement and restores the parts to the local positions that
 * Awake recorded, so the same door can be reused from the pool.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	[SerializeField] Transform _cachedTransform;

	[SerializeField] Collider2D _cachedCollider2d;
	[SerializeField] Ring _ring;

	[SerializeField] Transform[] _partsTransforms;

	[SerializeField] float _tweenTime;
	[SerializeField] iTween.EaseType _tweenEaseType;

	private Vector3[] _partsInitialPositions;

	private void Awake()
	{
		_partsInitialPositions = new Vector3[_partsTransforms.Length];

		for (int i = 0; i < _partsTransforms.Length; i++)
		{
			_partsInitialPositions[i] = _partsTransforms[i].localPosition;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		MonoSingleton<Player>.Instance.Kill();
	}

	public void Open()
	{
		// The enabled collider doubles as the closed flag, so repeated Open calls do not replay
		// the sound or restart the tweens.
		if (_cachedCollider2d.enabled)
		{
			MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.OpenDoor);
			_cachedCollider2d.enabled = false;

			for (int i = 0; i < _partsTransforms.Length; i++)
			{
				// Part 0 moves up by half the world height and every other part moves down by the
				// same amount.
				iTween.MoveTo(_partsTransforms[i].gameObject, iTween.Hash(
					"y", _partsTransforms[i].position.y + (i == 0 ? 1 : -1)*MonoSingleton<MainCamera>.Instance.HalfWorldSize.y,
					"time", _tweenTime,
					"isLocal", true,
					"easetype", _tweenEaseType));
			}
		}
	}

	public void OnSpawn()
	{
		foreach (Transform partTransform in _partsTransforms)
		{
			// Running tweens are stopped first; otherwise an unfinished open tween would keep
			// moving the parts after they are reset.
			iTween.Stop(partTransform.gameObject);
		}

		_cachedCollider2d.enabled = true;
		_cachedTransform.position = new Vector3(_cachedTransform.position.x, 0);

		for (int i = 0; i < _partsTransforms.Length; i++)
		{
			_partsTransforms[i].localPosition = _partsInitialPositions[i];
		}
	}
}
