/*
 * Shows a paged comic before a level starts, with a quote, an author and a picture on each page,
 * and passes control back through the static OnComicsClosed event. Start decides whether to show
 * it at all: the feature flag must be on, the network must be reachable, and the saved last-shown
 * level must be below the current one. It then asks ComicsLoader for a chapter, handing over
 * callbacks for the images. The text pages show at once, and the sprites are attached when
 * OnGetImageSuccess runs. The Next button or Escape moves forward a page, and moving past the last
 * page calls Close, which also re-enables LineDrawer.
 */
using System;
using CoreGameWords.UI.Scene.PreGame;
using EllaNex;
using EllaNex.Saves;
using SCore.Analytics;
using UnityEngine;
using UnityEngine.UI;


namespace CoreGameWords
{
    public class PrePlayComics : MonoBehaviour
    {
        public GameObject Content;

        public Image Image;

        public Text ChapterText;

        public Text QuoteText;

        public Text AuthorText;

        public Button NextButton;

        public GameObject LoadingIndicator;

        /// <summary>
        /// Raised on every Close, including when Start skips the comic, so listeners can rely on it
        /// to continue.
        /// </summary>
        public static Action OnComicsClosed;

        /// <summary>
        /// Stays null until OnGetImageSuccess runs, so GoToPage shows text without a picture until
        /// then.
        /// </summary>
        private Sprite[] sprites;
        private int currentPage = 0;
        private Comics comics;

        /// <summary>
        /// Holds the highest 1-based level number for which a comic has been shown.
        /// </summary>
        private const string LAST_SHOWN_SAVE_KEY = "Comics_Last";

        private void Start()
        {
            // The level number is 1-based: an index of 4 gives level 5, and once 5 is saved the
            // comic is skipped for level 5 and below.
            var level = LevelManager.GetNumCurrenLevel(Prefs.currentWorld, Prefs.currentSubWorld, Prefs.currentLevel) + 1;
            if (!ConfigController.Instance.ab_comics || Application.internetReachability == NetworkReachability.NotReachable || SaveStorageManager.GetInt(LAST_SHOWN_SAVE_KEY) >= level)
            {
                Close();
                return;
            }

            // The chapter stays 0 except on a sub-world's first level. For example, currentLevel 0
            // in sub-world 2 requests chapter 3.
            var chapter = 0;
            if (Prefs.currentLevel == 0)
            {
                chapter = Prefs.currentSubWorld + 1;
            }
            LoadingIndicator.gameObject.SetActive(true);
            Image.gameObject.SetActive(false);

            comics = ComicsLoader.Instance.GetComics(chapter, OnGetImageSuccess, OnGetImageFailed);
            // No comic means an early close before the key is saved, so the same level can try
            // again later.
            if (comics == null)
            {
                Close();
                return;
            }
            // Disabled while the comic is open; Close turns it back on.
            LineDrawer.instance.enabled = false;
            Content.gameObject.SetActive(true);
            // Saved before any images arrive, so a failed image load still counts as shown.
            SaveStorageManager.SetInt(LAST_SHOWN_SAVE_KEY, level);
            GoToPage(0);
        }

        private void Update()
        {
            // Escape advances one page like the Next button, instead of closing at once.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnNextButtonClick();
            }
        }

        private void GoToPage(int page)
        {
            // A page index out of range is ignored without changing the display.
            if (comics != null && comics.pages.Count > page)
            {
                AuthorText.text = SCore.LanguageManager.Get(comics.pages[page].authorTag);
                QuoteText.text = SCore.LanguageManager.Get(comics.pages[page].quoteTag);
                // Unlike the author and quote, the chapter label is not localized.
                ChapterText.text = "Chapter " + comics.chapter;
                if (sprites != null)
                {
                    // Sprites are matched to pages by the same index.
                    Image.sprite = sprites[page];
                }
            }
        }

        private void OnGetImageSuccess(Texture2D[] textures)
        {
            sprites = new Sprite[textures.Length];

            for (var i = 0; i < textures.Length; i++)
            {
                // Each texture becomes a sprite that covers the whole texture, pivoted at its
                // centre.
                sprites[i] = Sprite.Create(textures[i], new Rect(0.0f, 0.0f, textures[i].width, textures[i].height), new Vector2(0.5f, 0.5f));
            }
            // Shows the current page, not the first, in case pages were turned during loading; past
            // the last page the comic is already closed.
            if (currentPage < sprites.Length)
                Image.sprite = sprites[currentPage];
            LoadingIndicator.gameObject.SetActive(false);
            Image.gameObject.SetActive(true);
        }

        private void OnGetImageFailed(string message)
        {
            Debug.Log("PrePlayImages.OnGetImageFailed(): Failed to get images. Message: " + message);
            // Only the indicator is hidden; the image stays off, but the text pages can still be
            // paged through.
            LoadingIndicator.SetActive(false);
        }

        public void OnNextButtonClick()
        {
            currentPage++;
            // With 3 pages, the third click makes currentPage 3 and closes instead of showing a
            // page.
            if (currentPage >= comics.pages.Count)
            {
                Close();
                return;
            }
            GoToPage(currentPage);
        }

        private void Close()
        {
            if (OnComicsClosed != null)
                OnComicsClosed.Invoke();

            LineDrawer.instance.enabled = true;
            // Deactivating the object also stops Update, so Escape is no longer handled.
            gameObject.SetActive(false);
        }
    }
}
