/*
 * Types a TextMesh's text out one character at a time with a sound per character, and can shake
 * the box vertically while a drama line plays. Start runs one pass on whatever text the mesh holds
 * at load.
 */
using System.Collections;
using UnityEngine;

public class Speechbox : MonoBehaviour
{
    private string originalMessage;
    private string letterwiseMessage;


    private float ypos;

    private bool dramaStatus;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(TextBlip(true));
        ypos = transform.position.y;
    }

    // Update is called once per frame
    private void Update()
    {
        if (dramaStatus)
        {
            // The offset is at most 0.05 units around the y recorded in Start and oscillates at 75
            // radians per second.
            transform.position = new Vector3(transform.position.x, ypos + 0.05f * Mathf.Sin(75f * Time.time), transform.position.z);
        }
    }

    public void startTextBlip(bool drama)
    {
        StartCoroutine(TextBlip(drama));
    }

    public IEnumerator TextBlip(bool drama)
    {
        dramaStatus = drama;

        originalMessage = string.Empty;
        letterwiseMessage = string.Empty;
        originalMessage = GetComponent<TextMesh>().text;
        GetComponent<TextMesh>().text = string.Empty;
        int charCount = 0;

        yield return new WaitForSeconds(0.2f);

        while (charCount < originalMessage.Length)
        {
            yield return null;
            GetComponent<AudioSource>().Play();
            letterwiseMessage += originalMessage.Substring(charCount, 1);
            charCount++;
            Debug.Log(letterwiseMessage);

            GetComponent<TextMesh>().text = letterwiseMessage;

            // Each character costs one frame plus 0.025 s, so at 60 fps "Oh hey!" (7 characters)
            // takes about 0.2 + 7 × 0.042 ≈ 0.49 s; an empty message ends right after the 0.2 s
            // wait.
            yield return new WaitForSeconds(0.025f);
        }
    }
}
