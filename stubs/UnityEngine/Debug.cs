// Stand-in for the Unity engine (UnityEngine): Debug (log lines to standard output, safe from any thread).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(string line) { lock (gate) { Console.Out.WriteLine(line); Console.Out.Flush(); } }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message)); }
        public static void Log(object message, Object context) { Write(Text(message)); }
        /// <summary>
        /// Warnings and errors are written exactly like plain logs, with no level marker, and the
        /// context object is ignored; Unity records each entry with its own log type.
        /// </summary>
        public static void LogWarning(object message) { Write(Text(message)); }
        public static void LogWarning(object message, Object context) { Write(Text(message)); }
        public static void LogError(object message) { Write(Text(message)); }
        public static void LogError(object message, Object context) { Write(Text(message)); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string stack = string.Join(Environment.NewLine, (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd('\r'))
                .Where(l => l.Length > 0 && !l.Contains("System.Reflection.") && !l.Contains("UnityEngine.World.")));
            Write(e.GetType().Name + ": " + e.Message + (stack.Length > 0 ? Environment.NewLine + stack : ""));
        }
    }
}
