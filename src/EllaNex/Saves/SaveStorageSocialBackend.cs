/*
 * Keeps save data in an in-memory dictionary that is loaded from and written to a game server
 * through SaveBackendStorage. If a user ID already exists, Init configures the backend with it and
 * the Facebook access token, then requests the saved state; without one it reports an init error.
 * A later login repeats the load. The reply replaces the dictionary and reports completion to the
 * manager. Get and Set touch only the dictionary, and nothing reaches the server until
 * StorageSave.
 */
using System.Collections.Generic;
using SCore;
using UnityEngine;



namespace EllaNex.Saves{
public class SaveStorageSocialBackend : ISaveStorage{

	public string app_id;
	public string server_key;
	public string auth_key;
	public string server_request_url;
	public float timeLimitSeconds = 15;

	Dictionary<string,object> keyValues= new Dictionary<string, object> ();

	public  override event System.Action<ISaveStorage> InitCompletedEvent;
	public  override event System.Action<ISaveStorage,string> InitErrorEvent;

	public override void Init(){
		Debug.Log ("SaveStorageSocialBackend: INIT()");

		// Subscribed before the ID check, so a login after a failed init can still load the data;
		// each Init call adds another subscription.
		SocialManager.LoginEvent += OnLogined;

		// Any exception while reading the token or starting the load is reported through the init
		// error event.
		try {
			if (string.IsNullOrEmpty (SocialManager.GetUserID())) {
				if(InitErrorEvent!=null){InitErrorEvent (this,"Couldn't get user ID");}
				return;
			}
				
			Debug.Log ("--------------INIT_ID="+ SocialManager.GetUserID() + "------------------");

			SaveBackendStorage.Init (app_id,SocialManager.GetUserID(),server_key,Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,server_request_url); //init server
			//LOAD(GET)
			SaveBackendStorage.Load (new Callback.EventHandlerObject(OnGetServerState),new Callback.EventHandlerObject(OnGetServerStateFail),timeLimitSeconds);
		
		} catch (System.Exception error) {
			OnGetServerStateFail (error.Message);
		}
	}

	void OnLogined(){
		if (string.IsNullOrEmpty (SocialManager.GetUserID())) {
			if(InitErrorEvent!=null){InitErrorEvent (this,"Couldn't get user ID");}
		}  else{
			Debug.Log ("--------------INIT_ID="+ SocialManager.GetUserID() + "------------------");
			SaveBackendStorage.Init (app_id,SocialManager.GetUserID(),server_key,Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,server_request_url); //init server
			//LOAD(GET)
			SaveBackendStorage.Load (new Callback.EventHandlerObject(OnGetServerState),new Callback.EventHandlerObject(OnGetServerStateFail),timeLimitSeconds);

		}
	}

	void OnGetServerState(object saveData){
		// The reply must already be a Dictionary<string,object>; on success it replaces all local
		// values, and only the first five entries are logged.
		Dictionary<string,object> data=saveData as Dictionary<string,object>;
		if (data != null) {
			keyValues = data;
			Debug.Log ("SaveStorageSocialBackend(): Successfully got data from server:");
			int count=0;
			foreach (KeyValuePair<string,object> item in keyValues) {
				if (count < 5) {
					Debug.Log ("[" + item.Key + "] - [" + item.Value.ToString () + "]");
					count++;
				} else {
					break;
				}
			}

			if(InitCompletedEvent!=null){InitCompletedEvent (this);}
		}else{
			// A reply of the wrong type reports completion while keeping the old dictionary, and
			// only then raises the error event.
			if(InitCompletedEvent!=null){InitCompletedEvent (this);}

			OnGetServerStateFail ("Server state is null or not Dictionary<string,object>");
		}
	}
	void OnGetServerStateFail(object msg){
		if(InitErrorEvent!=null){InitErrorEvent (this,"Couldn't get server state. Msg: "+msg);}
	}

	public override void DeleteKey (string key){
		if (keyValues.ContainsKey (key)) {
			keyValues.Remove (key);
		}
	}
		
	/// <summary>
	/// Float and string reads cast the stored object directly, so the value must have exactly that
	/// type, or the cast throws.
	/// </summary>
	public override float GetFloat (string key){
		if (keyValues.ContainsKey (key)) {
			return (float)keyValues [key];
		} else {
			return 0;
		}
	}
	public override int GetInt (string key){
		// GetInt goes through Convert, so any convertible number such as a long or a double is
		// accepted; missing keys return 0, so an account with no saved syncKey ranks with 0 in the
		// sync.
		if (keyValues.ContainsKey (key)) {
			return System.Convert.ToInt32(keyValues [key]);
		} else {
			return 0;
		}
	}
	public override string GetString (string key){
		if (keyValues.ContainsKey (key)) {
			return (string)keyValues [key];
		} else {
			return string.Empty;
		}
	}

	public override bool HasKey(string key){
		if (keyValues.ContainsKey (key)) {
			return true;
		} else {
			return false;
		}
	}



	/// <summary>
	/// The Set methods add or overwrite the entry in memory only, and nothing is written until
	/// StorageSave.
	/// </summary>
	public override void SetFloat (string key, float value){
		if(keyValues.ContainsKey(key)){
			keyValues [key] = value;
		}else{
			keyValues.Add (key, value);
		}


	}
	public override void SetInt (string key, int value){
		if(keyValues.ContainsKey(key)){
			keyValues [key] = value;
		}else{
			keyValues.Add (key, value);
		}


	}
	public override void SetString (string key, string value){
		if(keyValues.ContainsKey(key)){
			keyValues [key] = value;
		}else{
			keyValues.Add (key, value);
		}


	}

	public override void StorageDelete(){
		keyValues.Clear ();
	}

	/// <summary>
	/// Uploads the whole dictionary every time, not only the changed keys, and the result is only
	/// logged.
	/// </summary>
	public override void StorageSave(){
		Debug.Log ("--------------SAVE-------------");

		SaveBackendStorage.Save (keyValues,null,new Callback.EventHandler(OnGameSavedSuccess),new Callback.EventHandlerObject(OnGameSavedFail),timeLimitSeconds);
	
	}

	void OnGameSavedFail(object msg){
		Debug.Log ("SaveStorageSocialBackend: Game save failed! Message: "+msg);
	}
	void OnGameSavedSuccess(){
		Debug.Log ("SaveStorageSocialBackend: Game successfully saved!");
	}

}
}
