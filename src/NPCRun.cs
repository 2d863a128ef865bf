using UnityEngine;
using System.Collections;

/// <summary>
/// A companion in the ending: runs along x in direction for runTime seconds, then stands still.
/// </summary>
public class NPCRun : MonoBehaviour {
	
	public int direction;
	[SerializeField]
	private float speed;
	[SerializeField]
	private float runTime;
	
	public void Run(){
		StartCoroutine(RunLerp(runTime));
	}
	
	public IEnumerator RunLerp(float time){
		float t = 0;
		while(t < 1){
			yield return null;
			t += Time.deltaTime/time;
			transform.position = new Vector3(transform.position.x + direction*speed*Time.deltaTime, transform.position.y, transform.position.z);
		}
	}
	
	public void Flip(){
		// Multiply the x local scale by -1, as PlayerController.Flip does.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
