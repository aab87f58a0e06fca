// Stand-in for the Unity engine's immediate-mode GUI: GUI, Event and EventType. Nothing is drawn; each
// control drawn on Repaint is listed, with its window rect under GUI.matrix, for the host to print.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	public enum EventType { MouseDown, MouseUp, ScrollWheel, Repaint }

	public class Event {
		public static Event current;
		public EventType type;
	}

	public static class GUI {
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		// The screen: "style or picture, text, window rect" of each control drawn in the last frame.
		public static readonly List<string> drawn = new List<string>();
		internal static bool held;
		static bool scrolling;
		static Rect view;
		static Vector2 offset;

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		// The window rect of a control, inside the open scroll view and cut to it.
		static Rect Place(Rect r) {
			if (scrolling) {
				float x = Math.Max(r.x + offset.x, view.x), y = Math.Max(r.y + offset.y, view.y);
				r = new Rect(x, y, Math.Min(r.x + offset.x + r.width, view.x + view.width) - x, Math.Min(r.y + offset.y + r.height, view.y + view.height) - y);
			}
			N.Vector3 a = N.Vector3.Transform(new N.Vector3(r.x, r.y, 0), matrix.m);
			N.Vector3 b = N.Vector3.Transform(new N.Vector3(r.x + r.width, r.y + r.height, 0), matrix.m);
			return new Rect(a.X, a.Y, b.X - a.X, b.Y - a.Y);
		}

		static bool Control(Rect position, string what, string text) {
			Rect r = Place(position);
			if (r.width <= 0 || r.height <= 0) return false;
			if (Event.current.type == EventType.Repaint) drawn.Add(what + " \"" + text + "\" " + r);
			return r.Contains(Mouse);
		}

		public static bool Button(Rect position, string text, string style) {
			return Control(position, style, text) && Event.current.type == EventType.MouseUp;
		}
		public static bool Button(Rect position, Texture2D image) {
			return Control(position, image ? image.name : "", "") && Event.current.type == EventType.MouseUp;
		}
		public static bool RepeatButton(Rect position, string text, string style) {
			return Control(position, style, text) && held && Event.current.type == EventType.Repaint;
		}
		public static void Label(Rect position, string text, string style) { Control(position, style, text); }

		// A wheel turn over the view moves it sideways, 60 pixels a step, within its content.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
			if (Event.current.type == EventType.ScrollWheel && Place(position).Contains(Mouse))
				scrollPosition.x = Mathf.Clamp(scrollPosition.x + Input.scroll * 60, 0, Math.Max(0, viewRect.width - position.width));
			offset = new Vector2(position.x - viewRect.x - scrollPosition.x, position.y - viewRect.y - scrollPosition.y);
			view = position;
			scrolling = true;
			return scrollPosition;
		}
		public static void EndScrollView() { scrolling = false; }
	}
}
