using UnityEngine;

public class CLASH : MonoBehaviour {
    void Start()
    {
        
    }
	// Update is called once per frame
	void Update () {
        // Intensity swings between 4 and 5 around a 4.5 midpoint; 40 rad/s is roughly 6.4 cycles a
        // second.
        gameObject.GetComponent<Light>().intensity = 0.5f*Mathf.Sin(40f * Time.time) + 4.5f;
	}
}
