/*
 * Plays a fixed farewell dialogue for the Heal-o-Mat character as one timed coroutine, writing
 * each line into a shared text mesh and letting its Speechbox type it out. Talk is the entry
 * point, and the isTalking flag blocks a second run until the whole sequence has finished and
 * hidden the textbox, after about 31.5 s of waits.
 */
using System.Collections;
using UnityEngine;

public class HealoLeaving : MonoBehaviour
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

        // The text must be set before startTextBlip, because TextBlip reads the mesh text when it
        // is called and types out that copy; clearing the mesh right after does not lose it.
        text.GetComponent<TextMesh>().text = "*WHIRR*";
        text.GetComponent<Speechbox>().startTextBlip(false);
        portrait.GetComponent<SpriteRenderer>().sprite = faceThumb;

        text.GetComponent<TextMesh>().text = string.Empty;

        yield return new WaitForSeconds(0.01f);
     
        name.GetComponent<TextMesh>().text = "Heal-o-Mat:";
        // Speechbox plays its AudioSource once per character, so raising the pitch here also
        // changes the blips of the line that is already being typed.
        text.GetComponent<AudioSource>().pitch = 1.8f;
        yield return new WaitForSeconds(3.5f);

        text.GetComponent<TextMesh>().text = "Oh, Gartendo! It's you.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "My dream has\nalways been...";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "...to run a shop like this.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "Now that our quest\nis over...";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "I can finally experience\nthat dream.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "Thank you, Gartendo. And...";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        text.GetComponent<TextMesh>().text = "...see you around.";
        text.GetComponent<Speechbox>().startTextBlip(false);
        yield return new WaitForSeconds(3.5f);

        textbox.SetActive(true);

        // The final line is set without startTextBlip, so it appears all at once and stays up for
        // 3.5 s before the textbox is hidden.
        text.GetComponent<TextMesh>().text = "*Heal-o-Mat has left\nthe party*";

        yield return new WaitForSeconds(3.5f);
        textbox.SetActive(false);
        

        isTalking = false;

       
    }
}
