/*
 * Base for pop-up windows whose visibility is tied to the close button; subclasses override
 * SetVisible to show more content. Close hides the window and returns to the main menu through
 * GUIController.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
    [SerializeField] private Transform _closeButton;

    protected virtual void Start ()
    {
        // Places the close button at the point given by HalfWorldSize.
        _closeButton.position = MainCamera.Instance.HalfWorldSize;
    }

    public void Open ()
    {
        SetVisible (true);
    }

    public void Close ()
    {
        SetVisible (false);
        GUIController.Instance.OpenMain ();
    }

    private void OnCloseUp ()
    {
        Close ();
    }

    protected virtual void SetVisible (bool state)
    {
        _closeButton.gameObject.SetActive (state);
    }

    protected virtual void CloseWindow ()
    {
        // Overriding
    }
}
