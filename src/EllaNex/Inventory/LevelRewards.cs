/*
 * Loads per-level star rewards from a JSON text asset and grants them when a level is finished
 * with more stars than before. SetupLevelRewards runs once per session through Init and fills the
 * static levelRewards list. GetLevelRewardConfig and LevelReward both read that list, so they
 * depend on setup having run. LevelReward keeps the best star count per level in save storage and
 * adds items through InventoryManager only for newly earned stars.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using EllaNex.Saves;
using SCore;
using SCore.Service;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using EllaNex.Inventory;

namespace EllaNex.Inventory
{
    [Serializable]
    public class Recipe {
        public string[] i;
        public int[] a;
    }

    [Serializable]
    public class LevelRewardConfig
    {
        public int l;
        public StarRewardConfig[] r;
    }
    [Serializable]
    public class StarRewardConfig
    {
        public string i;
        public int a;
    }

    public class LevelRewardsController : MonoBehaviourSingleton<LevelRewardsController>
    {
        private static List<LevelRewardConfig> levelRewards = null;
        public TextAsset levelRewardsConfig;
        public UnityEvent OnInitActions;
        private static bool isInited = false;
        void Start()
        {
            Init();
        }

        void Init()
        {
            if (!isInited)
            {
                SetupLevelRewards();
                isInited = true;
                Debug.Log("LevelRewardsController: Successfully inited!");
                OnInitActions.Invoke();
            }
        }

        private void SetupLevelRewards()
        {
            levelRewards = new List<LevelRewardConfig>();
            List<object> rewardsJson = (Json.Deserialize(levelRewardsConfig.text) as List<object>);

            for (int i = 0; i < rewardsJson.Count; i++)
            {
                var lvlJson = (rewardsJson[i] as Dictionary<string, object>);
                // Entries without a non-null l field are skipped entirely.
                if (!lvlJson.ContainsKey("l") || lvlJson["l"] == null) continue;

                LevelRewardConfig lvl = new LevelRewardConfig();
                // The JSON level number is made zero-based, e.g. an l of 3 is stored as 2.
                lvl.l =Convert.ToInt32(lvlJson["l"])-1;

                var starsRewards = new List<StarRewardConfig>();
                // Reads numbered pairs i1/n1, i2/n2 and so on until the next i key is missing;
                // reward index 0 belongs to the first star.
                for (int j = 1; lvlJson.ContainsKey("i" + j); j++)
                {
                    var star = new StarRewardConfig();
                    star.i = lvlJson["i" + j].ToString();
                    star.a = Convert.ToInt32(lvlJson["n" + j]);
                    starsRewards.Add(star);
                }

                lvl.r = starsRewards.ToArray();


                levelRewards.Add(lvl);
            }
        }

        public static LevelRewardConfig GetLevelRewardConfig(int lvlID)
        {
            // Returns null when no loaded entry has this zero-based level id.
            return levelRewards.Find(x => x.l == lvlID);
        }


        public static void LevelReward(int lvlID, int stars)
        {
            // The save key uses the one-based level number, so lvlID 2 reads ns3.
            var savedStars = SaveStorageManager.GetInt("ns"+(lvlID+1));
            
            if (savedStars < stars)
            {
                var rewards = GetLevelRewardConfig(lvlID);

                if (rewards != null)
                {
                    // Only stars above the saved best pay out: saved 1 and new 3 grants r[1] and
                    // r[2]; stars beyond the configured rewards grant nothing.
                    for (int i = savedStars; i < stars && i < rewards.r.Length;  i++)
                    {
                        InventoryManager.AddItem(rewards.r[i].i,rewards.r[i].a);
                    }
                }
                // The new best is saved even when the level has no reward config.
                SaveStorageManager.SetInt("ns"+(lvlID+1), stars);
            }
        }
    }
}
