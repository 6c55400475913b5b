/*
 * Sizes the main orthographic camera in Init, choosing a formula by screen aspect, and then sets
 * WorldSize to a fixed 11.5 by 20.5 units. Other classes read WorldSize for layout and spawning.
 */
using UnityEngine;

public class MainCamera : MonoSingleton<MainCamera>
{
	[SerializeField] private float pixelsToUnit = 100;

	[SerializeField] private ESizeMode _sizeMode;
	[SerializeField] private int anchorHeight;

	public Vector2 WorldSize { get; private set; }
	public Vector2 HalfWorldSize { get { return WorldSize/2; } }

	public override void Init()
	{
		base.Init();

        // Casting to float first avoids integer division. A 768 by 1024 screen gives 0.75 and
        // takes this branch, while a 1920 by 1080 portrait screen gives about 1.78 and takes the
        // other.
        if ((float) Screen.height / Screen.width < 1.4f)
        {
            // Proportional uses anchorHeight; otherwise the real screen height is used.
            Camera.main.orthographicSize = (_sizeMode == ESizeMode.Proportional ? anchorHeight : Screen.height) * 0.5f / pixelsToUnit;
        }
        else
        {
            // The half-height is 11.5 times the aspect, halved, so the visible width is always
            // 11.5 units. For a 1920 by 1080 screen the size is about 10.2.
            Camera.main.orthographicSize = 11.5f * Camera.main.pixelHeight / Camera.main.pixelWidth * 0.5f;
        }

		WorldSize = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane))*2;

        WorldSize = new Vector2(11.5f, 20.5f);
	}


    /// <summary>
    /// Truncates height/width to a percentage to choose a case; 1920 by 1080 gives 177. Every case,
    /// including the default, sets the same orthographic size or field of view, and the viewport is
    /// then reset to full screen.
    /// </summary>
    private void SetFieldOfView()
    {
        float height = Screen.height;
        float width = Screen.width;

        int screen = (int) (height / width * 100);
        
        Camera camera = Camera.main;

        if (camera.orthographic)
        {
            switch (screen)
            {
                case 133:       
                    camera.orthographicSize = 12.18f;
                    break;
                case 150:       
                    camera.orthographicSize = 12.18f;
                    break;
                case 216:       
                    camera.orthographicSize = 12.18f;
                    break;
                default:
                    camera.orthographicSize = 12.18f;
                    break;
            }
        }
        else
        {
            switch (screen)
            {
                case 133:       
                    camera.fieldOfView = 38;
                    break;
                case 150:       
                    camera.fieldOfView = 38;
                    break;
                case 216:       
                    camera.fieldOfView = 38;
                    break;
                default:
                    camera.fieldOfView = 38;
                    break;
            }
        }

        camera.rect = new Rect(0, 0, 1, 1);
    }

	private enum ESizeMode
	{
		Proportional,
		PixelPerfect
	}
}
