/*
 * Runs the save station dialogue: a greeting, a save-or-erase prompt, then a branch chosen by the
 * player. Player movement is turned off through PlayerController after the greeting, and a
 * per-frame loop reads the horizontal axis to move the highlight until the talk button confirms.
 * Choosing save plays a short monologue and restarts the whole exchange, while choosing erase
 * plays another monologue and calls Application.Quit.
 */
using System.Collections;
using UnityEngine;

public class SaveIdol : MonoBehaviour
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
    private GameObject save;
    [SerializeField]
    private GameObject erase;

    [SerializeField]
    private GameObject savebutton;
    [SerializeField]
    private GameObject erasebutton;

    [SerializeField]
    private Sprite faceThumb;

    private bool isTalking;
    /// <summary>
    /// False means save and true means erase; it starts false, so save stays selected until the
    /// stick is pushed right.
    /// </summary>
    private bool option;
    /// <summary>
    /// Gates the choice loop; it is set false on confirm and must be reset to true before the next
    /// pass, or that loop would be skipped.
    /// </summary>
    private bool undecided = true;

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
       
        do
        {
            portrait.GetComponent<SpriteRenderer>().sprite = faceThumb;
            name.GetComponent<TextMesh>().text = "Save Station:";
            text.GetComponent<AudioSource>().pitch = 1.2f;

            text.GetComponent<TextMesh>().text = "Oh hey!";
            text.GetComponent<Speechbox>().startTextBlip(false);
            yield return new WaitForSeconds(2f);

            protag.GetComponent<PlayerController>().loseAgency();  

            text.GetComponent<TextMesh>().text = "Save your game?";
            text.GetComponent<Speechbox>().startTextBlip(false);
            yield return new WaitForSeconds(1.5f);

            save.SetActive(true);
            erase.SetActive(true);
            savebutton.SetActive(true);

            // Runs once per frame through the yield at its end; an axis value of exactly 0 changes
            // nothing, so the last selection stays.
            while (undecided)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    option = false;
                    erasebutton.SetActive(false);
                    savebutton.SetActive(true);
                }
                else if (Input.GetAxis("Horizontal") > 0)
                {
                    option = true;
                    erasebutton.SetActive(true);
                    savebutton.SetActive(false);
                }
                if (Input.GetButtonDown("TalkButton"))
                {
                    undecided = false;
                }

                yield return null;

            }

            if (!option)
            {
                text.GetComponent<TextMesh>().text = "What are you\nsaving for?";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);

                text.GetComponent<TextMesh>().text = "Your quest is\ndone.";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);

                text.GetComponent<TextMesh>().text = "Your party has\nsplit.";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);

                text.GetComponent<TextMesh>().text = "There is nothing\nleft to do.";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);
                // Resetting here lets the next pass show the prompt again; option is still false,
                // so the do loop repeats from the greeting.
                undecided = true;
            }

            if (option)
            {
                text.GetComponent<TextMesh>().text = "Erase? You seek\nto start again?";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);

                text.GetComponent<TextMesh>().text = "To start...";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);

                text.GetComponent<TextMesh>().text = "...from the beginning...";
                text.GetComponent<Speechbox>().startTextBlip(false);
                yield return new WaitForSeconds(3.5f);
                // Application.Quit ends a built player but does nothing in the editor; option is
                // true, so the do loop ends either way.
                Application.Quit();
            }

        } while (!option);
    }
}
