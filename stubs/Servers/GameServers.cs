// Stand-in for the game's web servers (leaderboard, cloud save, ask-friends picture, cross-promotion,
// purchase check, Facebook's Graph requests). Not the real servers: one in-process answerer that the
// WWW and UnityWebRequest stand-ins reach for any http(s) URL. It keeps what is saved or posted and
// answers in the shapes the game parses; an unknown URL answers an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.Servers
{
    public class ServerAnswer
    {
        public int status;
        public string text;
        public byte[] bytes;
        public string error;
    }

    public static class GameServers
    {
        // Folder where what is saved is kept across runs; null keeps it in memory only.
        public static string dataPath;

        // Everything kept, by store: "saves" (app_id/uid -> saved keys), "ratings" (uid -> name,
        // result), "apprequests" (requests sent to the player), "friends" (id -> name), "asks"
        // (puzzles asked about), "purchases" (purchase checks).
        static JObject state;
        static string statePath;

        // A 1x1 PNG, answered for profile pictures and puzzle pictures.
        static readonly byte[] picture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public static ServerAnswer Answer(string url, byte[] postData)
        {
            Open();
            int queryStart = url.IndexOf('?');
            string address = queryStart < 0 ? url : url.Substring(0, queryStart);
            // root is scheme and host; parts are the path's parts.
            int hostEnd = address.IndexOf('/', address.IndexOf("//") + 2);
            string root = hostEnd < 0 ? address : address.Substring(0, hostEnd);
            string[] parts = address.Substring(root.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string last = parts.Length > 0 ? parts[parts.Length - 1] : "";
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in (queryStart < 0 ? "" : url.Substring(queryStart + 1)).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    query[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }

            // Ratings server (EllaNex.Ratings.RatingsManager).
            if (last == "raiting_get_list.php")
            {
                return Json(Ratings(null));
            }
            if (last == "raiting_get_list_friends.php")
            {
                return Json(Ratings(JsonConvert.DeserializeObject<List<string>>(query["friends"])));
            }
            if (last == "raiting_new_result.php")
            {
                Store("ratings")[query["uid"]] = new JObject { ["name"] = query["player_name"], ["result"] = int.Parse(query["global_result"]) };
                return Saved();
            }

            // Save server (SCore.SaveBackendStorage): one set of keys per app and user.
            if (last == "storage_load.php")
            {
                return Json(Store("saves")[query["app_id"] + "/" + query["uid"]] ?? JValue.CreateNull());
            }
            if (last == "storage_save.php")
            {
                JObject save = Store("saves")[query["app_id"] + "/" + query["uid"]] as JObject ?? new JObject();
                foreach (JProperty key in Parse(Encoding.UTF8.GetString(postData)).Properties())
                {
                    if (key.Value.Type == JTokenType.Null)
                    {
                        save.Remove(key.Name);
                    }
                    else
                    {
                        save[key.Name] = key.Value;
                    }
                }
                Store("saves")[query["app_id"] + "/" + query["uid"]] = save;
                return Saved();
            }

            // Ask-friends server (MainController.AskFriends): a puzzle in, the link of its picture out.
            if (parts.Contains("ask_friends"))
            {
                if (last.EndsWith(".png"))
                {
                    return new ServerAnswer { status = 200, bytes = picture };
                }
                Store("asks")[query["protect"]] = new JObject { ["words"] = query["words"], ["chart"] = query["chart"], ["level"] = query["level"] };
                Write();
                return Json(new JObject { ["image"] = root + "/ask_friends/" + query["protect"] + ".png" });
            }

            // Cross-promotion server (EllaNex.NativePromoManager): the offers for the asking app.
            if (parts.Contains("cross_promo"))
            {
                return Json(new JObject
                {
                    ["notify"] = new JArray(new JObject
                    {
                        ["notify_id"] = 1,
                        ["url"] = "https://play.google.com/store/apps/details?id=com.example.wordgame",
                        ["priority"] = 1,
                        ["title_locale"] = new JObject { ["en-US"] = "A new word game" },
                        ["description_locale"] = new JObject { ["en-US"] = "Try our other word game for free." },
                        ["button_yes_locale"] = new JObject { ["en-US"] = "Install" },
                        ["button_no_locale"] = new JObject { ["en-US"] = "Later" }
                    })
                });
            }

            // Purchase check server (EllaNex.PurchaseBackendAnalytics): the purchase is recorded.
            if (parts.Contains("purchase_check"))
            {
                JObject purchase = new JObject();
                foreach (KeyValuePair<string, string> pair in query)
                {
                    purchase[pair.Key] = pair.Value;
                }
                Store("purchases")[query["orderId"]] = purchase;
                return Saved();
            }

            // Facebook's Graph API, for the local player ("me").
            if (last == "picture")
            {
                return new ServerAnswer { status = 200, bytes = picture };
            }
            if (parts.Length == 1 && query.ContainsKey("method") && query["method"] == "DELETE")
            {
                Requests().Where(r => (string)r["id"] == parts[0]).ToList().ForEach(r => r.Remove());
                return Saved();
            }
            if (parts.SequenceEqual(new[] { "me", "apprequests" }))
            {
                return Json(new JObject { ["data"] = Requests() });
            }
            if (parts.SequenceEqual(new[] { "me", "friends" }))
            {
                return Json(new JObject { ["data"] = new JArray(Store("friends").Properties().Select(f => User(root, f.Name))) });
            }
            if (parts.Length == 1 && query.ContainsKey("fields"))
            {
                return Json(User(root, parts[0]));
            }

            return new ServerAnswer { status = 404, text = "", bytes = new byte[0], error = "404 Not Found" };
        }

        // Engine-only: a friend sends the player an app request (a gift); the friend becomes an
        // in-app friend of the player.
        public static void AddAppRequest(string fromId, string fromName, string message)
        {
            Open();
            Requests().Add(new JObject
            {
                ["id"] = DateTime.UtcNow.Ticks.ToString(),
                ["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture),
                ["from"] = new JObject { ["name"] = fromName, ["id"] = fromId },
                ["message"] = message
            });
            Store("friends")[fromId] = fromName;
            Write();
        }

        // Ratings by result, best first, numbered from 1; only the given users when friends is set.
        static JArray Ratings(List<string> friends)
        {
            int place = 0;
            return new JArray(Store("ratings").Properties()
                .Where(r => friends == null || friends.Contains(r.Name))
                .OrderByDescending(r => (int)r.Value["result"])
                .Select(r => new JObject { ["uid"] = r.Name, ["name"] = r.Value["name"], ["result"] = r.Value["result"], ["place"] = ++place }));
        }

        static JObject User(string root, string id)
        {
            string name = (string)Store("friends")[id] ?? "User " + id;
            return new JObject
            {
                ["id"] = id,
                ["name"] = name,
                ["picture"] = new JObject { ["data"] = new JObject { ["url"] = root + "/" + id + "/picture?type=square" } }
            };
        }

        static JArray Requests()
        {
            if (state["apprequests"] == null)
            {
                state["apprequests"] = new JArray();
            }
            return (JArray)state["apprequests"];
        }

        static JObject Store(string name)
        {
            if (state[name] == null)
            {
                state[name] = new JObject();
            }
            return (JObject)state[name];
        }

        // Reads what was kept, again whenever dataPath changes.
        static void Open()
        {
            string path = dataPath == null ? null : Path.Combine(dataPath, "servers.json");
            if (state == null || path != statePath)
            {
                statePath = path;
                state = path != null && File.Exists(path) ? Parse(File.ReadAllText(path)) : new JObject();
            }
        }

        static void Write()
        {
            if (statePath != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(statePath));
                File.WriteAllText(statePath, state.ToString());
            }
        }

        // Text stays text: no date conversion.
        static JObject Parse(string json)
        {
            return JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        static ServerAnswer Saved()
        {
            Write();
            return Json(new JObject { ["success"] = true });
        }

        static ServerAnswer Json(JToken json)
        {
            return new ServerAnswer { status = 200, text = json.ToString(Formatting.None) };
        }
    }
}
