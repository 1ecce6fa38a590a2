using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

using SCore;
using EllaNex;
using EllaNex.Saves;
using CoreGameWords;

/// <summary>
/// Singleton that syncs local prefs with the save server, keeping whichever side has the further
/// unlocked level.
/// </summary>
public class SyncPlayer : MonoBehaviour
{	
	#region INITIALISATION
	public string app_id;
	public string server_key;
	public string auth_key;
	public string server_request_url;

	public UnityEvent OnInitComplete;

	public static SyncPlayer I { get; private set; }

	private static bool isInited = false;								//Было завершенно получение данных с сервера
	private static bool isEnabled = false;//синхронизация включения только в случае если был выполнен запрос на получение данных с сервера, чтобы не затереть данные в случаи ошибки получения

	private static Dictionary<string, object> localState;
	
	void Start () {
		Debug.Log("SyncPlayer: SyncPlayer.Start()");
		if (I == null) {
			I = this;
			
			if (SocialManager.GetUserID () != string.Empty) {								//проверка на логин в фб, чтобы не вызывать entitlement и не делать запросы на сервер
				InitServer();
				GetServerState();
			} else {
				Debug.Log("SyncPlayer: Can't synchronize! FB is not logged in or check your internet connection");
				SocialManager.LoginEvent += OnFBLogined;							// подписка на событие логина
				CompleteInit();														// отправка ивента готовности SyncPlayer
			}
		} else {
			Destroy(gameObject);
		}
	}

	private void InitServer () {
		Debug.Log("SyncPlayer: InitServer");
		// Reads the current access token, so a login must already exist when this runs.
		SaveBackendStorage.Init(app_id, SocialManager.GetUserID(), server_key, Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, server_request_url);
	}

	/// <summary>
	/// Skips InitServer once a load has succeeded (isEnabled), but always requests the server state
	/// again.
	/// </summary>
	public void OnFBLogined () {													// этот метод может быть подписан на событие логина, если ранее не было логина билд поэтому проводит инициализацию и загружает данные с сервера
		if (!isEnabled) {
			InitServer ();			
		}
		GetServerState();
	}

	void CompleteInit () {															// метод усиливает событие завершения инициализации, если еще не было сделано
		if (!isInited) {
			isInited = true;
			OnInitComplete.Invoke ();
		}
	}

	#region SYNCHRONIZE
	public float timeLimitSeconds = 15;												//Задаёт время ожидания AJAX запроса
	public string sceneAfterInGameSync = string.Empty;								//Тут надо прописать название следующей сцены (если синхронизация была запущена из игры) 


	//Словари под названия ключей значений преференсов 
	private Dictionary<string, string> prefIntKeys = new Dictionary<string, string> {
		{"uw", "unlocked_world"},	
		{"usw", "unlocked_sub_world"},	
		{"ul", "unlocked_level"}, 
		{"cw", "current_world"}, 
		{"csw", "current_sub_world"}, 
		{"cl", "current_level"}, 
		{"lsw", "lastSubWorld"},
		{"c", "coins"},
		{"ibf", "invited_bonus_friends"},
		{"pay", "isPayer"}
	};
	
	/// <summary>
	/// These pref keys are built from the DialogType.StarterPack name, so renaming that enum member
	/// changes the stored keys.
	/// </summary>
	private Dictionary<string, string> prefBoolKeys = new Dictionary<string, string> {
		{ "spb", DialogType.StarterPack.ToString() + "_bought" },
		{ "sph", DialogType.StarterPack.ToString() + "_hide" },
		{ "fbr", "FBreward" }
	};
	
	private Dictionary<string, string> prefStringKeys = new Dictionary<string, string> {
		{ "sprd", "starterPackRemainingDate"},
	};

	public static void SynchronizeToServer () {										//Метод для активации тригера сохранения локального состояния на сервер
		if (isEnabled) {
			SaveBackendStorage.Save(GetLocalState(), null, OnGameSavedSuccess, null, I.timeLimitSeconds);
			Debug.Log("SyncPlayer: Send local state to server");
		} else {
			Debug.Log("SyncPlayer: can't sync becouse not enabled");
		}
	}
	
	
	private static void OnGameSavedSuccess () {
		Debug.Log("SyncPlayer: Game successfully saved!");
	}
	
