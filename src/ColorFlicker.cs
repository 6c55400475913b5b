/*
 * Cycles the renderer through _colors, one per delay, and loops until stopped. Stop restores the
 * color at _defaultNumber.
 */
using UnityEngine;

public class ColorFlicker : Flicker
{

	[SerializeField]
	private Color[] _colors;

	protected override void OnEnable()
	{
		base.OnEnable();

		StartCoroutine(Flick(_delayBetweenFlicks, _colors.Length));
	}

	protected override void OnFlick(int index)
	{
		_cachedRenderer.color = _colors[index];
	}

	public override void Stop()
	{
		base.Stop();

		_cachedRenderer.color = _colors[_defaultNumber];
	}
}
