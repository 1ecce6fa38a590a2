/*
 * Supplies the textures of an image pack, looked up by id in the array given to SetPacks. GetPack
 * first tries a cache under persistentDataPath, otherwise loads from Resources for local packs or
 * downloads each image. After a success it loads the following pack in the array and writes it to
 * the cache. isLoading marks a requested load in progress and is cleared when LoadImages finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SCore;
using UnityEngine;
using UnityEngine.Serialization;

namespace EllaNex
{
	public class ImagePackLoader : MonoBehaviourSingleton<ImagePackLoader>
	{
		
		public string ImageCacheFolder;
		public string ImageLocalStorage;
		public string ImageRemoteStorage;
		
		private ImagePack[] _packs;
		private bool isLoading;

		
		public void SetPacks(ImagePack[] packs)
		{
			_packs = packs;
		}
		
		
		/// <summary>
		/// Calls during a requested load are dropped without invoking either callback, as are calls
		/// before SetPacks; the background prefetch of the next pack does not block them.
		/// </summary>
		public void GetPack(int id,  Action<Texture2D[]> successCallback, Action<string> failCallback)
		{
			if (_packs == null) return;

			if (isLoading)
			{
				Debug.Log("ImagePackLoader: Already loading!");
				return;
			}

			for (int i = 0; i < _packs.Length; i++)
			{
				if (id == _packs[i].id)
				{
					 if (GetFromCache(_packs[i], (textures) =>
					 {
						 // i is not changed after the return or break, so both lambdas still see
						 // the requested pack's index; the last pack has no successor to prefetch.
						 if (i < _packs.Length - 1)
						 {
							 LoadAndSave(_packs[i + 1]);
						 }
						 successCallback(textures);
					 }))
					{
						return;
					}

					 isLoading = true;
					 StartCoroutine(LoadImages(_packs[i], (textures) =>
					 {
						 if (i < _packs.Length - 1)
						 {
							 LoadAndSave(_packs[i + 1]);
						 }
						 successCallback(textures);
					 }, failCallback));
					
					break;
				}
			}
			
		}

		private void LoadAndSave(ImagePack pack)
		{
			StartCoroutine(LoadImages(pack, (textures) =>
			{
				// Before writing, every pack folder under the cache folder is deleted, so the
				// cache holds at most one pack, the one most recently prefetched.
				string folderPath = Application.persistentDataPath + Path.DirectorySeparatorChar + ImageCacheFolder;
				string packFolderPath = folderPath + Path.DirectorySeparatorChar + pack.id;

				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}

				DirectoryInfo di = new DirectoryInfo(folderPath);
				foreach (DirectoryInfo dir in di.GetDirectories())
				{
					dir.Delete(true);
				}
				
				if (!Directory.Exists(packFolderPath))
				{
					Directory.CreateDirectory(packFolderPath);
					for (int i = 0; i < textures.Length; i++)
					{
						// Pages are saved as 0.png, 1.png and so on in pack order, the names
						// GetFromCache reads back.
						File.WriteAllBytes(packFolderPath + Path.DirectorySeparatorChar + i + ".png", textures[i].EncodeToPNG());
					}
				}
			}, (msg) =>
			{
				Debug.Log("ImagePackLoader: LoadAndSave(). Unable to load images: " + msg);
			}));
		}

		private bool GetFromCache(ImagePack pack, Action<Texture2D[]> successCallback)
		{
			string packCachePath = Application.persistentDataPath + Path.DirectorySeparatorChar
					       + ImageCacheFolder + Path.DirectorySeparatorChar + pack.id;

			if (Directory.Exists(packCachePath))
			{
				var textures = new List<Texture2D>();
				// Reads pages by index and stops at the first missing file, returning the pages
				// found up to there; it returns false, so GetPack loads normally, only when the
				// folder is missing or has no 0.png.
				for (int i = 0; i < pack.images.Length; i++)
                {
	                var imagePath = packCachePath + Path.DirectorySeparatorChar + i + ".png";
	                if (File.Exists(imagePath))
	                {
		                var imageBytes = File.ReadAllBytes(imagePath);
		                // The 1x1 size is only a start; LoadImage resizes the texture to the
		                // decoded image.
		                var texture2D = new Texture2D(1, 1);
		                texture2D.LoadImage(imageBytes);
		                textures.Add(texture2D);
	                }
	                else
	                {
		                break;
	                }
                }

				if (textures.Count <= 0)
				{
					return false;
				}
				successCallback(textures.ToArray());
				return true;
			}
			return false;
		}

		
		private IEnumerator LoadImages(ImagePack pack, Action<Texture2D[]> successCallback, Action<string> failedCallback)
		{
			var textures = new List<Texture2D>();

			if (pack.isLocal)
			{
				for (int i = 0; i < pack.images.Length; i++)
				{
					// Resources paths drop the extension: ImageLocalStorage "Comics", id 3 and
					// image "p1.png" give Comics, 3 and p1 joined by the platform separator.
					var tx =  Resources.Load(ImageLocalStorage + Path.DirectorySeparatorChar + pack.id
					                         + Path.DirectorySeparatorChar + pack.images[i].Replace(".png", string.Empty), typeof(Texture2D)) as Texture2D;
					
					textures.Add(tx);
				}

				isLoading = false;
				successCallback(textures.ToArray());
				
				yield break;
			}
			
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("Unable to download images: check internet connection!");
				isLoading = false;
				failedCallback("Check internet connection");
				yield break;
			}

			foreach (var image in pack.images)
			{
				// The URL is ImageRemoteStorage and the image name joined directly, with no
				// separator added.
				var url = ImageRemoteStorage + image;

				using (WWW www = new WWW(url))
				{
					yield return www;
					// An empty response text counts as failure; the first failed image ends the
					// whole pack and calls failedCallback once.
					if (string.IsNullOrEmpty(www.text))
					{
						Debug.Log("Image download failed");
						isLoading = false;
						failedCallback("Image download failed!");
						yield break;
					}
					
					var tx = new Texture2D(1, 1);
					www.LoadImageIntoTexture(tx);
					textures.Add(tx);
					
				}
			}
			
			isLoading = false;
			successCallback(textures.ToArray());
		}

		public bool ContainsID(int id)
		{
			foreach (var p in _packs)
			{
				if (p.id == id)
				{
					return true;
				}
			}
			return false;
		}
		
		
	}
}
