// Stand-in for the Unity engine's Debug: log lines go to standard output, errors and warnings
// with an "Error: " / "Warning: " prefix.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_Lock = new object();

		// A release (non-development) Android player.
		public static bool isDebugBuild => false;

		public static void Log(object message) => Write(string.Empty, message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);

		public static void LogFormat(string format, params object[] args) => Write(string.Empty, Format(format, args));
		public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", Format(format, args));
		public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", Format(format, args));

		static string Format(string format, object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (s_Lock)
			{
				Console.Out.WriteLine(prefix + text);
			}
		}
	}
}
