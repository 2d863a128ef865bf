using UnityEngine;

/// <summary>
/// Hides the wall and door while any collider is inside the trigger; any collider counts, not only
/// the player.
/// </summary>
public class WallHider : MonoBehaviour {
	
	[SerializeField]
	private GameObject wallToHide;
	[SerializeField]
	private GameObject doorToHide;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other){
		wallToHide.SetActive(false);
		doorToHide.SetActive(false);
	}
	/// <summary>
	/// Leaving the trigger shows both again, even if another collider is still inside.
	/// </summary>
	void OnTriggerExit(Collider other){
		wallToHide.SetActive(true);
		doorToHide.SetActive(true);
	}
}
