// Stand-in for the Unity engine's objects, components and Resources: only the members the scripts
// call. Physics is not simulated: Rigidbody and colliders hold their settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object obj) { return (object)obj != null && !obj.destroyed; }
		public override string ToString() { return name; }

		/// <summary>
		/// Only GameObjects can be cloned here. Each component except Transform is a shallow copy,
		/// and only position is carried over, while Unity copies the whole object with its
		/// rotation.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject prefab = (GameObject)original;
			GameObject clone = new GameObject(prefab.name + "(Clone)");
			foreach (Component c in prefab.components)
				if (!(c is Transform)) clone.Add((Component)c.MemberwiseClone());
			clone.transform.position = prefab.transform.position;
			return clone;
		}

		/// <summary>
		/// Takes effect at once, and a destroyed GameObject stays in Scene.objects. Unity defers
		/// destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			obj.destroyed = true;
			Component c = obj as Component;
			if (c != null) c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		public readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public static GameObject Find(string name) {
			return Scene.objects.Find(o => o.active && o.name == name);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }
		public Component AddComponent(string className) {
			return Add((Component)Activator.CreateInstance(typeof(Component).Assembly.GetType("UnityEngine." + className)));
		}
		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>
		/// A component without the method is skipped silently, unlike Unity, which by default logs
		/// an error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) Scene.Call(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		/// <summary>
		/// Gives only the object's name, where Unity appends the component's type in brackets.
		/// </summary>
		public override string ToString() { return gameObject.name; }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; }
		public Behaviour() { enabled = true; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) { Scene.Step(this, routine); }
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Scene.Call(this, methodName, null)); }
	}

	// A perspective camera looking along its z axis; fieldOfView is the vertical angle.
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public static Camera main {
			get {
				GameObject o = Scene.objects.Find(g => g.active && g.tag == "MainCamera");
				return o ? o.GetComponent<Camera>() : null;
			}
		}
		float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Quaternion.Deg / 2); } }
		public Vector3 WorldToScreenPoint(Vector3 position) {
			N.Vector3 p = N.Vector3.Transform((position - transform.position).Sys, N.Quaternion.Inverse(transform.rotation.q));
			return new Vector3(Screen.width / 2f + p.X * Focal / p.Z, Screen.height / 2f + p.Y * Focal / p.Z, p.Z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float depth = position.z / Focal;
			return transform.rotation * new Vector3((position.x - Screen.width / 2f) * depth, (position.y - Screen.height / 2f) * depth, position.z) + transform.position;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
	}

	public class Rigidbody : Component {
		public bool freezeRotation, useGravity;
		public float drag, angularDrag, mass;
	}

	public class AudioClip : Object {
		public float length;
	}

	// Plays clip for clip.length seconds of the player's time.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		float end;
		public void Play() { end = Time.time + clip.length; }
		public bool isPlaying { get { return Time.time < end; } }
	}

	public class GUISkin : Object {
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object {
		readonly int width, height;
		readonly byte[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}
		// Nothing is rendered, so the screen it reads is black.
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels, 0, pixels.Length); }
		public void Apply() { }
		public byte[] EncodeToPNG() {
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	// Reads Resources/ beside the program. A prefab's file names its components, one a line.
	public static class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == name) : null;
			if (file == null) return null;
			Object asset;
			if (systemTypeInstance == typeof(GameObject)) {
				GameObject prefab = new GameObject(name);
				Scene.objects.Remove(prefab);
				foreach (string line in File.ReadAllLines(file))
					if (line.Trim() != "") prefab.AddComponent(line.Trim());
				asset = prefab;
			}
			else if (systemTypeInstance == typeof(Texture2D)) asset = new Texture2D(1, 1, TextureFormat.RGB24, false);
			else asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = name;
			return asset;
		}
	}
}
