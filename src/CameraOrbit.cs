/*
 * Orbits this object's transform around target using four on-screen hold buttons laid out in an
 * 800x600 reference space. OnGUI turns held buttons into a direction in GUIHorizontal and
 * GUIVertical. LateUpdate reads that direction each frame to step the yaw x and pitch y, then
 * places the camera distance units behind the target. Start seeds x and y from the starting
 * rotation.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour {
	
	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 10.0f;
	public float ySpeed = 20.0f;
	public float yMinLimit = 10f;
	public float yMaxLimit = 80f;
	public float distanceMin = 5f;
	public float distanceMax = 5f;
	
	// GUI
	public GUISkin Skin;
	public Vector2 refRes = new Vector2(800,600);
	private float GUIHorizontal;
	private float GUIVertical;
	private float x = 0.0f;
	private float y = 0.0f;
	private Matrix4x4 oldMatrix;
    private Matrix4x4 tMatrix;

	// Use this for initialization
	void Start () {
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
        // Scales the GUI so that rects written for refRes fill the real screen; at 1600x1200 every
        // coordinate is doubled.
        tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1f * Screen.width) / refRes.x, (1f * Screen.height) / refRes.y, 1f));
        GUI.matrix = tMatrix;

		// The direction is cleared at each Repaint pass and set again by any held button, so
		// releasing a button stops the orbit.
		if (Event.current.type == EventType.Repaint){
			GUIHorizontal = 0;
			GUIVertical = 0;
		}
        if (GUI.RepeatButton(new Rect(refRes.x - 90, refRes.y - 220, 64.375f, 58.4375f), "", "UP"))
            GUIVertical = -1;
        if (GUI.RepeatButton(new Rect(refRes.x - 90, refRes.y - 120, 64.375f, 58.4375f), "", "DOWN"))
			GUIVertical = 1;
        if (GUI.RepeatButton(new Rect(refRes.x - 120, refRes.y - 170, 64.375f, 58.4375f), "", "LEFT"))
			GUIHorizontal = 1;
        if (GUI.RepeatButton(new Rect(refRes.x - 60, refRes.y - 170, 64.375f, 58.4375f), "", "RIGHT"))
			GUIHorizontal = -1;
        GUI.matrix = oldMatrix;
	}
	void LateUpdate () {
		if (target) {
			// Yaw speed grows with distance. With xSpeed 10 and distance 5, a held button adds 1
			// degree per frame, while pitch moves 0.4 degrees at ySpeed 20.
			x += GUIHorizontal * xSpeed *  distance * 0.02f;
			y -= GUIVertical * ySpeed * 0.02f;
	       
			y = ClampAngle(y, yMinLimit, yMaxLimit);
	       
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// With distanceMin and distanceMax both 5 by default, the scroll wheel has no effect
			// until those limits are set apart.
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
	       
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
	       
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	/// <summary>
	/// Wraps by 360 only once before clamping, so 370 becomes 10 and -400 becomes -40, which then
	/// clamps to min.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
