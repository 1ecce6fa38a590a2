/*
 * Fills the sub-world list for the current world with one level button per sub-world under
 * mainContent, then sizes the scroll content. When this world is the furthest unlocked one, it
 * scrolls toward the unlocked sub-world.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreGameWords;
using SCore;

public class WorldController : BaseController
{
    public RectTransform mainUI;
    public RectTransform scrollContent;
	public RectTransform mainContent;
    public VerticalLayoutGroup contentGroup;
    public ScrollRect scrollRect;

    int numRow = 0;

    protected override void Start()
    {
        base.Start();

        int countSub = LevelManager.GetNumSubWorldsInWorld(Prefs.currentWorld);

        for (int i = 0; i < countSub; i++)
        {
            GameObject objWorld = Instantiate(MonoUtils.instance.levelButton);
			objWorld.transform.SetParent(mainContent);
            objWorld.transform.localScale = Vector3.one;
        }
    
        numRow = countSub;
        
        // Example: 5 sub-worlds with spacing 200 give a height of 4 × 200 + 274 = 1074.
        scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, contentGroup.spacing * (numRow - 1) + 274f);

		if (Prefs.currentWorld == Prefs.unlockedWorld)
        {
            int offsetScroll = Prefs.unlockedSubWorld;
            int offsetRed = -3;
            // Three rows are taken off, so unlockedSubWorld 5 with spacing 200 gives y = (5 − 3) ×
            // 200 = 400.
            float height = (offsetScroll + offsetRed) * contentGroup.spacing;

            scrollContent.anchoredPosition = new Vector2(scrollContent.anchoredPosition.x, height);
        }
    }
}
