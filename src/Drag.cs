/*
 * Lets the mouse drag this object over the ground while Main.move is set, keeping its height. Once
 * it leaves a fixed x/z box, it is pulled back toward the origin. OnMouseDown records a screen
 * depth and grab offset that OnMouseDrag reuses for every later drag event. Three on-screen
 * buttons snap the object's height to fixed values without touching x or z.
 */
using UnityEngine;

public class Drag : MonoBehaviour {
	
	public Vector2 refRes = new Vector2(800,600);
	public GUISkin Skin;
	
	private Matrix4x4 oldMatrix;
    private Matrix4x4 tMatrix;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 scanPos;
	private float ypradine = 0;
	private bool dragging = false;
	// Use this for initialization
	void Start () {
		Skin = (GUISkin)Resources.Load("GUI/Skins/GUISkin", typeof(GUISkin));
	}
	
	void OnMouseDown() {
		// Halves z before projecting, and OnMouseDrag doubles z back. With z at 2, an unmoved
		// mouse gives 1 here and 2 again after the drag.
		scanPos = gameObject.transform.position - new Vector3(0,0,gameObject.transform.position.z / 2);
		screenPoint = Camera.main.WorldToScreenPoint(scanPos);
		// The offset keeps the grabbed point under the cursor instead of snapping the object's
		// centre to it.
		offset = scanPos - (Camera.main.ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)));
		dragging = true;
	}
	
	void OnMouseDrag() {
		// Publishes this object through Main's static field, so the last dragged object is the
		// shared selection.
		Main.current = gameObject;
		if(Main.current.transform.position.x > -3.25056f && Main.current.transform.position.x < 3.275469f && Main.current.transform.position.z < 2.889096f && Main.current.transform.position.z > -3.205758f) {
			if(Main.move && dragging) {
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			// Only x and z follow the mouse. y is kept, so a height chosen with the buttons
			// survives dragging.
			transform.position = new Vector3(curPosition.x, gameObject.transform.position.y, curPosition.z * 2); 
			}
		}
		else {
			// Outside the bounds, the object moves toward (0, y, 0) at 2 units per second.
			// Clearing dragging stops following until the next mouse down.
			Main.current.transform.position = Vector3.MoveTowards(Main.current.transform.position, new Vector3(0,Main.current.transform.position.y,0), Time.deltaTime * 2);
			dragging = false;
		}
	}
	void OnGUI () {
        GUI.skin = Skin;
		oldMatrix = GUI.matrix;
        tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1f * Screen.width) / refRes.x, (1f * Screen.height) / refRes.y, 1f));
        GUI.matrix = tMatrix;
		// Each button rebuilds the position from the current x and z and changes only the height.
		if(GUI.Button(new Rect(60, 300, 64.375f, 58.4375f), "", "ColorPurple")) {
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.784f,gameObject.transform.position.z);
		}
		if(GUI.Button(new Rect(60, 360, 64.375f, 58.4375f), "", "ColorPurple")) {
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.3852122f,gameObject.transform.position.z);
		}
		if(GUI.Button(new Rect(60, 480, 64.375f, 58.4375f), "", "ColorPurple")) {
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.001f,gameObject.transform.position.z);
		}
		GUI.matrix = oldMatrix;
	}
}
