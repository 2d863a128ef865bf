using UnityEngine;

/// <summary>
/// Shows a talk prompt while inside a character's "TalkRadius" trigger, and sends "Talk" to that
/// character when the talk button is pressed.
/// </summary>
public class TalkRadius : MonoBehaviour {
	
	private bool canTalk;
	private bool talk;
	[SerializeField]
	private GameObject talkHelper;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetButtonDown is true for one frame only, so the press is kept for the next physics step.
		if(Input.GetButtonDown("TalkButton") && canTalk)
			talk = true;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag.Equals("TalkRadius")){
			canTalk = true;
			talkHelper.GetComponent<TextMesh>().renderer.enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.tag.Equals("TalkRadius")){
			canTalk = false;
			talk = false;
			talkHelper.GetComponent<TextMesh>().renderer.enabled = false;
		}
	}
	
	void OnTriggerStay(Collider other){
		if(talk && canTalk && other.tag.Equals("TalkRadius")){
			talk = false;
			other.gameObject.SendMessage("Talk");
		}
	}
}
