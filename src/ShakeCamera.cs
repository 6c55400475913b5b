/*
 * Shakes the camera when the player dies by chaining iTween moves through the Y positions in
 * _animSettings. Each move takes totalTime divided by the number of positions, and its oncomplete
 * calls Tween again. Once the list is used up, the index returns to 0 for the next shake.
 */
using UnityEngine;

public class ShakeCamera : MonoSingleton<ShakeCamera>
{
	[SerializeField] AnimSettings _animSettings;

	public void OnPlayerKill()
	{
		Tween();
	}

	/// <summary>
	/// Static and shared by all instances; calling OnPlayerKill during a shake continues from the
	/// current index instead of restarting.
	/// </summary>
	private static int _tweenNumber;

	private void Tween()
	{
		if (_tweenNumber < _animSettings.positionsY.Length)
		{
			iTween.MoveTo(gameObject, iTween.Hash(
				"y", _animSettings.positionsY[_tweenNumber],
				"time", _animSettings.totalTime / _animSettings.positionsY.Length,
				"oncomplete", "Tween",
				"oncompletetarget", gameObject,
				"easetype", _animSettings.easeType));

			_tweenNumber++;
		}
		else
		{
			_tweenNumber = 0;
		}
	}

	[System.Serializable]
	private struct AnimSettings
	{
		public float[] positionsY;
		public float totalTime;
		public iTween.EaseType easeType;
	}
}
