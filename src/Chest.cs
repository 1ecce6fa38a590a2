/*
 * Puts one texture on each container's renderer material and announces chest openings through a
 * single static event shared by all chests.
 */
using System;
using UnityEngine;

public class Chest : MonoBehaviour
{
    public static event Action OnChestOpened;

    public GameObject[] materialContainers;

    public void SetTexture(Texture texture)
    {
        foreach (var container in materialContainers)
            container.GetComponent<Renderer>().material.mainTexture = texture;
    }

    void OpenChest()
    {
        // Skips raising the event when no handler has subscribed.
        if (OnChestOpened != null)
            OnChestOpened();
    }
}
