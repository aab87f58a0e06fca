using UnityEngine;

public class Introtext : MonoBehaviour {
	
	public GameObject fingerDownObject;
	
	/// <summary>
	/// Any finger down hides fingerDownObject if it was the one touched. It also turns Main back on
	/// and clears hideButtons so Main's buttons return.
	/// </summary>
	void OnFingerDown(FingerDownEvent e){
		if(e.Selection == fingerDownObject){
			fingerDownObject.active = false;
		}
		if(GameObject.Find("Main Camera").GetComponent<Main>().enabled == false) {
			GameObject.Find("Main Camera").GetComponent<Main>().enabled = true;
		}
		Main.hideButtons = false;
	}
}
