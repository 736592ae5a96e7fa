// Stand-in for the Unity engine: the application (data path, levels, quitting, the log callback).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static int s_LoadedLevel = -1;
		internal static bool s_IsEditor;

		// The Data folder beside the running program.
		public static string dataPath
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				string dir = entry != null ? Path.GetDirectoryName(entry.Location) : AppDomain.CurrentDomain.BaseDirectory;
				return Path.Combine(dir, "Data");
			}
		}

		public static bool isEditor { get { return s_IsEditor; } }

		public static int loadedLevel { get { return s_LoadedLevel; } }

		// At the end of the frame every object is destroyed and the level is built.
		public static void LoadLevel(int index) { EngineHost.RequestLoadLevel(index); }

		public static void LoadLevel(string name) { EngineHost.RequestLoadLevel(EngineHost.LevelIndex(name)); }

		public static void Quit() { EngineHost.RequestQuit(); }

		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
	}
}