	private static void OnGameSavedFail (object msg) {
		Debug.Log("SyncPlayer: Game save failed: " + msg);
	}



	private void GetServerState () {												// метод запроса состояния игрока с сервера
		Debug.Log("SyncPlayer: GetServerState ");
		SaveBackendStorage.Load (OnGetServerState, OnGetServerStateFail, I.timeLimitSeconds);	
	}
	
	private void OnGetServerState (object saveData) {								// метод обработки состояния игрока, полученное с сервера
		Debug.Log("SyncPlayer: OnGetAnswerFromServer");
		// Enabled before the data is checked, so an empty or unreadable save still lets local
		// state be pushed.
		isEnabled = true;

		if (saveData != null) {
			// Local state is captured before anything is written, so the comparison uses pre-sync
			// values.
			localState = GetLocalState();
			Dictionary<string, object> state = saveData as Dictionary<string, object>;
			if (state != null) {
				
				//проверка соответсвия данных полученных с сервера текущим моделям мира
				state["usw"] = Mathf.Clamp(Convert.ToInt32(state["usw"]), 0, LevelManager.GetNumSubWorldsInWorld(Convert.ToInt32(state["uw"])) - 1);
				// Each clamp uses the value clamped before it, so order matters. In a world with 3
				// subworlds, a server usw of 5 becomes 2, then ul is clamped to that subworld's
				// level count.
				state["ul"] = Mathf.Clamp(Convert.ToInt32(state["ul"]), 0, LevelManager.GetNumLevelsInSubworld(Convert.ToInt32(state["uw"]), Convert.ToInt32(state["usw"])) - 1);
				state["csw"] = Mathf.Clamp(Convert.ToInt32(state["csw"]), 0, LevelManager.GetNumSubWorldsInWorld(Convert.ToInt32(state["cw"])) - 1);
				state["cl"] = Mathf.Clamp(Convert.ToInt32(state["cl"]), 0, LevelManager.GetNumLevelsInSubworld(Convert.ToInt32(state["cw"]), Convert.ToInt32(state["csw"])) - 1);
				
				// Both positions become one level index. Equal indices mean neither side is
				// written.
				int localTargetLevel = LevelManager.GetNumCurrenLevel(Convert.ToInt32(localState["uw"]), Convert.ToInt32(localState["usw"]), Convert.ToInt32(localState["ul"]));
				int serverTargetLevel = LevelManager.GetNumCurrenLevel(Convert.ToInt32(state["uw"]), Convert.ToInt32(state["usw"]), Convert.ToInt32(state["ul"]));

				//Серверное состояние приоритетней только в том случае если текущий уровень с сервера выше локального уровня
				//Если уровни одинаковы, то синхронизация не выполняется
				if (localTargetLevel < serverTargetLevel) {
					Debug.Log ("SyncPlayer: Server Save PRIORITY");
					// The server wins only when strictly ahead, and then coins, bonuses and flags
					// are overwritten too, even if local coins were higher.
					SetupGameState (state);
				} else if (localTargetLevel > serverTargetLevel) {
					// Local is ahead, so it replaces the server save.
					SynchronizeToServer();
				}
				
			} else {
				// A save that is not a dictionary is treated like no save, and local state is
				// uploaded.
				SynchronizeToServer();
			}
		} else {
			SynchronizeToServer();
		}
		
		CompleteInit ();															// тут как всегда вызывается отправка ивента о завершении синхронизации
	}
	
	private void OnGetServerStateFail(object msg) {									// метод оработки ошибки получения состояния игрока с сервера
		Debug.Log ("SyncPlayer OnGetServerStateFail: " + msg);
		// isEnabled stays false, so later SynchronizeToServer calls do nothing and cannot
		// overwrite the server save.
		CompleteInit ();
	}

