/*
 * Anchors this RectTransform to the device's safe area. The area is applied once in Awake, and
 * Update does nothing.
 */
using UnityEngine;

public class ScreenSafeAreaContainer : MonoBehaviour
{
    RectTransform panelComponent;    


    private Rect _lastSafeArea;

    void Awake()
    {
        panelComponent = GetComponent<RectTransform>();

        var area = Screen.safeArea;
        if (area != _lastSafeArea)
        {
            ApplySafeArea(area);
        }        
    }

    void Start()
    {
        
    }


    void Update()
    {
        
    }

    /// <summary>
    /// Converts the pixel rect into normalised anchors. For example, on a 1080x2400 screen with
    /// position (0,100) and size (1080,2100), anchorMin is (0, 0.0417) and anchorMax is (1,
    /// 0.9167).
    /// </summary>
    void ApplySafeArea(Rect area)
    {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;

        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panelComponent.anchorMin = anchorMin;
        panelComponent.anchorMax = anchorMax;

        _lastSafeArea = area;
    }

}
