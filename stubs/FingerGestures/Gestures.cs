// Stand-in for the touch-gesture plug-in's four types that the scripts use, written from their
// callers. The host's part sends OnFingerDown, OnDrag and OnTwist.
using UnityEngine;
using N = System.Numerics;

public class FingerDownEvent {
	public GameObject Selection;
}

public class TapRecognizer : MonoBehaviour {
}

public class TBDragToMove : MonoBehaviour {
	public static Collider DragPlaneCollider;

	// Moves this object to where the pointer's ray (screen pixels from the bottom-left) meets the
	// plane through DragPlaneCollider, facing its up. No plane chosen: it stays.
	void OnDrag(Vector2 pointer) {
		if (!DragPlaneCollider) return;
		N.Vector3 eye = Camera.main.transform.position.Sys;
		N.Vector3 ray = Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, 1)).Sys - eye;
		N.Vector3 up = (DragPlaneCollider.transform.rotation * new Vector3(0, 1, 0)).Sys;
		float t = N.Vector3.Dot(DragPlaneCollider.transform.position.Sys - eye, up) / N.Vector3.Dot(ray, up);
		transform.position = Vector3.From(eye + ray * t);
	}
}

public class TBTwistToRotate : MonoBehaviour {
	public enum RotationAxis { X, Y }
	public static RotationAxis Axis;

	// A twist of that many degrees turns this object about the world axis Axis.
	void OnTwist(float degrees) {
		N.Vector3 axis = Axis == RotationAxis.X ? N.Vector3.UnitX : N.Vector3.UnitY;
		transform.rotation = new Quaternion(N.Quaternion.CreateFromAxisAngle(axis, degrees * Quaternion.Deg) * transform.rotation.q);
	}
}
