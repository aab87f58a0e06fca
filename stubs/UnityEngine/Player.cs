// Stand-in for the Unity engine's player loop and its services: Time, Input, Screen, Application,
// Debug, the coroutine waits and the host-facing Scene (the object list, one frame, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Scene {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<IEnumerator, MonoBehaviour> routines = new Dictionary<IEnumerator, MonoBehaviour>();

		public static void Clear() {
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Screen.SetResolution(800, 600, false);
			GUI.held = false;
			GUI.drawn.Clear();
		}

		// One frame: Start, due coroutines, LateUpdate, OnGUI for each event and then Repaint, and the
		// coroutines waiting for the end of the frame.
		public static void Frame(params EventType[] events) {
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running())
				if (!b.started) {
					b.started = true;
					Call(b, "Start", null);
				}
			Resume(false);
			foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate", null);
			GUI.drawn.Clear();
			List<EventType> all = new List<EventType>(events);
			all.Add(EventType.Repaint);
			foreach (EventType type in all) {
				Event.current = new Event();
				Event.current.type = type;
				if (type == EventType.MouseDown) GUI.held = true;
				if (type == EventType.MouseUp) GUI.held = false;
				foreach (MonoBehaviour b in Running()) Call(b, "OnGUI", null);
			}
			Resume(true);
		}

		static List<MonoBehaviour> Running() {
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
				if (o.active)
					foreach (Component c in o.components) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b && b.enabled) running.Add(b);
					}
			return running;
		}

		internal static object Call(object target, string method, object value) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines[routine] = owner;
		}

		static void Resume(bool endOfFrame) {
			foreach (IEnumerator r in new List<IEnumerator>(routines.Keys)) {
				YieldInstruction wait = r.Current as YieldInstruction;
				MonoBehaviour owner = routines[r];
				if (!owner) routines.Remove(r);
				else if (wait == null ? !endOfFrame : wait.Due(endOfFrame)) {
					routines.Remove(r);
					Step(owner, r);
				}
			}
		}
	}

	public class YieldInstruction {
		internal virtual bool Due(bool endOfFrame) { return !endOfFrame; }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		readonly float due;
		public WaitForSeconds(float seconds) { due = Time.time + seconds; }
		internal override bool Due(bool endOfFrame) { return !endOfFrame && Time.time >= due; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
		internal override bool Due(bool endOfFrame) { return endOfFrame; }
	}

	public static class Time {
		public const float deltaTime = 0.02f;
		internal static float time;
	}

	// The host's part sets the mouse (pixels from the bottom-left) and the wheel's turn in this frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static float scroll;
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }
	}

	public static class Screen {
		public static int width = 800, height = 600;
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { WindowsWebPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsWebPlayer; } }
		// The web page that would host the player is not here, so the script is printed.
		public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("Log: " + message); }
	}
}
