/*
 * Drives the main camera and the editing GUI. It orbits the target with the same hold-button math
 * as CameraOrbit and spawns prefabs from a scrolling row of 14 thumbnails. Mode buttons set static
 * fields on TBDragToMove and TBTwistToRotate, and a photo button captures the screen and shows it
 * in a browser popup. The static fields move, current and hideButtons are shared with Drag and
 * Introtext, which read or change them between frames.
 */
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour {
	private Matrix4x4 oldMatrix;
    private Matrix4x4 tMatrix;
	
	// GUI 
	public Vector2 refRes = new Vector2(800,600);
	public GUISkin Skin;
	
	// RENDER GUI BUTTONS
	public Vector2 scrollPosition = Vector2.zero;
    private Texture2D[] textures = new Texture2D[14];
	
	// RENDERS
	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 10.0f;
	public float ySpeed = 20.0f;
	public float yMinLimit = 10f;
	public float yMaxLimit = 80f;
	public float distanceMin = 5f;
	public float distanceMax = 5f;
	private float x = 0.0f;
	private float y = 0.0f;
	
	// INFORMACIONS GUI
	public GameObject informacija;
	
	private float GUIHorizontal;
	private float GUIVertical;
	public static bool rotate = false;
	public static bool move = false;
	private int i;
	private GameObject init;
	public static GameObject current;
	public static bool hideButtons = false;
	
	void Start () {
		if(Application.platform != RuntimePlatform.Android) {
		   Screen.SetResolution (800, 600, false);
		}
		// Static fields keep their value across scene loads, so Start clears hideButtons
		// explicitly.
		hideButtons = false;
		// Renders/i is the picture for Prefabs/i, spawned below.
		for (i = 0; i < textures.Length; i++) {
            textures[i] = (Texture2D)Resources.Load("Renders/" + i, typeof(Texture2D));
        }
		// TapRecognizer stays off until the help or delete button turns it on.
		GameObject.Find("Main Camera").GetComponent<TapRecognizer>().enabled = false;
		Skin = (GUISkin)Resources.Load("GUI/Skins/GUISkin", typeof(GUISkin));
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	void OnGUI () {
        GUI.skin = Skin;
		oldMatrix = GUI.matrix;
        tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1f * Screen.width) / refRes.x, (1f * Screen.height) / refRes.y, 1f));
        GUI.matrix = tMatrix;
		// While hideButtons is true, no buttons are drawn. During a snapshot this keeps them out of
		// the captured frame.
		if(!hideButtons) {
			Navigacija();
			Spalvos();
		}
		GUI.matrix = oldMatrix;
	}
	void Navigacija() {
		// The help button hides all buttons and shows informacija. Introtext clears hideButtons
		// again on the next finger down.
		if(GUI.Button(new Rect(refRes.x/2 + 320, 100, 69, 69), "", "klaustukas")) {
			hideButtons = true;
			informacija.active = true;
			GameObject.Find("Main Camera").GetComponent<TapRecognizer>().enabled = true;
		}
		// The delete button only enables TapRecognizer here.
		if(GUI.Button(new Rect(10, 10, 63, 60), "", "buttonDelete")) {
			GameObject.Find("Main Camera").GetComponent<TapRecognizer>().enabled = true;
		}
		if(GUI.Button(new Rect(10, 130, 87, 64), "", "buttonMoveX")) {
			// The plane's collider reaches every TBDragToMove through a static field, and move
			// also unlocks mouse dragging in Drag.
			TBDragToMove.DragPlaneCollider = GameObject.Find("Plane").GetComponent<BoxCollider>();
			move = true;
		}
		if(GUI.Button(new Rect(50, 190, 64, 87), "", "buttonMoveY")) {
			TBDragToMove.DragPlaneCollider = GameObject.Find("Plane2").GetComponent<BoxCollider>();
			move = true;
		}
		if(GUI.Button(new Rect(10, 320, 87, 64), "", "buttonRotateX")) {
			TBTwistToRotate.Axis = TBTwistToRotate.RotationAxis.X;
		}
		if(GUI.Button(new Rect(50, 380, 64, 87), "", "buttonRotateY")) {
			TBTwistToRotate.Axis = TBTwistToRotate.RotationAxis.Y;
		}
		// This repeats CameraOrbit's scheme: cleared on every Repaint and set again while a button
		// is held.
		if (Event.current.type == EventType.Repaint){
			GUIHorizontal = 0;
			GUIVertical = 0;
		}
        if (GUI.RepeatButton(new Rect(refRes.x - 90, refRes.y - 250, 51, 51), "", "UP"))
            GUIVertical = -1;
        if (GUI.RepeatButton(new Rect(refRes.x - 90, refRes.y - 150, 51, 51), "", "DOWN"))
			GUIVertical = 1;
        if (GUI.RepeatButton(new Rect(refRes.x - 120, refRes.y - 200, 51, 51), "", "LEFT"))
			GUIHorizontal = 1;
        if (GUI.RepeatButton(new Rect(refRes.x - 60, refRes.y - 200, 51, 51), "", "RIGHT"))
			GUIHorizontal = -1;
		// Back clears hideButtons 1.5 seconds later, restoring the buttons after the capture.
		if(GUI.Button(new Rect(refRes.x/2 + 320, 10, 68, 68), "", "buttonFoto")) {
			hideButtons = true;
			Debug.Log(hideButtons);
			StartCoroutine("UploadPNG");
			StartCoroutine("Back");
		}
		// Render images
		scrollPosition = GUI.BeginScrollView(new Rect(5, 500, 790, 100), scrollPosition, new Rect (5, 518, 1000, 80));
        for (i = 0; i < textures.Length; i++) {
            if (GUI.Button(new Rect(5 + i * 128 / 2, refRes.y - 64 - 10, 64, 64), textures[i])) {
					// Prefab i pairs with thumbnail i, loaded in Start from the same index.
					init = (GameObject)Instantiate(Resources.Load("Prefabs/" + i, typeof(GameObject)));
					init.collider.isTrigger = false;
					init.AddComponent<Rigidbody>();
					init.rigidbody.useGravity = true;
					// With drag and angular drag at 1000, the spawned body settles almost at once
					// under gravity instead of sliding or spinning.
					init.rigidbody.drag = 1000f;
					init.rigidbody.angularDrag = 1000f;
					init.rigidbody.mass = 0.1f;
					init.AddComponent<TBDragToMove>();
					init.AddComponent<TBTwistToRotate>();
					init.transform.position = new Vector3(0,0.7f,0);
				}
			}
        GUI.EndScrollView();
	}
	
	IEnumerator Back () {
		yield return new WaitForSeconds(1.5f);
		hideButtons = false;
	}
	
	
	IEnumerator UploadPNG() {
    // We should only read the screen buffer after rendering is complete
    yield return new WaitForEndOfFrame();

    int width = Screen.width;
    int height = Screen.height;

    // Create a texture the size of the screen, RGB24 format
    Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false);
    // Read screen contents into the texture
    tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
    tex.Apply();
   
    // Convert texture to PNG
    byte[] bytes = tex.EncodeToPNG();
    // The texture is destroyed right after encoding, and only the PNG bytes are kept.
    Destroy( tex );
	string base64image = System.Convert.ToBase64String(bytes);
	
	// The script opens an 850x650 popup centred on screen (left is screen.width/2 minus 425). It
	// writes a page whose only content is the capture as a base64 data URI. Doubled quotes in this
	// verbatim string become single quote characters.
	string js_popup_string = @"function popupwindow(url, title, w, h) {
  var left = (screen.width/2)-(w/2);
  var top = (screen.height/2)-(h/2);
  return window.open(url, title, 'toolbar=no, location=no, directories=no, status=no, menubar=yes, scrollbars=no, resizable=no, copyhistory=no, width='+w+', height='+h+', top='+top+', left='+left);
}
var popup = popupwindow('','Spausdinimas',850,650);
var tmp = popup.document;
tmp.write('<html><head><title>Spausdinimas</title>');
tmp.write('</head><body>');tmp.write('<img alt=""Lapas"" src=""data:image/png;base64," + base64image + @""" />');
tmp.write('</body></html>');
tmp.close();";

	// ExternalEval runs the script in the web page that hosts the player.
	Application.ExternalEval(js_popup_string);
	yield return new WaitForSeconds(0.1f);
}
	void LateUpdate () {
		if (target) {
			// This uses the same orbit math as CameraOrbit.LateUpdate: 1 degree of yaw per frame
			// at xSpeed 10 and distance 5, and 0.4 degrees of pitch at ySpeed 20.
			x += GUIHorizontal * xSpeed *  distance * 0.02f;
			y -= GUIVertical * ySpeed * 0.02f;
	       
			y = ClampAngle(y, yMinLimit, yMaxLimit);
	       
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
	       
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
	       
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	/// <summary>
	/// Like CameraOrbit.ClampAngle, it wraps by 360 only once, then clamps, so 370 becomes 10.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	void Spalvos() {
	}
}
