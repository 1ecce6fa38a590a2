/*
 * Downloads a cross-promotion JSON config from a URL and shows one of its offers in a native alert
 * dialog. InitializeCrossPromo starts the LoadConfig coroutine, which passes the response body to
 * ShowPromo. ShowPromo turns the "notify" array into Offer objects, picks one at random, resolves
 * a language code and opens the dialog. It raises OnCrossPromoOpened when the dialog is shown and
 * OnCrossPromoClicked when the user accepts, so subscribers can record both events.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Networking;
using MiniJSON;
using SCore;
using TheNextFlow.UnityPlugins;

namespace EllaNex
{
    [RequireComponent(typeof(IServiceLoadingStep))]
    public class NativePromoManager : MonoBehaviourSingleton<NativePromoManager>
	{
		private static Action gp;


        public event Action<int> OnCrossPromoOpened;
        public event Action<int> OnCrossPromoClicked;

        /// <summary>
        /// Maps the device language to the key used in each offer's locale dictionaries. Ukrainian
        /// and Belarusian share the Russian code, and all three Chinese variants have entries.
        /// Languages not listed fall back to the English entry.
        /// </summary>
        private Dictionary<SystemLanguage, string> LangCodes = new Dictionary<SystemLanguage, string>
    {
        { SystemLanguage.English, "en-US" },
        { SystemLanguage.Russian, "ru-RU" },
        { SystemLanguage.Ukrainian, "ru-RU" },
        { SystemLanguage.Belarusian, "ru-RU" },
        { SystemLanguage.Chinese, "sc" },
        { SystemLanguage.German, "de-DE" },
        { SystemLanguage.French, "fr-FR" },
        { SystemLanguage.Spanish, "es-ES" },
        { SystemLanguage.Portuguese, "pt-PT" },
        { SystemLanguage.Turkish, "tr-TR" },
        { SystemLanguage.Japanese, "jp-JP" },
        { SystemLanguage.Korean, "ko-KR" },
        { SystemLanguage.ChineseSimplified, "sc" },
        { SystemLanguage.ChineseTraditional, "tc" }
	};

        public void InitializeCrossPromo(string url)
		{
            Debug.Log("NativePromoManager: InitializeCrossPromo()");
            // The coroutine runs on the shared CoroutineManager instance rather than on this
            // component. ShowPromo is passed as the callback that receives the downloaded text.
            MSingleton<CoroutineManager>.Instance.StartCoroutine(LoadConfig(url, ShowPromo));
        }

        /// <summary>
        /// Expects a list of JSON objects, each with notify_id, url, priority and four locale
        /// objects. Convert.ToInt32 accepts whatever numeric type the JSON parser produced for the
        /// numbers.
        /// </summary>
        private List<Offer> ObjToOfferList(object o)
        {
            List<Offer> ret = new List<Offer>();

            List<object> offers = o as List<object>;
            foreach (object n in offers)
            {
                var nObjectValue = n as Dictionary<string, object>;
                // The description_locale object becomes the offer's text_locale, and each locale
                // object is turned into a string-to-string dictionary.
                Offer currOffer = new Offer(
                    Convert.ToInt32(nObjectValue["notify_id"]),
                    Convert.ToString(nObjectValue["url"]),
                    Convert.ToInt32(nObjectValue["priority"]),
                    DictionaryConverter.ConvertStrObjToStrStr(nObjectValue["title_locale"] as Dictionary<string, object>),
                    DictionaryConverter.ConvertStrObjToStrStr(nObjectValue["description_locale"] as Dictionary<string, object>),
                    DictionaryConverter.ConvertStrObjToStrStr(nObjectValue["button_yes_locale"] as Dictionary<string, object>),
                    DictionaryConverter.ConvertStrObjToStrStr(nObjectValue["button_no_locale"] as Dictionary<string, object>));
                ret.Add(currOffer);
            }
            return ret;
        }

        private void ShowPromo(string json)
        {
            Debug.Log("NativePromoManager:ShowPromo()");
            // A null body ends processing without a log. An empty body is skipped by the next
            // check.
            if (json == null)
            {
                return;
            }

            if (json != String.Empty)
            {
                // Deserialize yields a dictionary only when the JSON root is an object. Any other
                // root gives null, so no offer is shown.
                Dictionary<string, object> response = Json.Deserialize(json) as Dictionary<string, object>;

                List<Offer> notes = new List<Offer>();
                if (response != null && response.ContainsKey("notify"))
                {
                    notes.AddRange(ObjToOfferList(response["notify"]));

                         if (notes == null || notes.Count <= 0)
                         {
                             Debug.Log("No offers.");
                             return;
                         }

                         // Random.Range with int arguments excludes the upper bound, so each offer
                         // has an equal chance. For 3 offers, the index is 0, 1 or 2.
                         int chosedInt = UnityEngine.Random.Range(0, notes.Count);
                         Offer currOffer = notes[chosedInt];
                         // For example, an Italian device has no entry in LangCodes, so it gets
                         // "en-US". A Ukrainian device gets "ru-RU".
                         string langCode = LangCodes.ContainsKey(Application.systemLanguage) ? LangCodes[Application.systemLanguage] : LangCodes[SystemLanguage.English];
                         // Only title_locale is checked for the resolved code. If the text or
                         // button dictionaries lack it, the indexer throws KeyNotFoundException,
                         // which the catch below logs, and no dialog or opened event follows.
                         langCode = currOffer.title_locale.ContainsKey(langCode) ? langCode : "en-US";
                         try
                         {
                             MobileNativePopups.OpenAlertDialog(currOffer.title_locale[langCode], 
                                                                currOffer.text_locale[langCode], 
                                                                currOffer.button_yes_locale[langCode], 
                                                                currOffer.button_no_locale[langCode],
                                                                () =>
                                                                {
                                                                    if (OnCrossPromoClicked != null)
                                                                    {
                                                                        OnCrossPromoClicked(currOffer.offer_id);
                                                                    }
                                                                    // The accept callback reports the click before
                                                                    // opening the offer URL. The decline callback does
                                                                    // nothing.
                                                                    Application.OpenURL(currOffer.url);
                                                                },
                                                                () =>
                                                                {

                                                                });
														// The opened event is raised only after
														// OpenAlertDialog returns without throwing.
														if (OnCrossPromoOpened != null)
														{
															OnCrossPromoOpened(currOffer.offer_id);
														}          

                         }
                         catch (Exception e)
                         {
                             Debug.Log("MobileNativePopups exception: " + e);
                         }
                }
            }
        }

        private IEnumerator LoadConfig(string url, Action<string> callback)
        {
            Debug.Log("NativePromoManager: LoadConfig()");
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                url = url.Replace("http://", "https://");
            }

            using (UnityWebRequest uwr = UnityWebRequest.Get(url))
            {
                if (uwr != null)
                {
                    uwr.Send();
                    while (!uwr.isDone)
                    {
                        yield return null;
                    }

                    // On error the warning is logged and the callback is not called, so ShowPromo
                    // never runs for a failed download.
                    if (uwr.error != null)
                    {
                        Debug.LogWarning("Load Config had error: " + uwr.error);
                    }

                    if (uwr.error == null)
                    {
                        string text = uwr.downloadHandler.text;
                        if (callback != null && text != null)
						{
							callback(text);
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one parsed promotion. The constructor sets only the id, url, priority and the four
    /// locale dictionaries. The other fields keep their default values of null, 0 or false.
    /// </summary>
    public class Offer
    {
        public Int32 offer_id;
        public string desc;
        public string title;
        public string platform_to;
        public string platform_from;
        public Int32 priority;
        public bool show_promo;
        public string url;
        public string src;
        public Dictionary<string, string> title_locale;
        public Dictionary<string, string> text_locale;
        public Dictionary<string, string> button_yes_locale;
        public Dictionary<string, string> button_no_locale;


        public Offer(Int32 _offer_id,
                     string _url,
                     Int32 _priority,
                     Dictionary<string, string> _title_locale,
                     Dictionary<string, string> _text_locale,
                     Dictionary<string, string> _button_yes_locale,
                     Dictionary<string, string> _button_no_locale)
        {
            this.offer_id = _offer_id;
            this.url = _url;
            this.priority = _priority;
            this.title_locale = _title_locale;
            this.text_locale = _text_locale;
            this.button_yes_locale = _button_yes_locale;
            this.button_no_locale = _button_no_locale;
        }
    }
}
