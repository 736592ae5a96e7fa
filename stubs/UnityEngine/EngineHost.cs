// Stand-in for the Unity engine: the host (not a Unity name) that runs the frame loop, the levels and a console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		sealed class Level
		{
			internal int index;
			internal string name;
			internal Action build;
		}

		static readonly List<Level> s_Levels = new List<Level>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static int s_PendingLevel = -1;
		static bool s_QuitRequested;
		static bool s_Quit;
		internal static bool s_Loading;

		// A level the game can load by index or name; build makes its objects as the scene would hold them.
		public static void RegisterLevel(int index, string name, Action build)
		{
			s_Levels.RemoveAll(l => l.index == index);
			s_Levels.Add(new Level { index = index, name = name, build = build });
		}

		internal static int LevelIndex(string name)
		{
			foreach (Level l in s_Levels)
				if (l.name == name) return l.index;
			return -1;
		}

		internal static void RequestLoadLevel(int index)
		{
			if (s_Levels.Find(l => l.index == index) == null)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_PendingLevel = index;
		}

		internal static void RequestQuit() { s_QuitRequested = true; }

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		// Makes a root object a prefab: it and its children leave the scene (no messages, not found) and
		// Instantiate makes scene copies of it. Mark it before adding components, or build it inactive.
		public static GameObject MakePrefab(GameObject go)
		{
			GameObject.ChangeActivity(go, delegate { go.m_IsPrefab = true; });
			return go;
		}

		// Loads a level at once: every object is destroyed, the builder runs, then Awake/OnEnable as on a scene load.
		public static void LoadLevel(int index)
		{
			Level level = s_Levels.Find(l => l.index == index);
			if (level == null) throw new ArgumentException("No level " + index + " is registered.");
			DestroyEverything();
			Application.s_LoadedLevel = level.index;
			s_Loading = true;
			try
			{
				level.build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Loading = false;
			}
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.IsActiveInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Awoken && !mb.m_Destroyed && go.IsActiveInHierarchy) mb.Activate();
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_All)
			{
				if (go.m_Destroyed || !go.IsActiveInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) list.Add(mb);
				}
			}
			return list;
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.HasMessage(message)) mb.SendFrameMessage(message);
		}

		// One frame: input, time, fixed steps (FixedUpdate, physics, WaitForFixedUpdate), Start, Update,
		// coroutines, LateUpdate, animations, OnGUI, the destroy queue, then a pending level load or quit.
		public static void RunFrame()
		{
			if (s_Quit) return;
			Input.BeginFrame();
			Time.s_FrameCount++;
			Time.s_DeltaTime = Time.FrameStep * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;

			while (Time.s_FixedTime + Time.FixedStep <= Time.s_Time)
			{
				Time.s_FixedTime += Time.FixedStep;
				Time.s_InFixedStep = true;
				try
				{
					SendToAll("FixedUpdate");
					Physics.Simulate(Time.FixedStep);
					Coroutines.RunFixed();
				}
				finally
				{
					Time.s_InFixedStep = false;
				}
			}

			// Unity leaves the order of Start calls open: here the objects made last start first, so a level's
			// registry, made first, starts (and loads the save) after the objects it fills.
			List<MonoBehaviour> starting = Behaviours();
			starting.Reverse();
			foreach (MonoBehaviour mb in starting) mb.StartIfNeeded();
			SendToAll("Update");
			Coroutines.RunFrame();
			SendToAll("LateUpdate");
			Animation.AdvanceAll(Time.s_DeltaTime);

			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.HasMessage("OnGUI") || !mb.IsRunning) continue;
				mb.StartIfNeeded();
				if (!mb.IsRunning) continue;
				GUI.BeginOnGUI(mb.GetInstanceID());
				mb.SendMessageByName("OnGUI");
			}
			GUI.EndFrame();

			ProcessDestroyQueue();
			if (s_PendingLevel >= 0)
			{
				int index = s_PendingLevel;
				s_PendingLevel = -1;
				LoadLevel(index);
			}
			if (s_QuitRequested) DoQuit();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !s_Quit; i++) RunFrame();
		}

		// Runs the frames of s seconds at the host's frame rate (time scale aside).
		public static void RunSeconds(float s)
		{
			RunFrames((int)Math.Ceiling(s / Time.FrameStep - 1e-4));
		}

		// Input for the next frames. Coordinates are GUI coordinates (origin top left).
		public static void SetMouse(float x, float y) { Input.SetMouse(x, y); }

		public static void Press(KeyCode key) { Input.Press(key); }

		public static void Release(KeyCode key) { Input.Release(key); }

		// The left button goes down in one frame and up in the next.
		public static void Click(float x, float y)
		{
			Input.SetMouse(x, y);
			Input.Press(KeyCode.Mouse0);
			RunFrame();
			Input.Release(KeyCode.Mouse0);
			RunFrame();
		}

		// The characters reach Input.inputString in the next frame.
		public static void Type(string text) { Input.Type(text); }

		// The window gains or loses the focus: OnApplicationFocus(bool) to every running script.
		public static void Focus(bool focused)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.IsRunning && mb.HasMessage("OnApplicationFocus")) mb.SendMessageByName("OnApplicationFocus", focused);
		}

		// For tests: everything goes (without messages); time, random, input, screen, log callback start afresh.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All)
			{
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			s_DestroyQueue.Clear();
			Coroutines.Clear();
			s_PendingLevel = -1;
			s_QuitRequested = false;
			s_Quit = false;
			s_Loading = false;
			Application.s_LoadedLevel = -1;
			Application.s_IsEditor = false;
			Application.s_LogCallback = null;
			Debug.s_Lines.Clear();
			Time.Reset();
			Random.Reset();
			Screen.Reset();
			Input.Reset();
			GUI.Reset();
		}

		internal static void ProcessDestroyQueue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null) DestroyGameObjectNow(go);
			else if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					return;
				}
				DestroyComponentNow(c);
			}
			else o.m_Destroyed = true;
		}

		static void DestroyGameObjectNow(GameObject go)
		{
			List<GameObject> subtree = new List<GameObject>();
			go.CollectSubtree(subtree, true);
			bool[] active = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++) active[i] = subtree[i].IsActiveInHierarchy;
			for (int i = 0; i < subtree.Count; i++)
				foreach (Component c in subtree[i].m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && active[i] && mb.m_Awoken && mb.m_Enabled) mb.SendMessageByName("OnDisable");
				}
			foreach (GameObject g in subtree)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.m_Awoken) mb.SendMessageByName("OnDestroy");
				}
			if (go.transform.m_Parent != null) go.transform.SetParentSilently(null);
			HashSet<GameObject> gone = new HashSet<GameObject>(subtree);
			foreach (GameObject g in subtree)
			{
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) mb.StopAllCoroutines();
					c.m_Destroyed = true;
				}
				g.m_Destroyed = true;
			}
			GameObject.s_All.RemoveAll(g => gone.Contains(g));
		}

		static void DestroyComponentNow(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.m_GameObject;
			if (mb != null)
			{
				if (mb.m_Awoken && mb.m_Enabled && go.IsActiveInHierarchy) mb.SendMessageByName("OnDisable");
				if (mb.m_Awoken) mb.SendMessageByName("OnDestroy");
				mb.StopAllCoroutines();
			}
			go.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		static void DestroyEverything()
		{
			do
			{
				foreach (GameObject go in GameObject.s_All.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyGameObjectNow(go);
				ProcessDestroyQueue();
			}
			while (GameObject.s_All.Count > 0);
			Coroutines.Clear();
		}

		// OnApplicationQuit to every running script, then every object is destroyed.
		static void DoQuit()
		{
			s_QuitRequested = false;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.IsRunning && mb.HasMessage("OnApplicationQuit")) mb.SendMessageByName("OnApplicationQuit");
			DestroyEverything();
			s_Quit = true;
		}

		// The console: one command a line; after each, the lines the log got meanwhile.
		//   frames N | wait S | mouse X Y | click X Y | down X Y | up X Y | key NAME | type TEXT | screen | quit
		//   focus on|off (the window gains or loses the focus) | fullscreen on|off (the window is switched)
		// Input commands run the frames they need: mouse, down, up, type, focus and fullscreen one, click and key two.
		// The start option --editor runs the game as the editor does (Application.isEditor).
		public static void Run(TextReader input, TextWriter output, params string[] args)
		{
			Application.s_IsEditor = Array.IndexOf(args, "--editor") >= 0;
			if (Application.s_LoadedLevel < 0 && s_Levels.Count > 0)
			{
				int first = s_Levels[0].index;
				foreach (Level l in s_Levels) first = Math.Min(first, l.index);
				LoadLevel(first);
			}
			WriteLog(output);
			string line;
			while (!s_Quit && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				int space = line.IndexOf(' ');
				string command = space < 0 ? line : line.Substring(0, space);
				string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
				try
				{
					Execute(command, rest, output);
				}
				catch (FormatException)
				{
					output.WriteLine("bad arguments: " + line);
				}
				WriteLog(output);
			}
			if (!s_Quit) DoQuit();
			WriteLog(output);
			output.Flush();
		}

		static void Execute(string command, string rest, TextWriter output)
		{
			string[] args = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (command)
			{
				case "frames":
					RunFrames(int.Parse(args[0], CultureInfo.InvariantCulture));
					break;
				case "wait":
					RunSeconds(float.Parse(args[0], CultureInfo.InvariantCulture));
					break;
				case "mouse":
					SetMouse(Coord(args, 0), Coord(args, 1));
					RunFrame();
					break;
				case "click":
					Click(Coord(args, 0), Coord(args, 1));
					break;
				case "down":
					SetMouse(Coord(args, 0), Coord(args, 1));
					Press(KeyCode.Mouse0);
					RunFrame();
					break;
				case "up":
					SetMouse(Coord(args, 0), Coord(args, 1));
					Release(KeyCode.Mouse0);
					RunFrame();
					break;
				case "key":
					KeyCode key;
					try
					{
						key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
					}
					catch (ArgumentException)
					{
						output.WriteLine("unknown key: " + rest);
						return;
					}
					Press(key);
					RunFrame();
					Release(key);
					RunFrame();
					break;
				case "type":
					Type(rest);
					RunFrame();
					break;
				case "screen":
					WriteScreen(output);
					break;
				case "focus":
					Focus(rest != "off");
					RunFrame();
					break;
				case "fullscreen":
					Screen.fullScreen = rest != "off";
					RunFrame();
					break;
				case "quit":
					DoQuit();
					break;
				default:
					output.WriteLine("unknown command: " + command);
					break;
			}
		}

		static float Coord(string[] args, int i)
		{
			if (args.Length <= i) throw new FormatException();
			return float.Parse(args[i], CultureInfo.InvariantCulture);
		}

		static void WriteLog(TextWriter output)
		{
			foreach (string l in Debug.TakeLines()) output.WriteLine(l);
		}

		// The last frame's GUI controls, then every object with an enabled collider on a layer the main camera renders, and its screen rect.
		static void WriteScreen(TextWriter output)
		{
			foreach (string l in GUI.DescribeControls()) output.WriteLine(l);
			Camera cam = Camera.main;
			foreach (Collider col in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				if (!col.enabled || (cam != null && (cam.cullingMask & (1 << col.gameObject.layer)) == 0)) continue;
				if (cam == null)
				{
					output.WriteLine("Object \"" + col.name + "\" (no camera)");
					continue;
				}
				Bounds b = col.bounds;
				Vector3 min = b.min, max = b.max;
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
					Vector3 p = cam.WorldToScreenPoint(corner);
					x0 = Math.Min(x0, p.x);
					x1 = Math.Max(x1, p.x);
					y0 = Math.Min(y0, p.y);
					y1 = Math.Max(y1, p.y);
				}
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Object [{0} {1} {2} {3}] \"{4}\"",
					Math.Round(x0), Math.Round(Screen.height - y1), Math.Round(x1 - x0), Math.Round(y1 - y0), col.name));
			}
		}
	}
}
