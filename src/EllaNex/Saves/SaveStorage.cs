/*
 * Keeps game saves in several backends at once and routes all reads and writes to one of them.
 * SaveStorageManager starts each storage that is not yet initialized in Start and counts the
 * success and error replies. The successfully initialized storage with the lowest array index
 * becomes the priority storage that the static Get and Set methods forward to. When the last reply
 * arrives and any storage has succeeded, AllStoragesSync copies the listed keys from the storage
 * with the largest syncKey value into initialized storages that hold less, then OnInitActions
 * fires. A storage that completes later triggers another priority check and sync.
 */
using System.Collections;
using System.Collections.Generic;
using SCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
//KEY:  ns+level_number


namespace EllaNex.Saves{


//////////*******  Storage Manager  *******************/////////


///////  Base Storage ///////////
[System.Serializable]
public abstract class ISaveStorage :MonoBehaviour {
		/// <summary>
		/// Set by the manager when a storage reports success; the sync writes only into storages
		/// with this flag set.
		/// </summary>
		[HideInInspector]
	    public bool isInited;

    //INIT STEP EVENTS
		public abstract event System.Action<ISaveStorage> InitCompletedEvent;
		public abstract event System.Action<ISaveStorage,string> InitErrorEvent;
		/// <summary>
		/// Implementations must answer by raising one of the two events above, because the manager
		/// counts these replies, and a storage that never answers keeps startup from finishing.
		/// </summary>
		public abstract void Init();
		
    ////STORAGE METHODS

    public abstract void SetInt (string key,int value);
	public abstract void SetFloat (string key,float value);
	public abstract void SetString (string key,string value);

	public abstract int GetInt (string key);
	public abstract float GetFloat (string key);
	public abstract string GetString (string key);

	public abstract bool HasKey(string key);
    public abstract void DeleteKey (string key);

    public abstract void StorageDelete ();
    public abstract void StorageSave ();
}


/// <summary>
/// Selects which typed getter and setter the sync uses to copy a key.
/// </summary>
public enum KeyType{Int,Float,String};
[System.Serializable]
public class SaveKey{
	public string key;
	public KeyType keyType;
}
///////Storage Manager ///////////
[RequireComponent(typeof(IServiceLoadingStep))]
public class SaveStorageManager : MonoBehaviourSingleton<SaveStorageManager>{
	
   
	/// <summary>
	/// Int key whose value ranks the storages: the one holding the largest value is copied into the
	/// others.
	/// </summary>
	public string syncKey; 

	/// <summary>
	/// Array order is the priority, so index 0 wins whenever it has initialized.
	/// </summary>
	[Header("0 - higher priority")]
	public ISaveStorage[] saveStorages;
	/// <summary>
	/// Objects without an ISaveKeys component are skipped during the sync.
	/// </summary>
	[Header("Save keys:")]
	public GameObject[] keyContainers;
	public SaveKey[] keys;//for current storage!
	public UnityEngine.Events.UnityEvent OnInitActions;

    /// <summary>
    /// Target of every static Get and Set call; it is null until some storage reports success, so
    /// those calls need a successful init first.
    /// </summary>
    private static ISaveStorage priorityStorage;

    /// <summary>
    /// Replies still expected in the current startup round; success and error replies both
    /// decrement it.
    /// </summary>
    private static int queueStoragesCount;
	private static bool queueStoragesRunned;


    public static event System.Action OnPriorityStorageChanged;

    void Start(){

		Debug.Log ("SaveStorageManager: Start");
        RunStoragesQueue();
    }

    void Update(){
    }

	private void RunStoragesQueue(){
        
		Debug.Log ("SaveStorageManager.RunStoragesQueue");
		// Static flags block a second run while a round is active or after init has finished.
		if (!initCompleted && !queueStoragesRunned) {
			queueStoragesRunned = true;
			// With an empty array or a null first entry nothing starts, and this path never
			// reaches OnInitActions.
			if (saveStorages.Length > 0 && saveStorages[0] != null) {
				queueStoragesCount = saveStorages.Length;
				foreach (ISaveStorage storage in saveStorages) {
					if (!storage.isInited) {
						// Handlers are attached before Init because a storage may raise its event
						// synchronously inside Init, as the PlayerPrefs storage does.
						storage.InitCompletedEvent += OnStorageInitComleted;
						storage.InitErrorEvent += OnStorageInitErrorEvent;
						storage.Init ();
					}
				}
			} else {
				Debug.LogError ("SaveStorageManager: no saveStorages!");
			}
		}else{
			Debug.LogWarning ("SaveStorageManager: Queue already runned or complited!");
		}


    }

	private void OnStorageQueueStep(ISaveStorage storage){
        
		Debug.Log("SaveStorageManager.OnStorageInitAnswer");
        // For example, with two storages, one success and one error take the count from 2 to 1 to
        // 0, which closes the round.
        queueStoragesCount--;
		if (queueStoragesCount <= 0) {
			queueStoragesRunned = false;
			// With every storage failed there is no priority storage to sync from.
			if (priorityStorage != null) {
				AllStoragesSync ();
			}
			if (!initCompleted) {
				OnInitComleted ();
			}
		}

        
    }


    /// <summary>
    /// The initCompleted guard makes OnInitActions run only once, even if this public method is
    /// called again.
    /// </summary>
    public void OnInitComleted(){
		if (!initCompleted) {
			Debug.Log ("SaveStorageManager.OnInitComleted");
			initCompleted = true;
			if (SaveStorageManager.Instance.OnInitActions != null) {
				SaveStorageManager.Instance.OnInitActions.Invoke ();
			}

		}
    }


