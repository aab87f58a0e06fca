/*
 * Plays sound when a Player-tagged collider enters this trigger and shows tekst as a subtitle
 * while it plays. Once the clip's length has passed, it offers guicount answer buttons. Clicking
 * the button numbered rightOne removes this component, and its whole GUI with it.
 */
using UnityEngine;
using System.Collections;

public class InitGUI : MonoBehaviour {
	
	private Vector2 refRes = new Vector2(960,540);
	public GUISkin Skin;
	public AudioClip sound;
	public string tekst;
	public int guicount;
	public string[] Answers = new string[10];
	public bool EnableGUI = false;
	public int rightOne;
	
	void Start () {
		Skin = (GUISkin)Resources.Load("GUI/Skins/GUISkin", typeof(GUISkin));
		if(!gameObject.GetComponent<AudioSource>()) {
			gameObject.AddComponent("AudioSource");
		}
	}
	
	void OnGUI() {
        GUI.skin = Skin;
		Matrix4x4 oldMatrix = GUI.matrix;
        Matrix4x4 tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1f * Screen.width) / refRes.x, (1f * Screen.height) / refRes.y, 1f));
        GUI.matrix = tMatrix;
		if(gameObject.audio.isPlaying){
			GUI.Label(new Rect(refRes.x/2 - 334, 420, 668, 305), tekst, "Titrai");
		}
		if(EnableGUI == true) {
			for(int i = 0; i < guicount; i++) {
				// Buttons are 120 wide and centred by integer halving. With guicount 3, guicount/2
				// is 1, so the left edges are 370, 490 and 610.
				if(GUI.Button(new Rect(refRes.x/2 + 120*(i - guicount/2) + 10, refRes.y - 90, 120, 30), Answers[i], "buttonLeft")) {
					// rightOne counts from 1, so rightOne 2 matches the second button. Other
					// buttons do nothing when clicked.
					if(i == rightOne - 1){
						Debug.Log("Teisingai");
						Destroy(this);	
					}
				}
			}
		}
		GUI.matrix = oldMatrix;
	}
	void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player") {
			gameObject.audio.clip = sound;
			gameObject.audio.Play();
			StartCoroutine(WaitForAnswers());
		}
	}
	IEnumerator WaitForAnswers() {
		// Waits exactly the clip's length, so the answers appear as the sound ends.
		yield return new WaitForSeconds(gameObject.audio.clip.length);
		EnableGUI = true;
	}
	
}
