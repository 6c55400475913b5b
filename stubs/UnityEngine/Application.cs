// Stand-in for Unity's Application, Debug and Social: URLs and log lines printed to standard output, the editor
// platform of this machine, and a social platform whose local user is not signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsEditor, IPhonePlayer, Android, LinuxEditor }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
    }

    public static class Debug
    {
        // Floats print with 7 digits as in Unity's runtime (-3.4, not -3.3999999).
        public static void Log(object message) => Console.WriteLine(message is float f ? f.ToString("G7") : message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; } = new Offline();

        class Offline : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { ILocalUser localUser { get; } }
    public interface ILocalUser { bool authenticated { get; } }
}
