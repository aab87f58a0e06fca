// The host's part, in place of the engine that would load the scenes: builds the board or the quiz
// scene, then plays it from commands read from standard input, one a line.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Printed for a blank line or for any first word that is not a command.
	/// </summary>
	const string Commands = "commands: click X Y, hold X Y FRAMES, scroll X Y STEPS, drag NAME X Y, twist NAME DEGREES, touch NAME, enter NAME, wait SECONDS, show, show NAME";

	/// <summary>
	/// The first argument "quiz" picks the quiz scene and anything else the board, then each input
	/// line runs until input ends. An error in one command is printed and the loop goes on, for
	/// example a missing argument or a name Find does not match. GetBaseException unwraps the
	/// TargetInvocationException that reflection adds when a script method throws.
	/// </summary>
	public static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "quiz") Quiz();
		else Board();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line);
			}
			catch (Exception e) {
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	/// <summary>
	/// Scene.Clear empties the previous scene first, and the closing Frame runs Start once for each
	/// enabled script. Main is added disabled, so it gets no Start, LateUpdate or OnGUI until
	/// something enables it.
	/// </summary>
	public static void Board() {
		Scene.Clear();
		GameObject board = new GameObject("Board");
		GameObject info = new GameObject("Info");
		GameObject cam = MainCamera(board);
		Main main = cam.AddComponent<Main>();
		main.target = board.transform;
		main.informacija = info;
		main.enabled = false;
		cam.AddComponent<TapRecognizer>();
		cam.AddComponent<Introtext>().fingerDownObject = info;
		new GameObject("Plane").AddComponent<BoxCollider>();
		GameObject plane2 = new GameObject("Plane2");
		plane2.AddComponent<BoxCollider>();
		// Turned -90 degrees about x, its up becomes (0, 0, -1), so Plane2 is the upright plane z
		// = 0.
		plane2.transform.rotation = Quaternion.Euler(-90, 0, 0);
		GameObject piece = new GameObject("Piece");
		piece.AddComponent<BoxCollider>();
		piece.AddComponent<Drag>();
		piece.transform.position = new Vector3(1, 0.5f, 1);
		Scene.Frame();
	}

	public static void Quiz() {
		Scene.Clear();
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<BoxCollider>();
		MainCamera(player).AddComponent<CameraOrbit>().target = player.transform;
		GameObject zone = new GameObject("Zone");
		zone.transform.position = new Vector3(0, 0, 3);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		InitGUI quiz = zone.AddComponent<InitGUI>();
		// Three seconds long; the quiz test finds the answers shown only after waiting 3.1
		// seconds.
		quiz.sound = new AudioClip();
		quiz.sound.length = 3;
		quiz.tekst = "Kiek kampu turi trikampis?";
		quiz.guicount = 3;
		quiz.Answers = new string[] { "2", "3", "4" };
		// With these answers the test treats "3", the second one, as right.
		quiz.rightOne = 2;
		Scene.Frame();
	}

	// The camera 5 units from target, looking down at 30 degrees.
	static GameObject MainCamera(GameObject target) {
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		// Rotating (0, 0, -5) by 30 degrees about x gives (0, 2.5, -4.33), so the camera sits
		// above and behind target, and its z axis points at it.
		cam.transform.position = cam.transform.rotation * new Vector3(0, 0, -5) + target.transform.position;
		return cam;
	}

	public static void Run(string line) {
		Console.WriteLine("> " + line);
		// Repeated spaces give no empty words, and a blank line has no words at all, so it falls
		// through to the help text.
		string[] a = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (a.Length == 0 ? "" : a[0]) {
		case "click":
			Point(a[1], a[2]);
			Scene.Frame(EventType.MouseDown, EventType.MouseUp);
			break;
		case "hold":
			Point(a[1], a[2]);
			Scene.Frame(EventType.MouseDown);
			// The press frame's Repaint and these N - 1 frames all see the button held. The
			// release frame clears it before its own Repaint, so "hold X Y 30" gives a
			// RepeatButton 30 held Repaints.
			for (int i = 1; i < int.Parse(a[3]); i++) Scene.Frame();
			Scene.Frame(EventType.MouseUp);
			break;
		case "scroll":
			Point(a[1], a[2]);
			Input.scroll = Number(a[3]);
			Scene.Frame(EventType.ScrollWheel);
			// Reset so that the wheel turn counts in this one frame only.
			Input.scroll = 0;
			break;
		case "drag":
			Drag(GameObject.Find(a[1]), Number(a[2]), Number(a[3]));
			break;
		case "twist":
			GameObject.Find(a[1]).SendMessage("OnTwist", Number(a[2]));
			Scene.Frame();
			break;
		case "touch":
			FingerDownEvent e = new FingerDownEvent();
			e.Selection = GameObject.Find(a[1]);
			// Sent to every object, not only the selection, over a copy of the list because a
			// handler may add objects.
			foreach (GameObject o in Scene.objects.ToArray()) o.SendMessage("OnFingerDown", e);
			Scene.Frame();
			break;
		case "enter":
			// Needs an active object named Player, which only the quiz scene makes.
			GameObject.Find(a[1]).SendMessage("OnTriggerEnter", GameObject.Find("Player").collider);
			Scene.Frame();
			break;
		case "wait":
			// Runs 0.02-second frames until the time reaches the given seconds, about 155 frames
			// for "wait 3.1".
			for (float t = 0; t < Number(a[1]); t += Time.deltaTime) Scene.Frame();
			break;
		case "show":
			// Rejoins the remaining words so that names with spaces, such as Main Camera, can be
			// shown.
			if (a.Length > 1) Show(GameObject.Find(string.Join(" ", a, 1, a.Length - 1)));
			else Show();
			break;
		default:
			Console.WriteLine(Commands);
			break;
		}
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same under any locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Commands give y from the top, as GUI rects do. Input counts from the bottom, so y 540
	/// becomes 60 on the 600-pixel screen.
	/// </summary>
	static void Point(string x, string y) { Input.mousePosition = new Vector3(Number(x), Screen.height - Number(y), 0); }

	// Presses on the object where the camera shows it and moves the pointer to (x, y) in ten frames.
	static void Drag(GameObject o, float x, float y) {
		Vector3 from = Camera.main.WorldToScreenPoint(o.transform.position);
		Input.mousePosition = new Vector3(from.x, from.y, 0);
		o.SendMessage("OnMouseDown", null);
		for (int i = 1; i <= 10; i++) {
			// Step i covers i tenths of the way, with the target y turned from top-based to
			// bottom-based as in Point.
			Vector2 p = new Vector2(from.x + (x - from.x) * i / 10, from.y + (Screen.height - y - from.y) * i / 10);
			Input.mousePosition = new Vector3(p.x, p.y, 0);
			o.SendMessage("OnMouseDrag", null);
			o.SendMessage("OnDrag", p);
			Scene.Frame();
		}
	}

	static void Show() {
		// Controls from the last frame's Repaint come first, then every object, hidden ones
		// included.
		foreach (string control in GUI.drawn) Console.WriteLine(control);
		foreach (GameObject o in Scene.objects)
			Console.WriteLine(o.name + (o.active ? "" : " (hidden)") + " at " + o.transform.position + " turned " + o.transform.eulerAngles);
	}

	static void Show(GameObject o) {
		foreach (Component c in o.components) {
			Behaviour b = c as Behaviour;
			string line = c.GetType().Name + (b == null ? "" : b.enabled ? " (enabled)" : " (disabled)");
			// Only public instance fields are listed, not properties, so a Transform shows
			// position and rotation, while a Behaviour's enabled appears only in the bracket.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				line += " " + f.Name + "=" + f.GetValue(c);
			}
			Console.WriteLine(line);
		}
	}
}
