/*
 * Singleton burst effect. Init creates a fixed pool of star copies and hides the object. Each
 * Tween scatters the stars in a ring at random angles and distances, then a ValueTo carries them
 * from initialDist to targetDist while spinning each picture and fading it out. On completion the
 * object is hidden again.
 */
using System;
using UnityEngine;
public class Stars : MonoSingleton<Stars>
{
	public override void Init()
	{
		base.Init();
		// count must be at least 1, because the alpha is read from element 0.
		_stars = new Transform[_animSettings.count];
		_starsRenderers = new SpriteRenderer[_animSettings.count];
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i] = CreateStar();
			_starsRenderers[i] = _stars[i].GetChild(STAR_PICTURE).GetComponent<SpriteRenderer>();
		}
		// Taken from the first star's color and restored on every Reset.
		_initialAlpha = _starsRenderers[0].color.a;
		gameObject.SetActive(false);
	}

	private Transform CreateStar()
	{
		Transform star = Instantiate(_starPrefab);
		star.parent = transform;
		return star;
	}

	private Vector2[] Arrange(Transform[] stars)
	{
		Vector2[] positions = new Vector2[stars.Length];
		// Each star gets a random angle near step times its index. With 6 stars and an offset of
		// 5, star 3 gets an angle between 165 and 195.
		float step = 360f / stars.Length;
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(step - _animSettings.angleOffset, step + _animSettings.angleOffset) * i);
			// After rotation, up points outward. The start distance varies by distOffset, but
			// OnTween then puts every star at the same distance.
			positions[i] = stars[i].up * UnityEngine.Random.Range(_animSettings.initialDist - _animSettings.distOffset, _animSettings.initialDist + _animSettings.distOffset);
		}
		return positions;
	}

	private void Reset()
	{
		iTween.Stop(gameObject);
		Vector2[] positions = Arrange(_stars);
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i].localPosition = positions[i];
			_starsRenderers[i].color = new Color(_starsRenderers[i].color.r, _starsRenderers[i].color.g, _starsRenderers[i].color.b, _initialAlpha);
		}
	}

	public void Tween()
	{
		Reset();
		gameObject.SetActive(true);
		iTween.ValueTo(gameObject, iTween.Hash("from", _animSettings.initialDist,
			"to", _animSettings.targetDist,
			"time", _animSettings.time,
			"onupdate", "OnTween",
			"onupdatetarget", gameObject,
			"oncomplete", "OnTweenComplete",
			"oncompletetarget", gameObject,
			"easetype", _animSettings.easeType));
	}

	private void OnTween(float value)
	{
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i].localPosition = _stars[i].up * value;
			// Turns the picture by torque on each update call, so the spin follows the update
			// rate.
			_stars[i].GetChild(STAR_PICTURE).Rotate(Vector3.forward * _animSettings.torque);
			// InverseLerp clamps, giving 1 at initialDist and 0 at targetDist. With initial 1,
			// target 3 and value 2, alpha is 0.5.
			float alpha = Mathf.InverseLerp(_animSettings.targetDist, _animSettings.initialDist, value);
			_starsRenderers[i].color = new Color(_starsRenderers[i].color.r, _starsRenderers[i].color.g, _starsRenderers[i].color.b, alpha);
		}
	}

	private void OnTweenComplete()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Child index of the star picture inside the prefab.
	/// </summary>
	private const int STAR_PICTURE = 0;

	[SerializeField]
	private Transform _starPrefab;

	[SerializeField]
	private AnimSettings _animSettings;

	private Transform[] _stars;

	private SpriteRenderer[] _starsRenderers;

	private float _initialAlpha;

	[Serializable]
	private struct AnimSettings
	{
		public int count;

		public float time;

		public float initialDist;

		public float targetDist;

		public float distOffset;

		public float angleOffset;

		public float torque;

		public iTween.EaseType easeType;
	}
}
