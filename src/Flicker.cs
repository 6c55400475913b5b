/*
 * Base for frame-cycling effects. Flick calls OnFlick for indices 0 to count-1, waiting delay
 * after each one, then starts itself again. It loops until Stop halts the coroutines.
 */
using System.Collections;

using UnityEngine;

public class Flicker : MonoBehaviour
{

	[SerializeField]
	protected SpriteRenderer _cachedRenderer;

	[SerializeField]
	protected int _defaultNumber;

	[SerializeField]
	protected float _delayBetweenFlicks;

	protected virtual void OnEnable()
	{
		// Stopping first on enable keeps a re-enabled object from running two loops at once.
		Stop();
	}

	public IEnumerator Flick(float delay, int count)
	{
		for (int i = 0; i < count; i++)
		{
			OnFlick(i);
			yield return new WaitForSeconds(delay);
		}

		StartCoroutine(Flick(delay, count));
	}

	protected virtual void OnFlick(int index) { }

	public virtual void Stop()
	{
		StopAllCoroutines();
	}
}
