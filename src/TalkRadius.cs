using UnityEngine;

/// <summary>
/// Shows a talk prompt while inside a character's "TalkRadius" trigger, and sends "Talk" to that
/// character when the talk button is pressed.
/// </summary>
public class TalkRadius : MonoBehaviour {
	
	private bool canTalk;
	[SerializeField]
	private GameObject talkHelper;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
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
			talkHelper.GetComponent<TextMesh>().renderer.enabled = false;
		}
	}
	
	void OnTriggerStay(Collider other){
		// GetButtonDown is true for one frame only, and this check runs once per overlapping
		// collider per physics step, so a press can be missed.
		if(Input.GetButtonDown("TalkButton") && canTalk && other.tag.Equals("TalkRadius")){
			other.gameObject.SendMessage("Talk");
		}
	}
}
