/*
 * Spawns the prefab registered under Id as a child of Parent and keeps the spawned object in
 * Object, replacing it whenever the Id is applied again.
 */
using System;
using SCore;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EllaNex.Skins
{
    public class SkinGameObjectComponent : SkinComponent
    {
        [SerializeField] private Transform Parent;
        [SerializeField] private bool HideOnAwake;
        public GameObject Object { get; private set; }

        private void Awake()
        {
            if (!string.IsNullOrEmpty(Id))
                SetGameObject(Id);
            if (HideOnAwake && Object != null)
                Object.SetActive(false);
        }

        public string GetId()
        {
            return Id;
        }

        public override void ApplyIdChange()
        {
            SetGameObject(Id);
        }

        private void SetGameObject(string id)
        {
            // Without a SkinManager instance the spawn is retried from its Initialized event.
            if(SkinManager.Instance==null)
            {
                SkinManager.Initialized += () => SetGameObject(id);
                return;
            }
            var obj = SkinManager.Instance.GetGameObject(id);
            if (obj != null)
            {
                // The previous instance is destroyed first, so only one spawned object is kept; an
                // unknown id keeps the old one and logs a warning.
                if (Object != null)
                    Destroy(Object);
                Object = Instantiate(obj, Parent);
            }
            else
            {
                Debug.LogWarning("Could not find GameObject by id " + id);
            }
        }
    }
}
