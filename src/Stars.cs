using System;
using UnityEngine;
public class Stars : MonoSingleton<Stars>
{
	public override void Init()
	{
		base.Init();
		this._stars = new Transform[this._animSettings.count];
		this._starsRenderers = new SpriteRenderer[this._animSettings.count];
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i] = this.CreateStar();
			this._starsRenderers[i] = this._stars[i].GetChild(0).GetComponent<SpriteRenderer>();
		}
		// Every star takes its starting alpha from the first star, so count must be at least 1.
		this._initialAlpha = this._starsRenderers[0].color.a;
		base.gameObject.SetActive(false);
	}

	private Transform CreateStar()
	{
		Transform transform = UnityEngine.Object.Instantiate<Transform>(this._starPrefab);
		transform.parent = base.transform;
		return transform;
	}

	private Vector2[] Arrange(Transform[] stars)
	{
		Vector2[] array = new Vector2[stars.Length];
		// Stars are spread about evenly: step 360/count, with a random jitter on each step. For
		// example, 8 stars give about 45° apart, and the jitter grows with i.
		float num = 360f / (float)stars.Length;
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(num - this._animSettings.angleOffset, num + this._animSettings.angleOffset) * (float)i);
			// This gives each star a random radius of initialDist ± distOffset, but OnTween sets
			// radius = value, so the offset only shows before the first update.
			array[i] = stars[i].up * UnityEngine.Random.Range(this._animSettings.initialDist - this._animSettings.distOffset, this._animSettings.initialDist + this._animSettings.distOffset);
		}
		return array;
	}

	private void Reset()
	{
		iTween.Stop(base.gameObject);
		Vector2[] array = this.Arrange(this._stars);
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i].localPosition = array[i];
			this._starsRenderers[i].color = new Color(this._starsRenderers[i].color.r, this._starsRenderers[i].color.g, this._starsRenderers[i].color.b, this._initialAlpha);
		}
	}

	public void Tween()
	{
		this.Reset();
		base.gameObject.SetActive(true);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this._animSettings.initialDist,
			"to",
			this._animSettings.targetDist,
			"time",
			this._animSettings.time,
			"onupdate",
			"OnTween",
			"onupdatetarget",
			base.gameObject,
			"oncomplete",
			"OnTweenComplete",
			"oncompletetarget",
			base.gameObject,
			"easetype",
			this._animSettings.easeType
		}));
	}

	private void OnTween(float value)
	{
		for (int i = 0; i < this._stars.Length; i++)
		{
			this._stars[i].localPosition = this._stars[i].up * value;
			this._stars[i].GetChild(0).Rotate(Vector3.forward * this._animSettings.torque);
			// Alpha goes from 1 at initialDist to 0 at targetDist, whatever the starting alpha
			// was.
			float alpha = Mathf.InverseLerp(this._animSettings.targetDist, this._animSettings.initialDist, value);
			this._starsRenderers[i].color = new Color(this._starsRenderers[i].color.r, this._starsRenderers[i].color.g, this._starsRenderers[i].color.b, alpha);
		}
	}

	private void OnTweenComplete()
	{
		base.gameObject.SetActive(false);
	}

	private const int STAR_PICTURE = 0;

	[SerializeField]
	private Transform _starPrefab;

	[SerializeField]
	private Stars.AnimSettings _animSettings;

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
