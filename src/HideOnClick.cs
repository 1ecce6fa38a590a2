/*
 * Hides this object's Image while the primary mouse button is held anywhere on screen, and shows
 * it again on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideOnClick : MonoBehaviour
{
    public Image img;

    void Awake()
    {
        img = GetComponent<Image>();
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            img.enabled = false;
        }

        // Checked after the press, so a press and release in the same frame leaves the image
        // shown.
        if (Input.GetMouseButtonUp(0))
        {
            img.enabled = true;
        }
    }
}
