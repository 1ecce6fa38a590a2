/*
 * Implements the save storage contract on top of Unity PlayerPrefs, with each method mapping
 * directly to the matching PlayerPrefs call.
 */
using UnityEngine;
////*********   Storage Manager: PlayerPrefs   ********///


namespace EllaNex.Saves{
public class SaveStoragePlayerPrefs : ISaveStorage {
  

	public override event System.Action<ISaveStorage> InitCompletedEvent;
	public override event System.Action<ISaveStorage,string> InitErrorEvent;

	//INIT STEP EVENTS
	public override void Init(){
		// PlayerPrefs needs no setup, so init succeeds at once and synchronously, and the manager
		// has already subscribed by then.
		if(InitCompletedEvent!=null){InitCompletedEvent (this);}

	}

//STORAGE METHODS

	public override void SetFloat (string key, float value){
		PlayerPrefs.SetFloat (key, value);
	}

	public override void SetInt (string key, int value){
		PlayerPrefs.SetInt (key, value);
	}

	public override void SetString (string key, string value){
		PlayerPrefs.SetString (key, value);
	}



	/// <summary>
	/// Missing keys read as the PlayerPrefs defaults, 0, 0f or an empty string, so a fresh device
	/// ranks with a syncKey of 0.
	/// </summary>
	public override float GetFloat (string key){
		return PlayerPrefs.GetFloat (key);

	}

	public override int GetInt (string key){
		return PlayerPrefs.GetInt (key);
	}

	public override string GetString (string key){
		return PlayerPrefs.GetString (key);
	}



	public override bool HasKey(string key){
		return PlayerPrefs.HasKey (key);
	}


	public override void DeleteKey (string key){
		PlayerPrefs.DeleteKey (key);
	}

	/// <summary>
	/// DeleteAll clears every PlayerPrefs key, not only the save keys.
	/// </summary>
	public override void StorageDelete(){
		PlayerPrefs.DeleteAll ();
	}

	public override void StorageSave(){
		PlayerPrefs.Save ();
	}




}
}
