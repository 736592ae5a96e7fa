// Stand-in for the Unity engine: the log (kept for the host's console and passed to the log callback).
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		internal static readonly List<string> s_Lines = new List<string>();

		/// <summary>
		/// Fixed to false here, whereas Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { Write(message, LogType.Log, Trace()); }

		public static void LogWarning(object message) { Write(message, LogType.Warning, Trace()); }

		public static void LogError(object message) { Write(message, LogType.Error, Trace()); }

		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace ?? "";
			int cut = trace.IndexOf("System.Reflection.", StringComparison.Ordinal);
			if (cut >= 0) trace = trace.Substring(0, trace.LastIndexOf('\n', cut) + 1);
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, trace);
		}

		/// <summary>
		/// Draws nothing here, whereas Unity draws the ray as a line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		// Unity's style: one "Type:Method(Parameters)" line a frame, the caller first, without the engine's own frames.
		static string Trace()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (StackFrame frame in new StackTrace(2, false).GetFrames() ?? new StackFrame[0])
			{
				System.Reflection.MethodBase m = frame.GetMethod();
				if (m == null || m.DeclaringType == null) continue;
				if (m.DeclaringType.Assembly == typeof(Debug).Assembly || m.DeclaringType.Assembly == typeof(object).Assembly) continue;
				sb.Append(m.DeclaringType.FullName).Append(':').Append(m.Name).Append('(');
				System.Reflection.ParameterInfo[] ps = m.GetParameters();
				for (int i = 0; i < ps.Length; i++)
				{
					if (i > 0) sb.Append(", ");
					sb.Append(ps[i].ParameterType.Name);
				}
				sb.Append(")\n");
			}
			return sb.ToString();
		}

		static void Write(object message, LogType type, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			s_Lines.Add(type + ": " + text);
			Application.LogCallback callback = Application.s_LogCallback;
			if (callback != null) callback(text, stackTrace, type);
		}

		internal static List<string> TakeLines()
		{
			List<string> lines = new List<string>(s_Lines);
			s_Lines.Clear();
			return lines;
		}
	}
}
