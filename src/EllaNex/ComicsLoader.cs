/*
 * Builds the chapter list from the JSON array in ComicsConfig at Start, then hands one ImagePack
 * per chapter to ImagePackLoader, so the packs exist before any GetComics call. GetComics returns
 * a chapter's page data at once and asks ImagePackLoader for its textures, which arrive later
 * through the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using SCore;
using UnityEngine;

namespace EllaNex
{
	public class ComicsLoader : MonoBehaviourSingleton<ComicsLoader>
	{

		public TextAsset ComicsConfig;
		
		private List<Comics> _comics;
		
		
		// Use this for initialization
		private void Start () 
		{
			LoadConfig();
			
			ImagePackLoader.Instance.SetPacks(GetImagePacks());
		}

		/// <summary>
		/// Returns null without calling either callback when no chapter matches.
		/// </summary>
		public Comics GetComics(int chapter, Action<Texture2D[]> OnComicsImagesLoaded, Action<string> OnGetImagesFailed)
		{
			foreach (var e in _comics)
			{
				if (e.chapter == chapter)
				{
					ImagePackLoader.Instance.GetPack(chapter, OnComicsImagesLoaded, OnGetImagesFailed);
					return e;
				}
			}
			return null;
		}

		/// <summary>
		/// Rows are grouped by runs of consecutive equal "chapter" values, and the first row of a
		/// run supplies embeded. Example: rows with chapters 1,1,2,1 give three entries: chapter 1
		/// with two pages, chapter 2, then chapter 1 again with one page, which GetComics never
		/// reaches.
		/// </summary>
		private void LoadConfig()
		{
			var arr = Json.Deserialize(ComicsConfig.text) as List<object>;
			_comics = new List<Comics>();

			var currentChapter = -1;

			Comics tmpCmx = null;
			foreach (var item in arr)
			{
				var o = (item as Dictionary<string, object>);

				if (Convert.ToInt32(o["chapter"]) != currentChapter) // new chapter found
				{
					if (tmpCmx != null)
					{
						_comics.Add(tmpCmx);
					}

					currentChapter = Convert.ToInt32(o["chapter"]);

					tmpCmx = new Comics
					{
						embeded = Convert.ToBoolean(o["embeded"]),
						chapter = Convert.ToInt32(o["chapter"]),
						pages = new List<ComicsPage>()
					};

					tmpCmx.pages.Add(new ComicsPage
					{
						imagePath = Convert.ToString(o["image"]),
						authorTag = Convert.ToString(o["authortag"]),
						quoteTag =  Convert.ToString(o["quotetag"])
					});

				}

				else // add to current chapter
				{
					tmpCmx.pages.Add(new ComicsPage
					{
						imagePath = Convert.ToString(o["image"]),
						authorTag = Convert.ToString(o["authortag"]),
						quoteTag =  Convert.ToString(o["quotetag"])
					});
				}
			}

			// Adds the final run, since no later chapter change is left to add it.
			if (tmpCmx != null)
			{
				_comics.Add(tmpCmx);
			}
			
		}


		/// <summary>
		/// Pack order follows _comics, and ImagePackLoader uses that order to choose the next pack
		/// to prefetch.
		/// </summary>
		private ImagePack[] GetImagePacks()
		{
			var packs = new ImagePack[_comics.Count];

			for (int i = 0; i < _comics.Count; i++)
			{
				var imgs = new List<string>();
				foreach (var e in _comics[i].pages) imgs.Add(e.imagePath);
				var pack = new ImagePack
				{
					id = _comics[i].chapter,
					isLocal = _comics[i].embeded,
					images = imgs.ToArray()
				};

				packs[i] = pack;
			}

			return packs;
		}

		public bool ContainsChapter(int chapter)
		{
			foreach (var e in _comics) if (e.chapter == chapter) return true;
			return false;
		}
		
		
	}
}
