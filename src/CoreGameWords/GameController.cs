/*
 * Runs a word level from start to finish in one of two modes held in a static field. Classic play
 * follows the player's saved world, subworld and level, while the daily challenge picks a level
 * from the day of the year and today's challenge step. StartGame loads the level into WordRegion
 * and subscribes OnGameComplete to its completion event. OnGameComplete then advances the saved
 * position or challenge progress and, after a one-second delay, shows the win dialog or returns to
 * the challenge menu. Partial progress is kept under a separate key per mode and cleared on
 * completion.
 */
using System;
using System.Collections.Generic;
using CoreGameWords;
using EllaNex.Saves;
using SCore;
using UnityEngine;
using CoreGameWords.DailyChallenge;
namespace CoreGameWords
{
    public class GameController : MonoBehaviourSingleton<GameController>
    {
        public enum GAME_MODE
        {
            CLASSIC,
            CHALLENGE,
        }

        /// <summary>
        /// Static, so the mode outlives this instance and scene loads; ChangeGameMode must set it
        /// before StartGame, and it starts as CLASSIC, the zero value.
        /// </summary>
        static GAME_MODE game_mode;
        public string sceneChallengeMenuName = "DailyChallenge";

        const string KEY_CLASSIC_PROGRESS = "level_progress";
        const string KEY_CHALLENGE_PROGRESS = "ch_level_progress";
        const string KEY_CHALLENGE_PLAY_DATE = "DCHALLENGE_LAST_PLAY_DATE";

        int world, subWorld, level;
        void Start()
        {
            
        }

        void Update()
        {

        }

        bool isGameComplete;

        public void StartGame()
        {
            GameLevel gameLevel = null;
            switch (game_mode)
            {
                case GAME_MODE.CLASSIC:
                {
                    Debug.Log ("GameController StartGame default:");
                    gameLevel = LevelManager.GetGameLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel);
                    int numLevel = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel);

                    AnalyticsManager.StartLevel(numLevel + 1, "base");
                    if (numLevel == 0)
                    {
                        AnalyticsManager.TutorialStart();
                    }
                }
                break;

                case GAME_MODE.CHALLENGE:
                {
                    Debug.Log ("GameController StartGame CHALLENGE:");
                    int world = 0;
                    int number = DateTime.Now.DayOfYear;
                    // Integer division runs before FloorToInt, and the subworlds form groups of
                    // modSubworld, one group per challenge step; for example 9 subworlds, step 2
                    // and day 100 give 3*2 + 100%3 = subworld 7.
                    int modSubworld = Mathf.FloorToInt(LevelManager.GetNumSubWorldsInWorld(world) / 3);
                    int subWorldIndex = modSubworld * DailyChallengeManager.GetTodayLevel() + number % modSubworld;

                    // Subtracting one keeps the subworld's last level out of the cycle; with 5
                    // levels, day 100 gives 100 % 4 = level 0.
                    int levelIndex = number % (LevelManager.GetNumLevelsInSubworld(world, subWorldIndex) - 1);

                    Debug.Log("GameController challenge " + DailyChallengeManager.GetTodayLevel()+" level "+world+" "+subWorldIndex+" "+levelIndex);
                    gameLevel = LevelManager.GetGameLevel(world, subWorldIndex, levelIndex);
                
                    // Progress saved on an earlier day belongs to a different level, so it is
                    // dropped before today's date is stored.
                    if(SaveStorageManager.HasKey(KEY_CHALLENGE_PLAY_DATE) && DateTime.Parse(SaveStorageManager.GetString(KEY_CHALLENGE_PLAY_DATE)) != DateTime.Today)
                    {
                        ClearLevelProgress();
                    }
                    SaveStorageManager.SetString(KEY_CHALLENGE_PLAY_DATE, DateTime.Today+"");

                    AnalyticsManager.DesignEvent("challenge_lv_start", DailyChallengeManager.GetTodayLevel());
                }
                break;
            }
            
            WordRegion.instance.Load(gameLevel, true);
            // Each call adds another subscription; OnDestroy removes one.
            WordRegion.instance.OnCompletedEvent += OnGameComplete;

