/*
 * On start, writes the current level pack into the attached Text; does nothing when the object has
 * no Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords
{
    public class CurrentPackLabel : MonoBehaviour
    {
        void Start()
        {
            var label = this.GetComponent<Text>();
            if (label != null)
            {
                label.text = "current: " + LevelManager.I.level_pack;
            }
        }
    }
}
