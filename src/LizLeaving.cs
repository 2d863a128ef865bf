/*
 * Runs Elizabeth's farewell as one timed coroutine that writes lines into the shared text mesh for
 * its Speechbox to type out, with isTalking stopping Talk from starting it twice; the waits add up
 * to about 17.5 s before the textbox is hidden.
 */
using System.Collections;
using UnityEngine;

public class LizLeaving : MonoBehaviour
{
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

    private bool isTalking;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void Talk()
    {
        if (!isTalking) StartCoroutine(startTalking());
    }

    public IEnumerator startTalking()
    {
        isTalking = true;

        textbox.SetActive(true);

        

        text.GetComponent<TextMesh>().text = "HURRAH! Dramatos is slain!";
        text.GetComponent<Speechbox>().startTextBlip(false);

        // Clearing here is harmless because startTextBlip has already copied the first line; the
        // speaker name, portrait and pitch 1.2 are set while that line types.
        text.GetComponent<TextMesh>().text = string.Empty;
        portrait.GetComponent<SpriteRenderer>().sprite = faceThumb;

        yield return new WaitForSeconds(0.01f);

        name.GetComponent<TextMesh>().text = "Elizabeth:";
        text.GetComponent<AudioSource>().pitch = 1.2f;
        yield return new WaitForSeconds(3.5f);

        text.GetComponent<TextMesh>().text = "But, that means\nthat our alliance...";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "...has run its course.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "Goodbye, Gartendo.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);
        
        // The closing notice is shown whole, without startTextBlip, for 3.5 s before the box
        // closes.
        text.GetComponent<TextMesh>().text = "*Elizabeth has left\nthe party*";

        yield return new WaitForSeconds(3.5f);
        textbox.SetActive(false);
        

        isTalking = false;

       
    }

}