            WordsAnalyticsForML.LevelStartEvent(gameLevel.id, gameLevel.subWorld, (int)game_mode, Pan.instance.GetLettersQueue());
        }

        public static void ChangeGameMode(GAME_MODE mode)
        {
            game_mode = mode;
        }

        public static GAME_MODE GetGameMode()
        {
            return game_mode;
        }

        public void OnGameComplete()
        {
            // The flag is private and this class never clears it, so each controller instance
            // handles only the first completion.
            if (isGameComplete)
            {
                return;
            }

            isGameComplete = true;
            // The mode is read when the delayed callback runs, not when the level finished.
            Timer.Schedule(this, 1f, ()=>
            {
                switch (game_mode)
                {
                    case GAME_MODE.CLASSIC:
                        {
                            Debug.Log ("GameController OnGameComplete default:");
                            bool isunlocked = CheckClassicLevelUnlock();
                            DialogController.instance.ShowDialog(DialogType.Win, DialogShow.STACK);

                            if (isunlocked)
                            {
                                BrilianceController.AddBrilliance(WordRegion.instance.GetDifficulty());
                                SyncPlayer.SynchronizeToServer();
                            }
                        }
                        break;

                    case GAME_MODE.CHALLENGE:
                        {
                            Debug.Log ("GameController OnGameComplete CHALLENGE:");
                            CheckChallengeLevelUnlock();
                            BrilianceController.AddBrilliance(WordRegion.instance.GetDifficulty());
                            // Reaching MAX_DAY_LEVEL ends today's challenge, so the menu scene
                            // loads instead of the win dialog.
                            if (DailyChallengeManager.GetTodayLevel() >= DailyChallengeManager.MAX_DAY_LEVEL)
                            {
                                AnalyticsManager.AchievenemntUnlocked("DailyChallenge");
                                CUtils.LoadScene(sceneChallengeMenuName, true);
                            }
                            else
                            {
                                DialogController.instance.ShowDialog(DialogType.Win, DialogShow.STACK);
                            }
                        }
                        break;
                }
            
                Sound.instance.Play(Sound.Others.Win, 1f);
            });

            // Runs at once, before the delayed callback, so saved partial progress is gone before
            // the win dialog appears.
            ClearLevelProgress();
        }

        /// <summary>
        /// Advances the current position in Prefs, sends completion analytics with the one-based
        /// global level number, and returns the IsLastLevel value read before advancing.
        /// </summary>
        bool CheckClassicLevelUnlock()
        {
            bool value = false;

            int numLevelsInSubworld = LevelManager.GetNumLevelsInSubworld(Prefs.currentWorld, Prefs.currentSubWorld);
            int world = Prefs.currentWorld; 
            int subWorld = Prefs.currentSubWorld;
            int level = Prefs.currentLevel;
            int numGlobalLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;

            AnalyticsManager.CompleteLevel(numGlobalLvl, "base", WordRegion.instance.GetDifficulty());
            AnalyticsManager.NewScore(numGlobalLvl, WordRegion.instance.GetDifficulty());

            // Read before the position changes, since the assignments below move
            // Prefs.currentLevel.
            bool lastLevelInWorld = Prefs.IsLastLevel();
            // Wraps within the subworld: with 5 levels, finishing level 4 sets level 0 and the
            // branch below moves to the next subworld, itself wrapping to 0 after the last; the
            // world is never changed here.
            Prefs.currentLevel = (level + 1) % numLevelsInSubworld;


            if (level == numLevelsInSubworld - 1)
            {
                Prefs.currentSubWorld = (subWorld + 1) % LevelManager.GetNumSubWorldsInWorld(Prefs.currentWorld);

                // Entering subworld 1 means the first subworld was just finished, which is
                // reported as tutorial completion.
                if (Prefs.currentSubWorld == 1)
                {
                    AnalyticsManager.TutorialCompleted();
                }
            }

            // Only the furthest unlocked level moves the unlock forward. Replays return false, so
            // they add no brilliance and do not sync. After the world's last level play wraps to
            // its start, and the unlock stays at that last level.
            if (lastLevelInWorld)
            {
                if (Prefs.currentSubWorld != 0 || Prefs.currentLevel != 0)
                {
                    Prefs.unlockedWorld = Prefs.currentWorld;
                    Prefs.unlockedSubWorld = Prefs.currentSubWorld;
                    Prefs.unlockedLevel = Prefs.currentLevel;

                    int numFullLvl = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;
                    SaveStorageManager.SetInt("current_total_level", numFullLvl);


                    AnalyticsManager.OpenLevel(numFullLvl, "base");
                }
                value = true;
            }

            return value;
        }

        void CheckChallengeLevelUnlock()
        {
            // Stores the next challenge step; GetTodayLevel is read again after the update for the
            // analytics event.
            DailyChallengeManager.UpdateChallengeProgress(DailyChallengeManager.GetTodayLevel() + 1);
            AnalyticsManager.DesignEvent("challenge_lv_up", DailyChallengeManager.GetTodayLevel());
        }
        
        /// <summary>
        /// Classic and challenge progress use separate keys, so one mode's partial words never load
        /// into the other.
        /// </summary>
        string GetProgressKey()
        {
            string key = KEY_CLASSIC_PROGRESS;
            switch(game_mode)
            {
                case GAME_MODE.CHALLENGE:
                key = KEY_CHALLENGE_PROGRESS;
                break;
            }

            return key;
        }

        public void SaveLevelProgress(List<string> results)
        {
            // In classic mode, levels for which IsLastLevel is false keep no partial progress:
            // saving and clearing do nothing and loading returns an empty array.
            if(game_mode == GAME_MODE.CLASSIC && !Prefs.IsLastLevel())
            {
                return;
            }
            CryptoPlayerPrefsX.SetStringArray(GetProgressKey(), results.ToArray());
        }

        public string[] GetLevelProgress()
        {
            if(game_mode == GAME_MODE.CLASSIC && !Prefs.IsLastLevel())
            {
                return new string[0];
            }
            return CryptoPlayerPrefsX.GetStringArray(GetProgressKey());
        }

        public void ClearLevelProgress()
        {
            if(game_mode == GAME_MODE.CLASSIC && !Prefs.IsLastLevel())
            {
                return;
            }
            CPlayerPrefs.DeleteKey(GetProgressKey());
        }

        /// <summary>
        /// Challenge levels always show coins; classic levels do only when unsolved and at a
        /// zero-based global index of at least minLevelForReward - 1, so a value of 10 starts at
        /// index 9, the tenth level.
        /// </summary>
        public bool IsCoinsOnField()
        {
            bool value = false;
            switch(GetGameMode())
            {
                case GAME_MODE.CHALLENGE:
                    value = true;
                    break;

                default:
                    if (!Prefs.IsSolvedLevel() && LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) >= ConfigController.Instance.minLevelForReward - 1)
                    {
                        value = true;
                    }
                    break;
            }
            return value;
        }

        void OnDestroy()
        {
            // Removes one handler added by StartGame so the WordRegion instance does not call into
            // a destroyed controller.
            WordRegion.instance.OnCompletedEvent -= OnGameComplete;
        }
    }

}
