/*
 * Base skin entry: an Id for lookup plus an inspector-only description.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace EllaNex.Skins
{
    public class Skin
    {
        public string Id;

        [SerializeField] private string description;
    }
}
