/*
 * Sends word-game events to Firebase Analytics. LevelStartEvent stores the level in a static
 * field, and the hint, word-try and shuffle events report that stored level, which stays 0 until
 * the first LevelStartEvent.
 */
using UnityEngine;
using Firebase.Analytics;
using SCore;

public class WordsAnalyticsForML : MonoBehaviour {
	
	private static int targetLevel;
	
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public static void LevelStartEvent(int _level, int _chapter, int _mode, string _chars){
		targetLevel = _level;
		// Numbers are passed as long, the integer type that Firebase Parameter accepts.
		FirebaseAnalytics.LogEvent(
			"GameLevelStart",
			new Parameter("chapter", (long)_chapter),	
			new Parameter("mode", (long)_mode),	
			new Parameter(FirebaseAnalytics.ParameterLevel, (long)targetLevel),	
			new Parameter("language", LanguageManager.language),	
			new Parameter("chars", _chars)	
			);
	}
	
	public static void GameHintEvent(int _word_id, int _char_pos){
		FirebaseAnalytics.LogEvent(
			"GameHint",
			new Parameter(FirebaseAnalytics.ParameterLevel, (long)targetLevel),	
			new Parameter("word_id", (long)_word_id),	
			new Parameter("char_pos", (long)_char_pos)	
			);
	}
	
	public static void GameTryWordEvent (string _chars, bool _success, int _word_id){
		// The success flag is sent as the text True or False.
		FirebaseAnalytics.LogEvent(
			"GameTryWord",
			new Parameter(FirebaseAnalytics.ParameterLevel, (long)targetLevel),	
			new Parameter("chars", _chars),	
			new Parameter("success", _success.ToString()),	
			new Parameter("word_id", (long)_word_id)	
			);
	}
	
	public static void GameShuffleEvent (string _chars){	
		FirebaseAnalytics.LogEvent(
			"GameShuffle",
			new Parameter(FirebaseAnalytics.ParameterLevel, (long)targetLevel),	
			new Parameter("chars", _chars)	
			);
	}
	
}
