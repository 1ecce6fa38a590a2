/*
 * Skin entry pairing an Id with the prefab SkinGameObjectComponent spawns for it.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace EllaNex.Skins
{
    [Serializable]
    public class SkinGameObject
    {
        public string Id;
        [SerializeField] private string description;
        public GameObject Prefab;
    }
}
