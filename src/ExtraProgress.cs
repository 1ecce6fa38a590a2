/*
 * Scales a RectTransform's width to show current as a fraction of target, redrawing whenever
 * current is set.
 */
using UnityEngine;

public class ExtraProgress : MonoBehaviour
{
    public float target;
    public float _current;
	public float current 
	{
		get{return _current;}
		set
        {
            _current = value;
            UpdateUI();
        }
	}

    RectTransform rt;
    public float maxWidth;
    void Awake()
    {
        rt = GetComponent<RectTransform>();
        maxWidth = rt.rect.width;
    }

    void UpdateUI()
    {
        // A zero target skips the update; current 3 with target 4 gives 75% of maxWidth.
        if(target == 0) return;
        float percent = Mathf.Clamp(current/target, 0, 1);
        rt.sizeDelta = new Vector2(maxWidth * percent, rt.rect.height);
    }
}
