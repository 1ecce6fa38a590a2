using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// One run of the game: the options, the scene table, the frame loop and the player's commands.
    /// </summary>
    public class Session
    {
        readonly TextWriter output;
        readonly string[] args;

        public Session(string[] args, TextWriter output)
        {
            this.args = args;
            this.output = output;
        }

        string Option(string name)
        {
            int i = Array.IndexOf(args, name);
            // Returns the value after the flag, or null when the flag is absent or last. Example:
            // "--data x" gives "x", and a trailing "--data" gives null.
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        public void Start()
        {
            // Set before anything is built. A relative path, including the default, is made
            // absolute against the working folder.
            Application.persistentDataPath = Path.GetFullPath(Option("--data") ?? "data");
            Directory.CreateDirectory(Application.persistentDataPath);
            // Set before the scenes are built, so every EnableInDebugBuild component sees it.
            Debug.isDebugBuild = args.Contains("--debug");
            if (args.Contains("--offline"))
            {
                Application.internetReachability = NetworkReachability.NotReachable;
            }
            // The game servers keep their files in the same data folder.
            Stubs.Servers.GameServers.dataPath = Application.persistentDataPath;
            Facebook.Unity.FB.LocalUserId = Option("--fb-user");
            // The game was opened from a Facebook app link.
            Facebook.Unity.FB.PendingAppLink = Option("--app-link") ?? "";
            Firebase.RemoteConfig.FirebaseRemoteConfig.LocalFile = Option("--remote-config");

            // The scene table must be registered before scene 0 loads.
            Scenes.Register();
            Engine.LoadFirstScene(0);
            // The splash scene loads the services, then moves on by itself.
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().buildIndex == 0; i++)
            {
                Engine.RunFrame();
            }
            Settle();
        }

        void Settle()
        {
            // Runs the engine for 0.5 after an action so its effects show before the next command.
            Engine.Run(0.5f);
        }

        /// <summary>
        /// Runs one command; false once the player quits.
        /// </summary>
        public bool Execute(string line)
        {
            // Splits on single spaces with empty entries dropped, so a blank line does nothing.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // The text after the first word, with inner spaces kept. Example: "type Name Ann Lee"
            // gives "Name Ann Lee".
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "show":
                        Show();
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "call":
                        Call(words.Skip(1).ToArray());
                        break;
                    case "key":
                        // Key names are case-sensitive enum names. A bad name throws and is
                        // reported as an error.
                        Input.SetKeyDown((KeyCode) Enum.Parse(typeof(KeyCode), rest));
                        Engine.RunFrame();
                        Settle();
                        break;
                    case "type":
                        // Word 1 is the field path and the rest is the text. A missing path throws
                        // and is reported.
                        TypeText(words[1], rest.Substring(words[1].Length).Trim());
                        break;
                    case "word":
                        Word(rest);
                        break;
                    case "wait":
                        // Parsed with the invariant culture, so "0.5" works and "0,5" does not.
                        Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "popup":
                        // Any answer other than exactly "yes" counts as no.
                        TheNextFlow.UnityPlugins.MobileNativePopups.Answer(rest == "yes");
                        Settle();
                        break;
                    case "gift":
                        // Word 1 is the sender. The remaining words are rejoined with single
                        // spaces.
                        Stubs.Servers.GameServers.AddAppRequest(words[1], string.Join(" ", words.Skip(2)), "gift");
                        break;
                    case "pick":
                        // The friends the player ticks in Facebook's request dialog.
                        Facebook.Unity.FB.RequestRecipients = words.Skip(1).ToList();
                        break;
                    case "link":
                        Firebase.DynamicLinks.DynamicLinks.Open(rest);
                        Settle();
                        break;
                    case "quit":
                        return false;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps thrown exceptions, so the inner message is the useful one.
                output.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // Checked after every command, including failed ones.
            if (Application.quitRequested)
            {
                output.WriteLine("quit");
                return false;
            }
            return true;
        }

        static string PathOf(Transform t)
        {
            // "(Clone)" is stripped so instantiated prefabs answer to their prefab's name.
            string path = t.gameObject.name.Replace("(Clone)", "");
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = p.gameObject.name.Replace("(Clone)", "") + "/" + path;
            }
            return path;
        }

        static IEnumerable<Transform> All()
        {
            // Breadth-first: the list grows while it is walked by index. It includes inactive
            // objects, and this order decides the "#N" numbering.
            List<Transform> todo = Engine.RootObjects.Select(g => g.transform).ToList();
            for (int i = 0; i < todo.Count; i++)
            {
                yield return todo[i];
                foreach (Transform child in todo[i])
                {
                    todo.Add(child);
                }
            }
        }

        void Show()
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            DialogController controller = DialogController.instance;
            // The last entry of the dialog list is printed first.
            if (controller != null && controller.dialogs.Count > 0)
            {
                output.WriteLine("dialogs: " + string.Join(", ", Enumerable.Reverse(controller.dialogs).Select(d => d.dialogType)));
            }
            foreach (Transform t in All())
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                string path = PathOf(t);
                Text text = t.GetComponent<Text>();
                // Newlines are escaped so each entry stays on one line.
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    output.WriteLine("  " + path + " = \"" + text.text.Replace("\n", "\\n") + "\"");
                }
                Button button = t.GetComponent<Button>();
                // Only interactable buttons are listed, matching what Click accepts.
                if (button != null && button.interactable)
                {
                    output.WriteLine("  [" + path + "]");
                }
            }
        }

        // "PATH#N" is the N-th of several objects with that path, in the order show lists them.
        static GameObject Find(string path)
        {
            int n = 1;
            int hash = path.LastIndexOf('#');
            // hash > 0 keeps a leading '#' as part of the path.
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
            {
                path = path.Substring(0, hash);
            }
            else
            {
                // TryParse zeroes n on failure, so it is reset. A non-number after '#' keeps the
                // whole path.
                n = 1;
            }
            // Matches the full path or a suffix at a '/' boundary. Example: "Play" matches
            // "Canvas/Home/Play" but not "Canvas/Home/Replay".
            List<Transform> matches = All().Where(t => PathOf(t) == path || PathOf(t).EndsWith("/" + path)).ToList();
            List<Transform> active = matches.Where(t => t.gameObject.activeInHierarchy).ToList();
            // Active matches win. Inactive ones are used only when no active match exists.
            List<Transform> pick = active.Count > 0 ? active : matches;
            return n <= pick.Count ? pick[n - 1].gameObject : null;
        }

        // The open dialog's overlay catches the touches meant for what lies beneath it on its canvas,
        // as the event system does; a covered touch is reported.
        bool Covered(Transform t, string what)
        {
            Dialog top = DialogController.instance != null ? DialogController.instance.current : null;
            // Objects under another root are on another canvas, so they are never covered.
            if (top == null || t.root != top.transform.root)
            {
                return false;
            }
            // Anything inside the open dialog itself is not covered.
            for (Transform p = t; p != null; p = p.parent)
            {
                if (p == top.transform)
                {
                    return false;
                }
            }
            output.WriteLine("covered by the " + top.dialogType + " dialog: " + what);
            return true;
        }

        void Click(string path)
        {
            GameObject go = Find(path);
            Button button = go != null ? go.GetComponent<Button>() : null;
            // Missing, inactive and non-interactable buttons are all reported the same way.
            if (button == null || !go.activeInHierarchy || !button.interactable)
            {
                output.WriteLine("no button: " + path);
                return;
            }
            if (Covered(go.transform, path))
            {
                return;
            }
            // The click goes straight to the button without a raycast, which is why Covered is
            // checked first.
            button.OnPointerClick(new PointerEventData(null));
            Settle();
        }

        void TypeText(string path, string text)
        {
            GameObject go = Find(path);
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null)
            {
                output.WriteLine("no input field: " + path);
                return;
            }
            field.text = text;
        }

        // A params array left empty.
        static bool IsParams(MethodInfo method, int count)
        {
            ParameterInfo[] parameters = method.GetParameters();
            // True when the method has exactly one more parameter than the given arguments and
            // that last one is params. Example: M(int, params string[]) with one argument.
            return parameters.Length == count + 1 && parameters[count].IsDefined(typeof(ParamArrayAttribute), false);
        }

        // Only public members: what a scene's inspector can wire.
        void Call(string[] words)
        {
            // The last dot splits type from method, so full names work. A word with no dot throws
            // and is reported.
            int dot = words[0].LastIndexOf('.');
            string typeName = words[0].Substring(0, dot);
            string methodName = words[0].Substring(dot + 1);
            // Only types in GameLoader's assembly, matched by short or full name. The first hit
            // wins.
            Type type = typeof(GameLoader).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
            if (type == null)
            {
                output.WriteLine("no type: " + typeName);
                return;
            }
            string[] args = words.Skip(1).ToArray();
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && (m.GetParameters().Length == args.Length || IsParams(m, args.Length)));
            if (method == null)
            {
                output.WriteLine("no method: " + words[0]);
                return;
            }
            object target = null;
            if (!method.IsStatic)
            {
                // The first component in breadth-first order, preferring active objects. The sort
                // is stable, so order among equals is kept.
                target = All().Select(t => t.GetComponent(type)).Where(c => c != null)
                    .OrderByDescending(c => c.gameObject.activeInHierarchy).FirstOrDefault();
                if (target == null)
                {
                    output.WriteLine("no " + typeName + " in the scene");
                    return;
                }
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            if (parameters.Length > args.Length)
            {
                // The params parameter gets an empty array of its element type.
                values[args.Length] = Array.CreateInstance(parameters[args.Length].ParameterType.GetElementType(), 0);
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                if (p == typeof(PointerEventData))
                {
                    // A drag: the finger moved this far across the screen since the last frame.
                    values[i] = new PointerEventData(null) { delta = new Vector2(float.Parse(args[i], CultureInfo.InvariantCulture), 0) };
                    continue;
                }
                // Enums are parsed by name, and everything else goes through Convert with the
                // invariant culture.
                values[i] = p.IsEnum ? Enum.Parse(p, args[i]) : Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
            }
            object result = method.Invoke(target, values);
            if (method.ReturnType != typeof(void))
            {
                // Only non-void results are printed.
                output.WriteLine(Convert.ToString(result, CultureInfo.InvariantCulture));
            }
            Settle();
        }

        /// <summary>
        /// A finger pressed on the first letter's tile, dragged over each next one, lifted on the last.
        /// </summary>
        void Word(string letters)
        {
            if (Pan.instance == null)
            {
                output.WriteLine("no letter wheel");
                return;
            }
            if (Covered(Pan.instance.transform, "the letter wheel"))
            {
                return;
            }
            List<SymbolObject> tiles = new List<SymbolObject>();
            foreach (char letter in letters.ToUpperInvariant())
            {
                // Each tile is used once, so repeated letters need as many tiles. Example: "ABBA"
                // needs two B tiles.
                SymbolObject tile = Pan.instance.symbols.FirstOrDefault(s => s.textObject.text == letter.ToString() && !tiles.Contains(s));
                if (tile == null)
                {
                    output.WriteLine("no letter: " + letter);
                    return;
                }
                tiles.Add(tile);
            }
            foreach (SymbolObject tile in tiles)
            {
                // One frame held on each tile, first to last, traces the drag.
                Input.SetMouse(true, tile.transform.position);
                Engine.RunFrame();
            }
            // Released on the last tile, one more frame, then settle.
            Input.SetMouse(false, tiles[tiles.Count - 1].transform.position);
            Engine.RunFrame();
            Settle();
        }
    }
}
