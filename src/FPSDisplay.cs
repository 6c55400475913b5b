/*
 * Draws a smoothed frame time and FPS label in the top-left corner on every GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	private float deltaTime;

	void Update()
	{
		// Keeps an exponential moving average with weight 0.1. For example, an average of 16 ms
		// and a 20 ms frame gives 16.4 ms.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(0, 0, 0.5f, 1);
		float msec = deltaTime * 1000;
		float fps = 1 / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
