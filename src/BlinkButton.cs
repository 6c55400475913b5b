/*
 * Hides the cached renderer for BLINK_TIME seconds on both press and release, then shows it again
 * and only then runs the base button's ProcessMessage.
 */
using System.Collections;

using UnityEngine;

public class BlinkButton : BasicButton
{
	public const float BLINK_TIME = 0.1f;

	protected override void OnDown()
	{
		StartCoroutine(Blink());
	}

	protected override void OnUp()
	{
		StartCoroutine(Blink());
	}

	private IEnumerator Blink()
	{
		_cachedRenderer.enabled = false;

		yield return new WaitForSeconds(BLINK_TIME);

		_cachedRenderer.enabled = true;
		OnBlinkComplete();
	}

	private void OnBlinkComplete()
	{
		ProcessMessage();
	}
}
