/*
 * Runs the ending scene. While it waits, the TextMesh prompt on this object blinks every pingTime
 * seconds; the first key press hides the prompt, plays two sounds and starts FadeLerp. FadeLerp is
 * one long timed script: it ramps fadeSprite between clear and white, swaps which scene objects
 * are active, and feeds lines, portraits and names into the shared textbox objects through
 * Speechbox. It then sends the three NPCs running out and back, rolls credits and returns control
 * to the protagonist. Start must run before the first key press, because Update plays the
 * AudioSources it caches.
 */
using UnityEngine;
using System.Collections;

public class StartButton : MonoBehaviour {
	
	
	/// <summary>
	/// Blink timer for Ping, in seconds since the last visibility toggle; FadeLerp uses its own
	/// local t instead.
	/// </summary>
	private float t;
	[SerializeField]
	private float pingTime;
	[SerializeField]
	private GameObject fadeSprite;
	[SerializeField]
	private GameObject clash;
	[SerializeField]
	private GameObject defeated;
	[SerializeField]
	private GameObject protag;
	[SerializeField]
	private GameObject credits;
	[SerializeField]
	private GameObject textbox;
	[SerializeField]
	private GameObject text;
	[SerializeField]
	private GameObject portrait;
	[SerializeField]
	private GameObject name;
	[SerializeField]
	private GameObject lizNPC;
	[SerializeField]
	private GameObject zebNPC;
	[SerializeField]
	private GameObject healoNPC;
	[SerializeField]
	private Sprite liz;
	[SerializeField]
	private Sprite zeb;
	[SerializeField]
	private Sprite healo;
	public AudioSource[] sounds;
	public AudioSource noise1;
	public AudioSource noise2;
	public AudioSource noise3;
	
	/// <summary>
	/// Lets the key press start the sequence once only; nothing sets it back to true.
	/// </summary>
	private bool onlyOnce = true;
	
	
	// Use this for initialization
	void Start () {
		// Needs at least three AudioSource components on this object, or sounds[2] throws; their
		// component order decides which source each noise field gets.
		sounds = GetComponents<AudioSource>();
		noise1 = sounds[0];
		noise2 = sounds[1];
		noise3 = sounds[2];
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Any key starts the sequence. On every other frame, including all later ones, Ping keeps
		// toggling the prompt's renderer, although its text is empty by then.
		if(Input.anyKeyDown && onlyOnce){
			onlyOnce = false;
			GetComponentInChildren<SpriteRenderer>().enabled = false;
			StartCoroutine(FadeLerp(0.5f));
			noise1.Play();
			noise2.Play();
			GetComponent<TextMesh>().text = string.Empty;
		}
		else{
			Ping();
		}
	
	}
		
	void Ping(){
		t += Time.deltaTime;
		// With pingTime 0.5, the prompt shows for half a second and then hides for half a second.
		// t is reset to 0 rather than reduced, so time past pingTime is dropped.
		if(t >= pingTime){
			t = 0;
			GetComponent<TextMesh>().renderer.enabled = !GetComponent<TextMesh>().renderer.enabled;
		}
	}
	
