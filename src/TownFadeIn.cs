/*
 * Fades this sprite from black to clear over 3.5 seconds as the scene starts, giving the
 * protagonist control at the first step.
 */
using UnityEngine;
using System.Collections;

public class TownFadeIn : MonoBehaviour {
	
	[SerializeField]
	private GameObject protag;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(fadeIn(3.5f));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator fadeIn(float time){
		protag.GetComponent<PlayerController>().giveAgency();
		float t = 0;
		while(t < 1){
			yield return null;
			t += Time.deltaTime/time;
			GetComponent<SpriteRenderer>().color = Color.Lerp(Color.black, Color.clear, t);
		}
	}
}
