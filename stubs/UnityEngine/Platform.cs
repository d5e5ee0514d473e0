// Stand-in for the Unity engine (UnityEngine): stored numbers, application, log, the leaderboard
// sign-in service (Social) and the Android bridge (AndroidJavaObject), which prints what it starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Kept in a file in Application.persistentDataPath, so they outlive the program.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => !File.Exists(FilePath) ? new Dictionary<string, int>() :
            File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture));

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public enum SystemLanguage
    {
        Belarusian,
        English,
        Russian,
        Ukrainian
    }

    public static class Application
    {
        /// <summary>Raised by Quit: the host stops.</summary>
        public static event Action quitting;

        /// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArcheryGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ru" => SystemLanguage.Russian,
            "uk" => SystemLanguage.Ukrainian,
            "be" => SystemLanguage.Belarusian,
            _ => SystemLanguage.English
        };

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard shown");
        }
    }

    /// <summary>Marks where a coroutine waits for the frame to end; it resumes in the next frame.</summary>
    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>Stands for a Java object: it remembers the calls made on it, and "startActivity" prints the intent it is given.</summary>
    public class AndroidJavaObject
    {
        readonly string description;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            description = args.Length == 0 ? className : className + "(" + string.Join(", ", args) + ")";
        }

        public override string ToString() => description;

        public T GetStatic<T>(string fieldName) =>
            (T)(typeof(T) == typeof(string) ? description + "." + fieldName : (object)new AndroidJavaObject(description + "." + fieldName));

        /// <summary>Returns the object called, as the builder calls of an intent do.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity")
            {
                var intent = (AndroidJavaObject)args[0];
                Console.WriteLine("startActivity: " + intent + string.Concat(intent.calls.Select(c => "\n  " + c)));
            }
        }

        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(description + "." + methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
