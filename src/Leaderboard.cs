/*
 * Shows the global or friends leaderboard as TopPlayer rows under container. A tab reloads from
 * the server only when its list was never loaded or the stored score rose above the score saved at
 * the last reload; otherwise it redraws the cached list. The loaded events redraw whichever tab is
 * current, and a login uploads the score and then reloads both lists.
 */
using System.Collections.Generic;
using EllaNex.Ratings;
using EllaNex.Saves;
using SCore;
using UnityEngine;
using UnityEngine.UI;


public class Leaderboard : MonoBehaviour {

	public Transform container;
	public TopPlayer topPlayerPrefab;
	public TopPlayer topPlayerUserPrefeab;
	public GameObject hintFB;

	/// <summary>
	/// Score seen at the last reload, stored under the score key with the lastG_ prefix; for
	/// example, a key best becomes lastG_best.
	/// </summary>
	public int LastGlobalScore{
		get{return SaveStorageManager.GetInt (lastGlobalScorePrefix+RatingsManager.Instance.globalScoreKey);}
		private set{SaveStorageManager.SetInt (lastGlobalScorePrefix+RatingsManager.Instance.globalScoreKey,value);}
	}
	public int LastFriendsScore{
		get{return SaveStorageManager.GetInt (lastFriendsScorePrefix+RatingsManager.Instance.friendsScoreKey);}
		private set{SaveStorageManager.SetInt (lastFriendsScorePrefix+RatingsManager.Instance.friendsScoreKey,value);}
	}

	public int GlobalScore{get{return SaveStorageManager.GetInt (RatingsManager.Instance.globalScoreKey);}}
	public int FriendsScore{get{return SaveStorageManager.GetInt (RatingsManager.Instance.friendsScoreKey);}}

	const string lastGlobalScorePrefix="lastG_";
	const string lastFriendsScorePrefix="lastF_";

	private LeaderboardTab currentTab;

	void Start () {
		hintFB.SetActive (string.IsNullOrEmpty(SocialManager.GetUserID()));
		// On the first run the last-seen scores are seeded with the current ones, so opening a tab
		// loads only when no list is cached.
		if (!SaveStorageManager.HasKey (lastGlobalScorePrefix + RatingsManager.Instance.globalScoreKey)) {
			LastGlobalScore = GlobalScore;
		}
		if (!SaveStorageManager.HasKey (lastFriendsScorePrefix + RatingsManager.Instance.friendsScoreKey)) {
			LastFriendsScore = FriendsScore;
		}

		// Both events route to UpdateTab, which draws the active tab, so a friends result arriving
		// while Global is shown redraws Global.
		RatingsManager.OnGlobalRatingsLoaded += UpdateTab;
		RatingsManager.OnFriendsRatingsLoaded += UpdateTab;
		SocialManager.LoginEvent += OnLogin;
		ShowGlobalRatings ();

	}

	void OnLogin(){
		hintFB.SetActive (false);
		RatingsManager.Instance.SaveLocalState();
		RatingsManager.Instance.LoadGlobalRatings ();
		RatingsManager.Instance.LoadFriendsRatings();
	}

	public void ShowGlobalRatings(){
		currentTab = LeaderboardTab.Global;
		// For example, with last 100 and current 120 the board clears, a load starts, and last
		// becomes 120 at once, so reopening before a higher score does not request again unless no
		// list is cached.
		if(LastGlobalScore < GlobalScore
			|| RatingsManager.GetGlobalRatings()==null){
			ClearBoard ();
			RatingsManager.Instance.LoadGlobalRatings ();
			LastGlobalScore = GlobalScore;
		}else{
			SetUpBoard (RatingsManager.GetGlobalRatings ());
		}

	}
	public void ShowFriendsRatings(){
		currentTab = LeaderboardTab.Friends;
		if(LastFriendsScore < FriendsScore
			|| RatingsManager.GetFriendsRatings()==null){
			
			ClearBoard ();
			RatingsManager.Instance.LoadFriendsRatings ();
			LastFriendsScore = FriendsScore;
		}else{
			SetUpBoard (RatingsManager.GetFriendsRatings ());
		}

	}

	void UpdateTab(){
		switch (currentTab) {
		case LeaderboardTab.Global:
			SetUpBoard (RatingsManager.GetGlobalRatings ());
			break;
		case LeaderboardTab.Friends:
			SetUpBoard (RatingsManager.GetFriendsRatings ());
			break;
		default:
			break;
		}

	}

	void SetUpBoard(List<PlayerItem> players){
		ClearBoard ();

		if (players != null) {

			foreach (PlayerItem player in players) {
				TopPlayer prefab;
				// The signed-in user's row uses the separate user prefab, matched by comparing the
				// uID with the current user ID.
				if (player.uID == SocialManager.GetUserID()) {
					prefab=Instantiate (topPlayerUserPrefeab, container);
				} else {
					prefab=Instantiate (topPlayerPrefab, container);
				}

				prefab.SetupUI (player.place, player.name, player.score);
			}     
		}
	}

	void ClearBoard(){
		// Children are collected before any is destroyed; Destroy takes effect at frame end, so
		// the old rows remain until then.
		List<GameObject> toDestroy=new List<GameObject> ();
		foreach (Transform child in container) {
			toDestroy.Add (child.gameObject);
		}
		foreach (GameObject obj in toDestroy) {
			Destroy (obj);
		}
	}


	/// <summary>
	/// Unsubscribes from the static events, which would otherwise keep calling into this destroyed
	/// component.
	/// </summary>
	private void OnDestroy() {
		RatingsManager.OnGlobalRatingsLoaded -= UpdateTab;
		RatingsManager.OnFriendsRatingsLoaded -= UpdateTab;
		SocialManager.LoginEvent -= OnLogin;
	}
}