	public IEnumerator FadeLerp(float time){
		// This local t hides the blink field and carries across every fade loop below, so each
		// loop starts where the last one ended. It can overshoot 1 or drop below 0 by one frame's
		// step, which Color.Lerp clamps.
		float t = 0;
		while(t < 1){
			yield return null;
			// With time 0.5, t rises by twice deltaTime, so the fade to white takes about half a
			// second.
			t += Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Destroy(clash);
		defeated.SetActive(true);
		protag.SetActive(true);
		textbox.SetActive(true);
		
		yield return new WaitForSeconds(2.5f);
		textbox.SetActive(false);
			
		
		while(t > 0){
			yield return null;
			// This step divides by 1.5 and then multiplies by time. With time 0.5 it is a third of
			// deltaTime, so this fade back takes about 3 seconds.
			t -= Time.deltaTime/1.5f*time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		textbox.SetActive(false);
		yield return new WaitForSeconds(1);
		
		text.GetComponent<TextMesh>().text = "I... Can't believe this...";
		textbox.SetActive(true);
		text.GetComponent<Speechbox>().startTextBlip(true);
		
		yield return new WaitForSeconds(3.5f);
		
		text.GetComponent<TextMesh>().text = "You've... finally...";
		text.GetComponent<Speechbox>().startTextBlip(true);
		
		yield return new WaitForSeconds(1.5f);
		
		text.GetComponent<TextMesh>().text = "...vanquished me!";
		text.GetComponent<Speechbox>().startTextBlip(true);
		
		yield return new WaitForSeconds(3.5f);
		
		while(t < 1){
			yield return null;
			t += Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		text.GetComponent<TextMesh>().text = "ACK!";
		text.GetComponent<Speechbox>().startTextBlip(true);
		
		// Each cry gets a fresh random pitch between 0.5 and 0.8.
		noise3.pitch = Random.Range(0.5f,0.8f);
		noise3.Play();
		
		while(t > 0){
			yield return null;
			t -= Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		while(t < 1){
			yield return null;
			t += Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		text.GetComponent<TextMesh>().text = "*COUGH*";
		text.GetComponent<Speechbox>().startTextBlip(true);
		
		noise3.pitch = Random.Range(0.5f,0.8f);
		noise3.Play();
		
		while(t > 0){
			yield return null;
			t -= Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		while(t < 1){
			yield return null;
			t += Time.deltaTime/time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		text.GetComponent<TextMesh>().text = "W-WAUGHHHHH!!!";
		text.GetComponent<Speechbox>().startTextBlip(true);
		noise3.pitch = Random.Range(0.5f,0.8f);
		noise3.Play();
		
		// Replays noise3 four more times, 0.1 seconds apart, at the last pitch chosen; each Play
		// restarts the clip.
		yield return new WaitForSeconds(0.1f);
		noise3.Play();
		yield return new WaitForSeconds(0.1f);
		noise3.Play();
		yield return new WaitForSeconds(0.1f);
		noise3.Play();
		yield return new WaitForSeconds(0.1f);
		noise3.Play();
		
		defeated.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		textbox.SetActive(false);
		
		while(t > 0){
			yield return null;
			// The step is deltaTime/2*time, a quarter of deltaTime at time 0.5, so this fade lasts
			// about 4 seconds.
			t -= Time.deltaTime/2*time;
			fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.white, t);
		}
		
		yield return new WaitForSeconds(1.5f);
		
		lizNPC.SetActive(true);
		zebNPC.SetActive(true);
		healoNPC.SetActive(true);
		
		lizNPC.GetComponent<NPCRun>().direction = 1;
		zebNPC.GetComponent<NPCRun>().direction = 1;
		healoNPC.GetComponent<NPCRun>().direction = 1;
		
		lizNPC.GetComponent<NPCRun>().Run();
		zebNPC.GetComponent<NPCRun>().Run();
		healoNPC.GetComponent<NPCRun>().Run();
		
		protag.GetComponent<PlayerController>().Flip();
		
		yield return new WaitForSeconds(0.5f);
		
		textbox.SetActive(true);
		portrait.GetComponent<SpriteRenderer>().sprite = liz;
		name.GetComponent<TextMesh>().text = "Elizabeth:";
		text.GetComponent<TextMesh>().text = "Gartendo! We... We did it!";
		text.GetComponent<Speechbox>().startTextBlip(false);
		// The text AudioSource pitch tells the speakers apart: 1.2 for Elizabeth and 0.8 for
		// Zebulon. It is set just after each speaker's first blip starts.
		text.GetComponent<AudioSource>().pitch = 1.2f;
		yield return new WaitForSeconds(3.5f);
		text.GetComponent<TextMesh>().text = "It's... finally over.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		
		portrait.GetComponent<SpriteRenderer>().sprite = zeb;
		name.GetComponent<TextMesh>().text = "Zebulon:";
		text.GetComponent<TextMesh>().text = "We've fought so hard...";
		text.GetComponent<Speechbox>().startTextBlip(false);
		text.GetComponent<AudioSource>().pitch = 0.8f;
		yield return new WaitForSeconds(3.5f);
		text.GetComponent<TextMesh>().text = "...and come so far.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		text.GetComponent<TextMesh>().text = "His reign of terror...";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		text.GetComponent<TextMesh>().text = "...has come to an end.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		yield return new WaitForSeconds(3.5f);
		
		portrait.GetComponent<SpriteRenderer>().sprite = liz;
		name.GetComponent<TextMesh>().text = "Elizabeth:";
		text.GetComponent<TextMesh>().text = "Let's go home, Gartendo.";
		text.GetComponent<Speechbox>().startTextBlip(false);
		text.GetComponent<AudioSource>().pitch = 1.2f;
		yield return new WaitForSeconds(3.5f);
		
		textbox.SetActive(false);
		
		// For the exit, each NPC gets direction -1 and is flipped before Run is called again.
		lizNPC.GetComponent<NPCRun>().direction = -1;
		zebNPC.GetComponent<NPCRun>().direction = -1;
		healoNPC.GetComponent<NPCRun>().direction = -1;
		
		lizNPC.GetComponent<NPCRun>().Flip();
		zebNPC.GetComponent<NPCRun>().Flip();
		healoNPC.GetComponent<NPCRun>().Flip();
		
		lizNPC.GetComponent<NPCRun>().Run();
		zebNPC.GetComponent<NPCRun>().Run();
		healoNPC.GetComponent<NPCRun>().Run();
		
		yield return new WaitForSeconds(2.5f);
		
		// The NPCs are destroyed 2.5 seconds after they start running off.
		Destroy(lizNPC);
		Destroy(healoNPC);
		Destroy(zebNPC);
		
		// Credits and player control come only after every line and fade has finished.
		credits.GetComponent<CreditsCam>().RollCredits();
		
		protag.GetComponent<PlayerController>().giveAgency();
	}
}
