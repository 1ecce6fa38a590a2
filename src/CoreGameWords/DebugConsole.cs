/*
 * Debug panel whose public methods act as button handlers for testing: wiping saves, unlocking
 * levels, jumping to a level, adding coins and testing notifications. Start hides the panel unless
 * CheatsEnabled reports the editor or a debug build.
 */
using EllaNex.Saves;
using UnityEngine;
using UnityEngine.UI;

namespace CoreGameWords
{
    public class DebugConsole : MonoBehaviour
    {

        void Start()
        {
            if (!CheatsEnabled())
            {
                gameObject.SetActive(false);
            }
        }

        void Update()
        {

        }

        public void DeleteSave()
        {
            if (CheatsEnabled())
                CPlayerPrefs.DeleteAll();
        }

        public void OpenAllLevels()
        {
            if (CheatsEnabled())
            {
                // Unlocks the last subworld of the unlocked world and sets the unlocked level to
                // that subworld's level count.
                Prefs.unlockedSubWorld = LevelManager.GetNumSubWorldsInWorld(Prefs.unlockedWorld) - 1;
                Prefs.unlockedLevel = LevelManager.GetNumLevelsInSubworld(Prefs.unlockedWorld, Prefs.unlockedSubWorld);
            }
        }

        public void GoTolvl(InputField field)
        {
            // Non-numeric text makes Convert.ToInt32 throw.
            int lvl = System.Convert.ToInt32(field.text);
            int levelNumber = 0;

            // Counts levels from 1 across the current world's subworlds in order; with 10 levels
            // per subworld, 12 selects subworld 1, level index 1. A number past the last level
            // changes nothing.
            for (int i = 0; i < LevelManager.GetNumSubWorldsInWorld(Prefs.currentWorld); i++)
            {
                for (int j = 0; j < LevelManager.GetNumLevelsInSubworld(Prefs.currentWorld, i); j++)
                {
                    levelNumber++;
                    if (levelNumber == lvl)
                    {
                        Prefs.currentSubWorld = i;
                        Prefs.unlockedSubWorld = i;
                        Prefs.currentLevel = j;
                        Prefs.unlockedLevel = j;
                        return;
                    }
                }
            }
        }

        public void SetLevelPack(InputField field)
        {
            // The value is saved before quitting, so it is in storage at the next launch.
            SaveStorageManager.SetString("DebugLevelPack", field.text);
            Application.Quit();
        }
        public void GetCoins()
        {
            if (CheatsEnabled())
            {
                CurrencyController.CreditBalance(100000, CurrencyController.REASON.unknow, string.Empty);
            }
        }
          
        public void DeleteNotifications()
        {
            LocalNotificationsManager.DeleteAllNotifications();
        }

        public void TestNotification()
        {
            LocalNotificationsManager.TestNotification(2);
        }

        public static bool CheatsEnabled()
        {
            bool enabled = false;
            // True only in the editor and in debug builds.
            if (Application.isEditor || Debug.isDebugBuild)
            {
                enabled = true;
            }
            return enabled;
        }
    }
}