	public void OnStorageInitComleted(ISaveStorage storage){
		Debug.Log("SaveStorageManager.OnStorageInitComleted");

        // The flag is set before the priority check and the sync, so the copy step treats this
        // storage as initialized.
        storage.isInited = true;
		CheckPriorityStorage (storage);
		// During the startup round the sync waits for the last reply; a storage that completes
		// after the round, such as the social backend after a later login, syncs right away.
		if (queueStoragesRunned) {
			OnStorageQueueStep (storage);
		} else {
			AllStoragesSync ();
		}

    }
	public void OnStorageInitErrorEvent(ISaveStorage storage, string message){
		Debug.Log("SaveStorageManager.OnStorageInitErrorEvent: "+message);

		// Outside a round an error is only logged, and the storage stays uninitialized and cannot
		// become the priority storage.
		if (queueStoragesRunned) {
			OnStorageQueueStep (storage);
		}


    }

	private void CheckPriorityStorage(ISaveStorage storage){
		Debug.Log ("SaveStorageManager.CheckPriorityStorage");
		// Compares array positions, and a lower index replaces the current priority. For example,
		// with the priority at index 1, a late success from index 0 takes over and one from index
		// 2 does not.
		if (priorityStorage == null 
		    || System.Array.IndexOf (saveStorages, storage) < System.Array.IndexOf (saveStorages, priorityStorage)) {
			Debug.Log ("SaveStorageManager.ChangePriorityStorage");

			priorityStorage = storage;
		}
	}

    public static void SetInt (string key,int value){
        priorityStorage.SetInt (key,value);
    }
    public static void SetFloat (string key,float value){
		priorityStorage.SetFloat (key,value);

    }
    public static void SetString (string key,string value){
		priorityStorage.SetString (key,value);

    }
	/// <summary>
	/// Bools are stored as 1 or 0, and GetBool treats only exactly 1 as true, so a missing key read
	/// as 0 gives false.
	/// </summary>
	public static void SetBool (string key,bool value){
		priorityStorage.SetInt (key,value?1:0);
	}
    public static int GetInt (string key){
		return priorityStorage.GetInt (key);
    }
    public static float GetFloat (string key){
		return priorityStorage.GetFloat (key);

    }
    public static string GetString (string key){
		return priorityStorage.GetString (key);


    }
	public static bool GetBool (string key){
		bool val = false;
		if (priorityStorage.GetInt (key) == 1) {
			val = true;
		}


		return val;
	}

   public static bool HasKey (string key){
        return priorityStorage.HasKey(key);
    }
    public static void DeleteKey (string key){
        priorityStorage.DeleteKey(key);
    }
    public static void StorageSave (){
        priorityStorage.StorageSave();
		

    }
	private static bool initCompleted=false;
		
    public static void AllStoragesSync (){
		Debug.Log ("SaveStorageManager(): Sync started!");
		//GetMostRich
		ISaveStorage mostRichStorage=SaveStorageManager.Instance.saveStorages [0];
		foreach (ISaveStorage storage in SaveStorageManager.Instance.saveStorages) {
			if (storage.GetInt (SaveStorageManager.Instance.syncKey) > mostRichStorage.GetInt (SaveStorageManager.Instance.syncKey)) {
				mostRichStorage = storage;
			}
		}




		//PriorityCahnged?
		bool priorityChanged=priorityStorage.GetInt (SaveStorageManager.Instance.syncKey)<mostRichStorage.GetInt (SaveStorageManager.Instance.syncKey);


		//SET KEYS VALUE
		List<SaveKey> allKeys = new List<SaveKey> ();
		// Keys come from each container's ISaveKeys first, then from the keys array; a key listed
		// twice is simply copied twice.
		foreach (GameObject item in SaveStorageManager.Instance.keyContainers) {
			ISaveKeys keys =item.GetComponent<ISaveKeys> ();
			if (keys!=null) {
				allKeys.AddRange (keys.GetKeys ());
			}
		}
		allKeys.AddRange (SaveStorageManager.Instance.keys);


		foreach (ISaveStorage storage in SaveStorageManager.Instance.saveStorages) { 
			// Only initialized storages behind the richest one are overwritten, each saved once
			// after all its keys are copied; keys outside the list keep their values.
			if (storage.isInited && storage.GetInt (SaveStorageManager.Instance.syncKey) < mostRichStorage.GetInt (SaveStorageManager.Instance.syncKey)) {
				foreach (SaveKey saveKey in allKeys) {
					switch (saveKey.keyType) {
					case KeyType.Int:
						storage.SetInt (saveKey.key, mostRichStorage.GetInt (saveKey.key));
						break;
					case KeyType.Float:
						storage.SetFloat (saveKey.key, mostRichStorage.GetFloat (saveKey.key));
						break;
					case KeyType.String:
						storage.SetString (saveKey.key, mostRichStorage.GetString (saveKey.key));
						break;
					}
				}
				storage.StorageSave ();
			}
		}
		//INVOKE PRIORITY CHANGED EVENT
		if (OnPriorityStorageChanged != null && priorityChanged) {
			// Fires only when the priority storage held less than the richest one, meaning its
			// values were just replaced.
			OnPriorityStorageChanged ();
		}

		Debug.Log ("SaveStorageManager(): Sync ended!");
    }

    public static void AllStoragesDelete()
    {
		// Calls StorageDelete on every configured storage; whether data leaves disk or a server
		// depends on each storage.
		foreach (ISaveStorage storage in SaveStorageManager.Instance.saveStorages)
        {
            storage.StorageDelete();
        }
    }

}
	
}
