using UnityEngine;

/// <summary>
/// Has no behavior; the fade is done in PlayerController.fadeOut.
/// </summary>
public class ScreenFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
