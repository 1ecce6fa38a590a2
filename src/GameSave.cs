/*
 * Supplies the sync with 200 integer level keys, ns0 to ns199, followed by the keys set in the
 * Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using EllaNex.Saves;
public class GameSave : MonoBehaviour, ISaveKeys {
   	public SaveKey[] saveKeys;
	
		public SaveKey[] GetKeys() {
			List<SaveKey> keys=new List<SaveKey> ();
			for (int i = 0; i < 200; i++) {
				keys.Add ( new SaveKey(){key="ns"+i,keyType=KeyType.Int});
			}
			keys.AddRange (saveKeys);

			return keys.ToArray ();
		}
	}
