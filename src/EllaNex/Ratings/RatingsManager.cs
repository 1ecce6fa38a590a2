/*
 * Fetches global and friends leaderboards from a rating server and uploads the local player's
 * score. Each Load method builds a GET URL from server_request_url and auth_key and hands it to
 * WebRequestManager. Its success callback parses a JSON array into a PlayerItem list, stores it in
 * a static field and then raises the matching loaded event. Readers call GetGlobalRatings or
 * GetFriendsRatings after that event; both return null until a list has loaded. SaveLocalState
 * reads the score through SaveStorageManager, so save storage must have a priority storage before
 * it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using SCore;
using MiniJSON;
using System;
using EllaNex.Saves;

namespace EllaNex.Ratings {
public class RatingsManager : MonoBehaviourSingleton<RatingsManager> {

	public string globalScoreKey;
	public string friendsScoreKey;

	[Header("Server:")]
	public string app_id;
	public string server_key;
	public string auth_key;
	public string server_request_url;

	public float timeLimitSeconds = 15;

	public static event Action OnGlobalRatingsLoaded;
	public static event Action OnFriendsRatingsLoaded;

	static List<PlayerItem> topGlobal;
	static List<PlayerItem> topFriends;

	public void LoadGlobalRatings() {

		string uid = SocialManager.GetUserID();


		string url = server_request_url+"raiting_get_list.php";
		url+="?";

		url += "auth="+auth_key;
		url += "&uid="+uid;
		url += "&list_id="+1; 

		// With a null failure handler, a failed fetch leaves topGlobal as it was and raises no
		// event.
		WebRequestManager.Request(url,new Callback.EventHandlerObject(OnGetGlobalRatingsSuccessful),null,10);



	}
	void OnGetGlobalRatingsSuccessful(object _object){


		List<PlayerItem> topList=new List<PlayerItem> ();

		WWW www = _object as WWW;

		string text = www.text;

		// MiniJSON yields a List<object> for a JSON array; any other result casts to null, and the
		// method returns without touching topGlobal or raising the event.
		List<object> score_list = Json.Deserialize(text) as List<object>;
		if (score_list == null) {
			return;
		}

		// Each element must be a JSON object with uid, result, place and name, because a missing
		// key throws from the dictionary indexer; uid and name arrive URL-escaped and are
		// unescaped here.
		for(int i = 0; i < score_list.Count; i++) {
			Dictionary<string,object> element = score_list[i] as Dictionary<string, object>;
			PlayerItem player = new PlayerItem(){
				uID = WWW.UnEscapeURL(Convert.ToString(element["uid"])),
				score=Convert.ToInt32(element["result"]),
				place=Convert.ToInt32(element["place"]),
				name=WWW.UnEscapeURL(Convert.ToString(element["name"]))
			};
			topList.Add (player);

		}

		// The list is swapped in whole only after parsing ends, so readers see either the old list
		// or the complete new one.
		topGlobal = topList;
		if (OnGlobalRatingsLoaded != null) {
			OnGlobalRatingsLoaded ();
		}
	}




	public void LoadFriendsRatings() {

		string uid = SocialManager.GetUserID();
		List<string> friends = new List<string> ();

		foreach (SocialUser user in SocialManager.GetInAppFriends ()) {
			friends.Add (user.id);
		}


		// Without a user ID or at least one in-app friend no request is sent, so topFriends stays
		// null or keeps its previous list.
		if (string.IsNullOrEmpty (uid) || friends.Count == 0) {
			return;
		}



		string url = server_request_url+"raiting_get_list_friends.php";
		url+="?";

		url += "auth="+auth_key;
		url += "&uid="+uid;
		// Friend IDs go out as a URL-escaped JSON array; for example, ids a and b serialize to
		// ["a","b"] before escaping.
		url += "&friends="+WWW.EscapeURL (MiniJSON.Json.Serialize (friends)); 

		WebRequestManager.Request(url,new Callback.EventHandlerObject(OnGetFriendsRatingsSuccessful),null,10);
	}
	/// <summary>
	/// Parses the reply exactly like the global handler, but stores the result in topFriends and
	/// raises OnFriendsRatingsLoaded.
	/// </summary>
	private void OnGetFriendsRatingsSuccessful(object _object){
		List<PlayerItem> topList=new List<PlayerItem> ();

		WWW www = _object as WWW;

		string text = www.text;

		List<object> score_list = Json.Deserialize(text) as List<object>;
		if (score_list == null) {
			return;
		}

		for(int i = 0; i < score_list.Count; i++) {
			Dictionary<string,object> element = score_list[i] as Dictionary<string, object>;
			PlayerItem player = new PlayerItem(){
				uID = WWW.UnEscapeURL(Convert.ToString(element["uid"])),
				score=Convert.ToInt32(element["result"]),
				place=Convert.ToInt32(element["place"]),
				name=WWW.UnEscapeURL(Convert.ToString(element["name"]))
			};
			topList.Add (player);

		}
		topFriends = topList;
		if (OnFriendsRatingsLoaded != null) {
			OnFriendsRatingsLoaded ();
		}
	}



	public void SaveLocalState(){
		int globalScore = SaveStorageManager.GetInt (globalScoreKey);
		int friendsScore = SaveStorageManager.GetInt (friendsScoreKey);

		string uid = SocialManager.GetUserID();
		string name = SocialManager.GetUserInfo ().name;
		// An empty server URL, user ID or player name stops the upload before any request is
		// built.
		if (string.IsNullOrEmpty (server_request_url) || string.IsNullOrEmpty (uid) || string.IsNullOrEmpty (name)) {
			return;
		}

		string url = server_request_url+"raiting_new_result.php";
		url += "?";

		url += "auth="+auth_key;
		url += "&uid="+uid;
		url += "&global_result="+globalScore; 
		url += "&tournament_result="+0; //dont save tournament
		url += "&tournament_id="+0; //dont save tournament
		url += "&player_name=" + WWW.EscapeURL(name);

		// The hash input is app_id, global score, the tournament value 0, uid and server_key
		// joined as strings; for example, A, 120, U and K give Hash("A1200UK"). The server has to
		// build the same string, so the order matters.
		string protect=HashString.Hash(app_id+globalScore+0+uid+server_key); 

		url += "&protect="+protect;

		WebRequestManager.Request(url,new Callback.EventHandlerObject(OnStateSavedSuccessful),
			new Callback.EventHandlerObject(OnStateSaveFail),10);



	}
	void OnStateSavedSuccessful(object _object){
		Debug.Log ("RatingsManager: Game state successfully saved!");
	}
	void OnStateSaveFail(object _object){
		Debug.Log ("RatingsManager: Game state save failed! Message: "+_object.ToString());
	}

	/// <summary>
	/// Returns the shared list itself rather than a copy; it is null until the first successful
	/// global load.
	/// </summary>
	public static List<PlayerItem> GetGlobalRatings(){
		return topGlobal;
	}
	public static List<PlayerItem> GetFriendsRatings(){
		return topFriends;
	}

}

}
