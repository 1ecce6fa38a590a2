using System;
using UnityEngine;

/// <summary>
/// The backdrop behind a dialog. Its Button calls OnOverlayClick, and the open dialog that listens
/// to OnClick reacts to the tap.
/// </summary>
public class DialogOverlay : MonoBehaviour
{
    public static event Action OnClick;

    public void OnOverlayClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
