/*
 * Copies Remote Config strings into fields of targetComponent by reflection, once in Awake and
 * again on each ConfigUpdatedEvent.
 */
using System.ComponentModel;
using System.Reflection;
using UnityEngine;
using Component = UnityEngine.Component;

namespace EllaNex.FirebaseSDK
{
	public class RemoteConfigComponent : MonoBehaviour
	{
		public Component targetComponent;
		public RemoteVar[] remoteVars;

		void Awake () 
		{
			SetVars();
			FirebaseRemoteConfigManager.ConfigUpdatedEvent += OnConfigUpdate;
		}

		void Start () 
		{
		}
	
		// Update is called once per frame
		void Update () 
		{
			
		}

		void OnDestroy ()
		{
			FirebaseRemoteConfigManager.ConfigUpdatedEvent -= OnConfigUpdate;
		}

		public void OnConfigUpdate()
		{
			SetVars();
		}

		private void SetVars()
		{
			foreach (var k in remoteVars)
			{
			
				if (targetComponent != null)
				{
					var value = FirebaseRemoteConfigManager.GetValue(k.remote_key);
					if (!string.IsNullOrEmpty(value))
					{
						// Finds public or private instance fields by exact name; a missing field
						// or an empty remote value leaves the field as it was.
						var field = targetComponent.GetType().GetField(k.field_name, BindingFlags.Public
						                                                          | BindingFlags.NonPublic
						                                                          | BindingFlags.Instance);
						if (field != null)
						{
							var type = field.FieldType;
							// Converts the string to the field's type with its TypeDescriptor
							// converter, e.g. "2.5" becomes 2.5f for a float field and "true"
							// becomes true for a bool.
							var typeConverter = TypeDescriptor.GetConverter(type);
							if (typeConverter != null)
							{
								var v = typeConverter.ConvertFromString(value);
								field.SetValue(targetComponent, v);
							}
						}
					}
				}
			}
		}

	}
}
