/*
 * Plays Zebulon's farewell when Talk is called, writing timed lines into the shared textbox, text,
 * name and portrait objects, then hides the textbox. The isTalking flag covers the whole run of
 * about 24.5 seconds, so Talk calls made during it are ignored.
 */
using UnityEngine;
using System.Collections;

public class ZebLeaving : MonoBehaviour {
	
	[SerializeField]
	private GameObject textbox;
	[SerializeField]
	private GameObject text;
	[SerializeField]
	private GameObject name;
	[SerializeField]
	private GameObject portrait;
	[SerializeField]
	private GameObject protag;
	[SerializeField]
	private Sprite faceThumb;
	
	private bool isTalking = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Called by name through SendMessage from TalkRadius while the player stays in range and
	/// presses the talk button.
	/// </summary>
	public void Talk(){
		if(!isTalking){
			StartCoroutine(startTalking());
		}
	}
	
	public IEnumerator startTalking(){
		isTalking = true;
		textbox.SetActive(true);
		text.GetComponent<TextMesh>().text = "Oh, Gartendo!";
		text.GetComponent<Speechbox>().startTextBlip(false);
		portrait.GetComponent<SpriteRenderer>().sprite = faceThumb;
		text.GetComponent<TextMesh>().text = string.Empty;
		yield return new WaitForSeconds(0.01f);
		name.GetComponent<TextMesh>().text = "Zebulon:";
		// Pitch 0.8 matches the pitch that StartButton's ending gives Zebulon.
		text.GetComponent<AudioSource>().pitch = 0.8f;
		textbox.SetActive(true);
		yield return new WaitForSeconds(3.5f);
		text.GetComponent<TextMesh>().text = "We couldn't have\ndone it...";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		textbox.SetActive(true);
		text.GetComponent<TextMesh>().text = "...without you.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		textbox.SetActive(true);
		text.GetComponent<TextMesh>().text = "But, at the same time...";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		textbox.SetActive(true);
		text.GetComponent<TextMesh>().text = "...it is done.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		textbox.SetActive(true);
		text.GetComponent<TextMesh>().text = "This is... farewell.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		// No startTextBlip call here, so the closing note appears all at once.
		text.GetComponent<TextMesh>().text = "*Zebulon has left\nthe party*";
		yield return new WaitForSeconds(3.5f);
		
		textbox.SetActive(false);
		// Cleared only at the end, so talking again later replays the whole farewell.
		isTalking = false;
		
	}
}
