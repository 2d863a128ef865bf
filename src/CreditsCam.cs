/*
 * Fills the credits stats with random figures at start. When RollCredits is called, it scrolls
 * this object from the top marker to the bottom marker, fades the top marker's renderers out and
 * loads the Town scene. The two coroutines run as a chain: MoveLerp starts FadeLerp when it
 * finishes, and FadeLerp ends with the scene load.
 */
using UnityEngine;
using System.Collections;

public class CreditsCam : MonoBehaviour {

    [SerializeField]
    private GameObject top;
    [SerializeField]
    private GameObject bottom;
    [SerializeField]
    private GameObject timePlayed;
    [SerializeField]
    private GameObject expEarned;
    [SerializeField]
    private GameObject bKilled;
    [SerializeField]
    private GameObject bLib;
    [SerializeField]
    private GameObject ducatsEarned;

    private int hours;
    private int minutes;
    private int bKills;
    private int bLibs;
    private int ducats;
    private int exp;

	// Use this for initialization
	void Start () {
        // Random.Range with int arguments excludes the upper bound, so hours runs from 67 to 82,
        // minutes from 11 to 58 and bLibs from 0 to 2.
        hours = Random.Range(67, 83);
        minutes = Random.Range(11, 59);
        exp = Random.Range(1000000, 2367490);
        bKills = Random.Range(10241, 35466);
        bLibs = Random.Range(0, 3);
        ducats = Random.Range(100000, 236749);
        // Minutes has a floor of 11, so it always prints as two digits, for example 70 and 11 give
        // "70:11".
        timePlayed.GetComponent<TextMesh>().text = hours + ":" + minutes;
        expEarned.GetComponent<TextMesh>().text = exp.ToString();
        ducatsEarned.GetComponent<TextMesh>().text = ducats.ToString();
        bKilled.GetComponent<TextMesh>().text = bKills.ToString();
        bLib.GetComponent<TextMesh>().text = bLibs.ToString();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
	}

    public void RollCredits()
    {
        GetComponent<AudioSource>().Play();
        StartCoroutine(MoveLerp(53f));
    }

    public IEnumerator MoveLerp(float time)
    {
        float t=0;

        while (t < 1) 
        {
            yield return null;

            // Dividing by time turns t into the elapsed fraction, so after 26.5 s of frames t
            // reaches 0.5 and the object sits halfway; t can overshoot 1 on the last frame, which
            // Vector3.Lerp clamps.
            t += Time.deltaTime / time;
            this.gameObject.transform.position = Vector3.Lerp(top.transform.position,bottom.transform.position,t);
        }

        yield return new WaitForSeconds(5f);

        StartCoroutine(FadeLerp(2.5f));
        
    }

    public IEnumerator FadeLerp(float time)
    {
        float t = 0;

        while (t < 1)
        {
            yield return null;

            t += Time.deltaTime / time;
            foreach (Renderer r in top.GetComponentsInChildren<Renderer>())
            {
                r.material.color = Color.Lerp(Color.white, Color.clear, t);
            }
        }

        yield return new WaitForSeconds(.5f);

        Application.LoadLevel("Town");
    }
}
