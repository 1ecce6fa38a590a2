/*
 * Base for components showing a skin by Id; subclasses override ApplyIdChange.
 */
using UnityEngine;

namespace EllaNex.Skins
{
    public class SkinComponent : MonoBehaviour
    {
        public string Id;

        public virtual void ApplyIdChange()
        {
            Debug.LogWarning("This method must be overridden");
        }
    }
}
