using SCore;
using EllaNex.Saves;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace CoreGameWords {

	public class World
	{
		public List<SubWorld> subWorlds = new List<SubWorld>();
	}
	public class SubWorld
	{
		public List<GameLevel> levels = new List<GameLevel>();
		
	}

	public class LevelManager : MonoBehaviour {


		/// <summary>
		/// Each run of Init adds one World, so the loaded levels sit under world index 0.
		/// </summary>
		private static List<World> worlds = new List<World>();

		public string level_pack;
		public UnityEvent OnInitCompleted;
		public static string language;

		public static LevelManager I{get; private set;}

		private static SmallXmlParser xmlParser = new SmallXmlParser();
		private static Handler xmlDoc = new Handler();
		private static TextAsset xmlAsset = null;
		private const string DEFAULT_PACK = "standart";
		private static bool loaded = false;

		/// <summary>
		/// Cached total for GetNumAllLevels; zero means not yet counted, so an empty tree is
		/// recounted on every call.
		/// </summary>
		private static int numAllLevelsBaked = 0;

		void Start()
		{
			if(I == null)
			{
				I = this;
				if (!loaded)
					Init ();
			}
			else
				Destroy (gameObject);
		}

		private static void Init()
		{
			// In debug builds, a non-empty saved pack name overrides the inspector value.
			if (Debug.isDebugBuild && SaveStorageManager.HasKey("DebugLevelPack")) 
			{
				
				string test = SaveStorageManager.GetString("DebugLevelPack");
				if (!string.IsNullOrEmpty(test))
					I.level_pack = test;
			}

			bool canload = true;
			int l_counter = 0;
			int w_counter = 0;
			
			while (canload) 
			{
				// SubWorld_0 is used to test whether the pack exists; if it is missing, level_pack
				// switches to the default pack and the loop tries again.
				if (LoadFile ("World_" + I.level_pack + "/SubWorld_" + 0))
				{
					World w = new World ();

					bool SubWorldCanLoad = true;
					int subWorldCount = 0;
					while (SubWorldCanLoad) 
					{
						// Subworld files are read from index 0 upward, and the first missing index
						// ends the world.
						if (LoadFile ("World_" + I.level_pack + "/SubWorld_" + subWorldCount))
						{
							SubWorld s = new SubWorld ();

							bool LevelCanLoad = true;
							int levelCount = 0;
							while (LevelCanLoad) 
							{
								// Levels must be numbered without gaps from 0; the first missing
								// "level_N_words" key ends the subworld.
								if (xmlDoc.ContainsKey ("level_" + levelCount + "_words"))
								{
									GameLevel gl = new GameLevel ();
									gl.world = w_counter;
									gl.subWorld = subWorldCount;
									gl.level = levelCount;
									// The id is 1-based and keeps counting across subworlds, so if
									// subworld 0 has 5 levels, the first level of subworld 1 gets
									// id 6.
									gl.id = l_counter + 1;
									gl.words = xmlDoc.SelectKey ("level_" + levelCount + "_words");
									if (xmlDoc.ContainsKey ("level_" + levelCount + "_bonus"))
										gl.bonusWords = xmlDoc.SelectKey ("level_" + levelCount + "_bonus");
									else
										gl.bonusWords = string.Empty;
									s.levels.Add (gl);

									levelCount ++;
									l_counter ++;
								}
								else
									LevelCanLoad = false;
							}
							w.subWorlds.Add (s);
							subWorldCount ++;
						}
						else
							SubWorldCanLoad = false;
					}

					worlds.Add (w);
					w_counter ++;
					canload = false;

				} 
				else 
				{
					I.level_pack = DEFAULT_PACK;
				}
			}

			// Stores the pack that was actually loaded, which may be the default after a fallback.
			SaveStorageManager.SetString ("current_level_config", I.level_pack);
			#region VALIDATION
			//verify user seved worlds and subWorlds.
			Prefs.currentLevel = Mathf.Clamp (Prefs.currentLevel, 0, GetNumLevelsInSubworld (Prefs.currentWorld, Prefs.currentSubWorld) - 1);
			// GetNumLevelsInSubworld clamps its own indices, so a saved subworld that is out of
			// range still yields a level count.
			Prefs.unlockedLevel = Mathf.Clamp (Prefs.unlockedLevel, 0, GetNumLevelsInSubworld (Prefs.unlockedWorld, Prefs.unlockedSubWorld) - 1);
			Prefs.currentSubWorld = Mathf.Clamp (Prefs.currentSubWorld, 0, GetNumSubWorldsInWorld (Prefs.currentWorld) - 1);
			Prefs.unlockedSubWorld = Mathf.Clamp (Prefs.unlockedSubWorld, 0, GetNumSubWorldsInWorld (Prefs.unlockedWorld) - 1);
			#endregion
			Debug.Log ("LevelManager.LoadingComplited LevelsCount: " + GetNumAllLevels ());
			loaded = true;

			I.OnInitCompleted.Invoke();
		}

		/// <summary>
		/// Returns the 0-based position of a level within its world; with subworlds of 10 and 12
		/// levels, (0, 1, 3) gives 10 + 3 = 13.
		/// </summary>
		public static int GetNumCurrenLevel (int _world, int _subWorld, int _level)
		{
			int numlevel = _level;
			for (int i = 0; i < _subWorld; i++) {
				numlevel += worlds[_world].subWorlds [i].levels.Count;
			}

			return numlevel;
		}

		public static int GetNumAllLevels ()
		{
			int numlevels = 0;
			if (numAllLevelsBaked == 0) {
				for (int i = 0; i < worlds.Count; i++) {
					for (int v = 0; v < worlds [i].subWorlds.Count; v++) {
						numlevels += worlds [i].subWorlds [v].levels.Count;
					}
				}
				numAllLevelsBaked = numlevels;
			}
			else {
				numlevels = numAllLevelsBaked;
			}
			return numlevels;
		}

		public static int GetNumSubWorldsInWorld(int _world)
		{
			return worlds [_world].subWorlds.Count;
		}

		public static int GetNumLevelsInSubworld(int _world, int _subWorld)
		{
			// The world index is always forced to 0.
			_world = Mathf.Clamp (_world, 0, 0);
			_subWorld = Mathf.Clamp (_subWorld, 0, GetNumSubWorldsInWorld(_world) - 1);
			return worlds [_world].subWorlds [_subWorld].levels.Count;
		}

		public static GameLevel GetGameLevel (int _world, int _subWorld, int _level)
		{
			if (!loaded)
				Init ();
			// Each index is clamped in turn, so an out-of-range request returns the nearest
			// existing level.
			_world = Mathf.Clamp (_world, 0, worlds.Count - 1);
			_subWorld = Mathf.Clamp (_subWorld, 0, worlds [_world].subWorlds.Count - 1);
			_level = Mathf.Clamp (_level, 0, worlds [_world].subWorlds [_subWorld].levels.Count - 1);
			return worlds[_world].subWorlds[_subWorld].levels[_level];
		}

		private static bool LoadFile(string _name)
		{
			xmlAsset = null;
			// A new parser and handler are created for each file so that keys from the previous
			// file are not kept.
			xmlParser = new SmallXmlParser ();
			xmlDoc = new Handler ();
			xmlAsset = Resources.Load(_name) as TextAsset;
			if (xmlAsset)
			{
				TextReader tr = new StreamReader( GenerateStreamFromString(xmlAsset.text));
				xmlParser.Parse(tr, xmlDoc);
				return true;
			}
			return false;
		}

		private static Stream GenerateStreamFromString(string s)
		{
			var stream = new MemoryStream();
			var writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			// The stream is rewound so the reader starts at the first character, and the writer is
			// not disposed because doing so would close the stream.
			stream.Position = 0;
			return stream;
		}
	}

}
