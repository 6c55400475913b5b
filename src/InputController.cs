/*
 * Routes pointer and keyboard input to the UI. Outside the players screen, a left-button press
 * sends OnDown to the UI-layer collider under the pointer. On the players screen with more than
 * one page, keys A and S and horizontal touch swipes flip pages of the players menu. A left-button
 * release there sends OnUp unless the pages are still moving. Swipe state is kept across frames in
 * startPos, direction and directionChosen.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    [SerializeField] PlayersMenu pm;

    private const int LEFT_MOUSE_BUTTON = 0;
    /// <summary>
    /// Bit mask for physics layer 5; OverlapPoint only reports colliders on that layer.
    /// </summary>
    private const int UI_LAYER_MASK = 1 << 5;
    private Vector2 startPos;
    private Vector2 direction;

    private bool directionChosen;
    private void Update()
    {
        if (GUIController.State != GUIController.EState.Players)
        {
            if (Input.GetMouseButtonDown (LEFT_MOUSE_BUTTON))
                SendToOverlapped (ETrigger.Down);
        }
        else
        {
            if (pm.PageCount > 1)
            {

                if (Input.GetKeyDown(KeyCode.A))
                {
                    pm.SwitchPage(-1);
                }
                else if (Input.GetKeyDown(KeyCode.S))
                {
                    pm.SwitchPage(1);
                }

                // Only the first touch is tracked. Began records the start, Moved keeps the offset
                // from it, and Ended marks the swipe as finished; stationary frames change
                // nothing.
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            startPos = touch.position;
                            directionChosen = false;
                            break;
                        case TouchPhase.Moved:
                            direction = touch.position - startPos;
                            break;
                        case TouchPhase.Ended:
                            directionChosen = true;
                            break;
                    }
                }
                // A swipe counts only past 100 pixels horizontally: start x 500 and end x 350 give
                // direction.x -150 and the next page. Both fields are reset so one swipe switches
                // once, and a tap with no Moved phase leaves direction at zero.
                if (directionChosen)
                {

                    if (direction.x < -100)
                    {
                        // Swipe right
                        pm.SwitchPage(1);
                    }
                    else if (direction.x > 100)
                    {
                        // Swipe left
                        pm.SwitchPage(-1);
                    }

                    direction = Vector2.zero;
                    directionChosen = false;
                }
            }

            // Runs even with a single page; while the menu pages are animating, the release is not
            // forwarded.
            if (Input.GetMouseButtonUp(LEFT_MOUSE_BUTTON) && !pm.pagesInMove)
                SendToOverlapped (ETrigger.Up);
        }
    }

    private void SendToOverlapped (ETrigger type)
    {
        // Converts the mouse position to world space and takes one collider on the UI layer at
        // that point; with none, nothing is sent.
        Collider2D overlapCollider = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition), UI_LAYER_MASK);
        if (overlapCollider != null) {
            string functionName = null;

            switch (type) {
                case ETrigger.Up:
                    functionName = "OnUp";
                    break;

                case ETrigger.Down:
                    functionName = "OnDown";
                    break;
            }

            // Calls OnUp or OnDown on every script of the hit object; DontRequireReceiver avoids
            // an error when none defines it.
            overlapCollider.SendMessage (functionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    private enum ETrigger
    {
        Up,
        Down,
        Press
    }
}