	private static Dictionary<string, object> GetLocalState () {					//помошник для создания локального состояния записи в виде словарятки
		Dictionary<string, object> localState = new Dictionary<string, object>();
		
		foreach (KeyValuePair<string, string> pair in I.prefIntKeys) {				//сбор данных из int сохранений 
			localState.Add(pair.Key, CPlayerPrefs.GetInt(pair.Value));
		}
		
		foreach (KeyValuePair<string, string> pair in I.prefBoolKeys) {				//сбор bool сохранений
			localState.Add(pair.Key, CPlayerPrefs.GetBool(pair.Value));
		}
		
		foreach (KeyValuePair<string, string> pair in I.prefStringKeys) {			//сбор string сохранений
			localState.Add(pair.Key, CPlayerPrefs.GetString(pair.Value));
		}


		// These keys live in SaveStorageManager, not CPlayerPrefs, so they are read outside the
		// key dictionaries.
		localState.Add("b", SaveStorageManager.GetInt ("briliance_level"));
		localState.Add("social_reward_friends_count", SaveStorageManager.GetInt("social_reward_friends_count"));
		localState.Add("social_reward_login", SaveStorageManager.GetInt("social_reward_login"));

		// Daily settings are sent only as a full set of three. SetupGameState applies them the
		// same way, so a save without them keeps the local values.
		if (SaveStorageManager.HasKey ("Daily_initial") && SaveStorageManager.HasKey ("Daily_increment") && SaveStorageManager.HasKey ("Daily_multiplier")) {
			localState.Add ("dini", SaveStorageManager.GetInt ("Daily_initial"));
			localState.Add ("dinc", SaveStorageManager.GetInt ("Daily_increment"));
			localState.Add ("dmul", SaveStorageManager.GetInt ("Daily_multiplier"));
		}
		
		return localState;
	}
	
	/// <summary>
	/// Only keys present in the state are written. Absent keys keep their local values.
	/// </summary>
	private void SetupGameState (Dictionary<string, object> state) {
		Debug.Log ("SyncPlayer: SetupGameState()");
		
		foreach (KeyValuePair<string, string> pair in prefIntKeys) {
			if (state.ContainsKey(pair.Key)) {
				CPlayerPrefs.SetInt(pair.Value, Convert.ToInt32(state[pair.Key]));
			}
		}
		
		foreach (KeyValuePair<string, string> pair in prefBoolKeys) {
			if (state.ContainsKey(pair.Key)) {
				CPlayerPrefs.SetBool(pair.Value, Convert.ToBoolean(state[pair.Key]));
			}
		}
		
		foreach (KeyValuePair<string, string> pair in prefStringKeys) {
			if (state.ContainsKey(pair.Key)) {
				CPlayerPrefs.SetString(pair.Value, Convert.ToString(state[pair.Key]));
			}	
		}


		if (state.ContainsKey ("b")) {
			SaveStorageManager.SetInt ("briliance_level", Convert.ToInt32 (state ["b"]));
			// The balance changed outside BrilianceController, so listeners are told directly.
			if (BrilianceController.onBalanceChanged != null)
				BrilianceController.onBalanceChanged ();
		}

		if (state.ContainsKey ("social_reward_friends_count")) {
			SaveStorageManager.SetInt ("social_reward_friends_count", Convert.ToInt32 (state ["social_reward_friends_count"]));
		}
		if (state.ContainsKey ("social_reward_login")) {
			SaveStorageManager.SetInt ("social_reward_login", Convert.ToInt32 (state ["social_reward_login"]));
		}



		if (state.ContainsKey ("dini") && state.ContainsKey ("dinc") && state.ContainsKey ("dmul")) {

			SaveStorageManager.SetInt ("Daily_initial", Convert.ToInt32 (state ["dini"]));
			SaveStorageManager.SetInt ("Daily_increment", Convert.ToInt32 (state ["dinc"]));
			SaveStorageManager.SetInt ("Daily_multiplier", Convert.ToInt32 (state ["dmul"]));

		}
		Debug.Log ("SyncPlayer: Game state was setuped");
		
		
		// A scene loads only after GameLoader has finished and a scene name is set.
		if (GameLoader.initCompleted && sceneAfterInGameSync != string.Empty) {
			CUtils.LoadScene (sceneAfterInGameSync, true);
		} 

		// Runs whether or not a scene was loaded.
		DialogController.instance.CloseAllDialogs ();
	}	
	#endregion
	#endregion
}
