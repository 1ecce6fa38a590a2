/*
 * Resizes the word area once at start from config flags and turns horizontal drags on it into
 * stage scrolling. Start changes the rect only when the progress bar or stage levels are turned
 * off. OnDrag runs for each drag event. It scrolls only when that event's horizontal movement
 * reaches minDragDistance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WordRegionContainer : MonoBehaviour, IDragHandler
{
	public float minDragDistance;
	RectTransform rt;
	public float rectBottomWithoutControlBar = 575.0f;
	public float rectTopWithoutProgressBar = 88.0f;
	void Start ()
	{
		rt = GetComponent<RectTransform> ();

		Debug.Log ("rectTopWithoutProgressBar " + rectTopWithoutProgressBar);

		if (!ConfigController.Instance.ui_progress_bar_level)
		{
			// offsetMax.y is the inset from the top edge, so negating the value moves the top edge
			// down by 88 units by default.
			rt.offsetMax = new Vector2 (rt.offsetMax.x, -rectTopWithoutProgressBar);
		}

		if (!ConfigController.Instance.StageLevelsEnabled())
		{
			// offsetMin.y is the inset from the bottom edge, so the bottom edge moves up by 575
			// units by default.
			rt.offsetMin = new Vector2 (rt.offsetMin.x, rectBottomWithoutControlBar);
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void OnDrag (PointerEventData eventData)
	{
		// The delta covers just this event, not the whole gesture, so one long drag can scroll
		// more than once. A rightward drag, with positive x, scrolls left.
		if (Mathf.Abs (eventData.delta.x) >= minDragDistance)
		{
			if (eventData.delta.x > 0.0f)
				WordRegion.instance.TryScrollStageLeft ();
			else
				WordRegion.instance.TryScrollStageRight ();
		}
		
	}
}
