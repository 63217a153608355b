// Stand-in for the Unity engine (not rebuilt): the frame loop, time, input and levels, which the host
// (the example, the tests) drives one frame a call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		// Host: the loader that builds each level, for Application.LoadLevel.
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string pendingLevel;
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();

		internal static void Schedule(float delay, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action));
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Send(string method, bool started = true)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.enabled && m.started == started && m.gameObject.activeInHierarchy)
				{
					m.started = true;
					m.Call(method);
				}
		}

		// Awake then OnEnable for each behaviour of this object and its children that is now active
		// in the scene.
		internal static void Wake(GameObject go)
		{
			foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>())
				if (m.gameObject.activeInHierarchy && GameObject.scene.Contains(m.gameObject))
					Wake(m);
		}

		static void Wake(MonoBehaviour m)
		{
			if (!m.awoken)
			{
				m.awoken = true;
				m.Call("Awake");
			}
			if (m.enabled && !m.live)
			{
				m.live = true;
				m.Call("OnEnable");
			}
		}

		internal static void Sleep(GameObject go)
		{
			foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>())
				if (m.live)
				{
					m.live = false;
					m.Call("OnDisable");
				}
		}

		// Awake, OnEnable and Start for what has come into the scene.
		static void Begin()
		{
			foreach (MonoBehaviour m in Behaviours())
				Wake(m);
			Send("Start", false);
		}

		public static void Frame()
		{
			Begin();
			Send("FixedUpdate");
			Physics.Step();
			Send("Update");
			for (KeyValuePair<float, Action> due; (due = timers.FirstOrDefault(t => t.Key <= Time.time)).Value != null; )
			{
				timers.Remove(due);
				due.Value();
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Clear();
				levels[level]();
				Begin();
			}
			Input.Clear();
			Time.time += Time.deltaTime;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < (int)Math.Round(seconds / Time.deltaTime); i++)
				Frame();
		}

		// Host: empties the scene.
		public static void Clear()
		{
			foreach (GameObject go in GameObject.scene.ToList())
				go.Remove();
			timers.Clear();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour m in Behaviours())
				m.Call("OnApplicationQuit");
		}
	}

	public static class Time
	{
		public static float time;
		// One fixed step a frame, in FixedUpdate and Update alike.
		public static float deltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get { return AppContext.BaseDirectory; } }

		// Loaded at the end of the frame, as in Unity.
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// Set by the host for the next frame, cleared after it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp, escape;
		public static List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escape;
		}

		internal static void Clear()
		{
			mouseDown = mouseUp = escape = false;
			touches.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
