// Stand-in of the Unity engine for running the game's scripts outside the engine: Application.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13,
        FlashPlayer = 15, LinuxEditor = 16, WebGLPlayer = 17, MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19,
        WSAPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerARM = 20, WP8Player = 21, BlackBerryPlayer = 22, TizenPlayer = 23,
        PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;
        private static string s_DataFolder;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logMessageReceived += handler; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        // A writable folder for the game's files: the host may set it; default under the temp folder.
        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null) DataFolder = Path.Combine(Path.GetTempPath(), "game_data");
                return s_DataFolder;
            }
            set { s_DataFolder = value; Directory.CreateDirectory(value); }
        }

        /// <summary>
        /// The platform, editor, mobile, language and reachability values are fixed in this stub,
        /// while Unity reports the running device.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return DataFolder; } }
        public static string temporaryCachePath { get { string p = Path.Combine(DataFolder, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "4.6.0f1"; } }
        public static string bundleIdentifier { get; set; } = "";
        public static string productName { get; set; } = "";
        public static string companyName { get; set; } = "";
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int levelCount { get { return EngineLoop.SceneNames.Length; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }

        public static void LoadLevel(int index) { EngineLoop.RequestLevel(index, false); }
        public static void LoadLevel(string name) { EngineLoop.RequestLevel(name, false); }
        public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.RequestLevel(index, false); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.RequestLevel(levelName, false); }
        public static void LoadLevelAdditive(int index) { EngineLoop.RequestLevel(index, true); }
        public static void LoadLevelAdditive(string name) { EngineLoop.RequestLevel(name, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineLoop.RequestLevel(index, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineLoop.RequestLevel(levelName, true); }

        // The host reads this to end its loop.
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// This only sets the flag, while Unity closes the application itself.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
        /// <summary>
        /// The call only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// No file is written here, while Unity saves a screenshot.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }
}
