/*
 * A collectible tied to a ring that bobs up and down in an endless ping-pong tween started in
 * Awake. OnSpawn checks LevelGenerator.IsMushroomCase: when it holds, the mushroom gets a random
 * tilt and a place between its ring and the previous ring in the pool; otherwise it sits on its
 * ring and is deactivated. Touching it plays a sound, hides it, and adds one to both the mushroom
 * and score counters.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour
{
	[SerializeField] AnimSettings _animSettings;
	[SerializeField] private Transform _cachedTansform;
	[SerializeField] private Ring _ring;

	private void Awake()
	{
		iTween.MoveBy(gameObject, iTween.Hash(
			"y", _animSettings.shakeLength,
			"time", _animSettings.shakeTime,
			"isLocal", true,
			"easetype", _animSettings.shakeEaseType,
			"looptype", iTween.LoopType.pingPong));
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		MonoSingleton<SoundController>.Instance.Play(SoundController.ESound.Mushroom);
		gameObject.SetActive(false);

		MonoSingleton<GUIController>.Instance.IncreaseValue(GUIController.EGUI.Mushroom, 1);
		MonoSingleton<GUIController>.Instance.IncreaseValue(GUIController.EGUI.Score, 1);
	}

	private Ring PreviousRing()
	{
		var rings = PoolCollection.GetPool(LevelGenerator.EElementType.Ring).Elements;

		// Wraps backwards: in a pool of 5, the ring at index 0 gets the ring at index 4 as its
		// predecessor.
		int ringNumber = (rings.IndexOf(_ring) - 1 + rings.Count) % rings.Count;

		return rings[ringNumber] as Ring;
	}

	private Vector2 GeneratePosition()
	{
		Vector2 position = _ring.CachedTransform.position;

		if (MonoSingleton<LevelGenerator>.Instance.IsMushroomCase)
		{
			Ring prevRing = PreviousRing();

			// Moves back toward the previous ring by a fraction of the gap. With ring x at 10,
			// previous x at 4 and a coefficient of 0.5, the result is 10 - 6*0.5 = 7.
			position.x = _ring.CachedTransform.position.x -
						(_ring.CachedTransform.position.x - prevRing.CachedTransform.position.x )*GeneratorValues.MUSHROOM_COEF_X;       

            // When the previous ring is below the center line, the range starts above that ring
            // and reaches toward this ring plus an offset. Otherwise the range mirrors this
            // downward.
            if (prevRing.CachedTransform.position.y < 0)
			{
				position.y = Random.Range(prevRing.CachedTransform.position.y + GeneratorValues.MUSHROOM_DIST_FROM_PREV_RING_Y, _ring.CachedTransform.position.y + GeneratorValues.MUSHROOM_DIST_FROM_NEXT_RING_Y);
			}
			else
			{
				position.y = Random.Range(_ring.CachedTransform.position.y - GeneratorValues.MUSHROOM_DIST_FROM_NEXT_RING_Y, prevRing.CachedTransform.position.y - GeneratorValues.MUSHROOM_DIST_FROM_PREV_RING_Y);
			}
		}

		return position;
	}

	private Quaternion GenerateRotation()
	{
		Quaternion angle = Quaternion.identity;
    
		if (MonoSingleton<LevelGenerator>.Instance.IsMushroomCase)
		{
			angle = Quaternion.Euler(Vector3.forward * Random.Range(_animSettings.minAngle, _animSettings.maxAngle));
		}

		return angle;
	}


	public void OnSpawn()
	{
		_cachedTansform.rotation = GenerateRotation();
		_cachedTansform.position = GeneratePosition();
		// Rotation and position are set first, so an activated mushroom appears already in place.
		gameObject.SetActive(MonoSingleton<LevelGenerator>.Instance.IsMushroomCase);
	}

	[System.Serializable]
	private struct AnimSettings
	{
		public float minAngle;
		public float maxAngle;
		public float shakeLength;
		public float shakeTime;
		public iTween.EaseType shakeEaseType;
	}
}
