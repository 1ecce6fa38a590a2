/*
 * Chooses a skin Id from IdsList by an integer read from Firebase Remote Config and pushes it into
 * targetComponent. The string is converted to the type of the target's field named "Id" and
 * written by reflection, then the target's ApplyIdChange is scheduled by name. This runs in Awake
 * and again on every config update until OnDestroy unsubscribes.
 */
using System;
using System.Collections.Generic;
using EllaNex.FirebaseSDK;
using UnityEngine;
using UnityEngine.Serialization;

namespace EllaNex.Skins
{
    public class RemoteSkinSwitcher : MonoBehaviour
    {
        public Component targetComponent;
        [SerializeField] private string RemoteConfigVarName;
        private const string IdFieldName = "Id";
        private const string ApplyIdChangeMethodName = "ApplyIdChange";
        [SerializeField]
        private List<string> IdsList;
        [SerializeField] private int RemoteOffset;

        private void Awake()
        {
            SetId();
            FirebaseRemoteConfigManager.ConfigUpdatedEvent += OnConfigUpdate;
        }

        private void OnDestroy()
        {
            FirebaseRemoteConfigManager.ConfigUpdatedEvent -= OnConfigUpdate;
        }

        public void OnConfigUpdate()
        {
            SetId();
        }

        private void SetId()
        {
            // Nothing changes without a target, a non-empty IdsList and a non-empty remote value.
            if (targetComponent != null && IdsList != null && IdsList.Count > 0)
            {
                var remoteValueStr = FirebaseRemoteConfigManager.GetValue(RemoteConfigVarName);
                if (!String.IsNullOrEmpty(remoteValueStr))
                {
                    // int.Parse throws on text that is not an integer.
                    RemoteOffset = int.Parse(remoteValueStr);

                    // Only values of Count - 1 or more are wrapped: with four ids, 5 becomes 1 and
                    // 3 stays 3.
                    if (RemoteOffset >= IdsList.Count - 1)
                        RemoteOffset %= IdsList.Count;

                    var id = IdsList[RemoteOffset];

                    var field = targetComponent.GetType().GetField(IdFieldName,
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.NonPublic);

                    if (field != null)
                    {
                        var neededType = field.FieldType;
                        var typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(neededType);
                        if (typeConverter != null)
                        {
                            var convertedId = typeConverter.ConvertFromString(id);
                            field.SetValue(targetComponent, convertedId);
                        }

                    }

                    // ApplyIdChange is invoked even when no Id field was found; calling it by name
                    // needs the target to be a MonoBehaviour.
                    if (targetComponent is MonoBehaviour)
                    {
                        (targetComponent as MonoBehaviour).Invoke(ApplyIdChangeMethodName, 0);
                    }
                }
            }
        }
    }
}
