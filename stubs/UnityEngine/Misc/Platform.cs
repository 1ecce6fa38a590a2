// Stands in for part of the Unity engine: the device and player side (Input, Application, Screen,
// Debug, PlayerPrefs, the Android Java bridge). The host plays an Android phone and sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    // Key and mouse state for one frame. The host sets it with SetKeyDown/SetMouse; the frame loop
    // (Engine.RunFrame) calls BeginFrame at the start of each frame to make it current.
    public static class Input
    {
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool pendingPressed;
        static Vector3 pendingPosition;
        static bool pressed;
        static bool wasPressed;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return pressed ? 1 : 0; }
        }

        // Engine-only: the key is down during the next frame only.
        public static void SetKeyDown(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        // Engine-only: the mouse (a finger) from the next frame on.
        public static void SetMouse(bool pressed, Vector3 position)
        {
            pendingPressed = pressed;
            pendingPosition = position;
        }

        // Engine-only, called by Engine.RunFrame at the start of every frame.
        internal static void BeginFrame()
        {
            keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
            wasPressed = pressed;
            pressed = pendingPressed;
            mousePosition = pendingPosition;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pressed && wasPressed;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        static string dataPath;

        public static int targetFrameRate = -1;
        public static string version = "1.0";

        // Set by the host.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        // Engine-only: what OpenURL and Quit were asked for.
        public static string lastOpenedURL;
        public static bool quitRequested;

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        // Set by the host; by default a "data" folder under the current directory.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
            }
        }

        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("OpenURL " + url);
            lastOpenedURL = url;
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A portrait phone screen.
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }
    }

    // Every log line goes to standard error.
    public static class Debug
    {
        // Set by the host.
        public static bool isDebugBuild;

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // One JSON file, playerprefs.json, under Application.persistentDataPath: read again when that
    // path changes, written on every change.
    public static class PlayerPrefs
    {
        static string loadedPath;
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (path != loadedPath)
                {
                    loadedPath = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path),
                            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, (long)value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, (double)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is long ? (int)(long)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is double ? (float)(double)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"),
                JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    // The Java side of an Android phone, answering the few calls the game makes: Play services are
    // available, the current activity, an advertising id. Anything else answers the default.
    public class AndroidJavaObject : IDisposable
    {
        const string AdvertisingId = "00000000-0000-4000-8000-000000000001";

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        static T Answer<T>(string className, string member)
        {
            object value = null;
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    value = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                    break;
                case "com.google.android.gms.common.GoogleApiAvailability.getInstance":
                    value = new AndroidJavaObject("com.google.android.gms.common.GoogleApiAvailability");
                    break;
                case "com.google.android.gms.common.GoogleApiAvailability.isGooglePlayServicesAvailable":
                    value = 0; // ConnectionResult.SUCCESS
                    break;
                case "com.google.android.gms.ads.identifier.AdvertisingIdClient.getAdvertisingIdInfo":
                    value = new AndroidJavaObject("com.google.android.gms.ads.identifier.AdvertisingIdClient$Info");
                    break;
                case "com.google.android.gms.ads.identifier.AdvertisingIdClient$Info.getId":
                    value = AdvertisingId;
                    break;
            }
            return value is T ? (T)value : default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(className, methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(className, methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(className, fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
