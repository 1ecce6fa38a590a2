/*
 * GetItemByID searches the items array on the singleton Instance, so that instance must exist
 * first.
 */
using System;
using EllaNex.Social.Share.Model;
using SCore;

namespace EllaNex.Social.Share.Controller
{
    /// <summary>
    /// The share items the scene sets.
    /// </summary>
    public class SocialShareManager : MonoBehaviourSingleton<SocialShareManager>
    {
        public SocialShareItem[] items;

        public static SocialShareItem GetItemByID(string id)
        {
            // Array.Find returns the first match, so a duplicate id hides later entries, and an
            // unknown id gives null.
            return Array.Find(Instance.items, item => item.id == id);
        }
    }
}
