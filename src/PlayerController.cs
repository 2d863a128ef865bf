using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

    [HideInInspector]
    public bool facingRight = true;	

    private Animator anim;

    public GameObject bodySprite;

    [SerializeField]
    private float speedDampener;

    [SerializeField]
    private bool hasAgency;

    [SerializeField]
    private GameObject fadeSprite;

    [SerializeField]
    private GameObject killBox;

    private bool slash;
    

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}

    void Update()
    {
        // GetButtonDown is true for one frame only, so the press is kept for the next physics step.
        if (Input.GetButtonDown("Slash"))
            slash = true;
    }

    void FixedUpdate()
    {
        if (hasAgency)
         {    
            // Idle is set true every physics step while control is enabled.
            anim.SetBool("Idle", true);

	        // Cache the horizontal input.
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");
             anim.SetBool("Slash", slash);
             if (slash)
             {
                // Sound plays only when a slash starts, not on a press during a slash already in
                // progress.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("protag_slash"))
                {
                    GetComponent<AudioSource>().Play();
                }    
             }
             // While the slash animation plays the player cannot move and the kill box is live.
             if (!anim.GetCurrentAnimatorStateInfo(0).IsName("protag_slash"))
             {
                // Speed is the sum of both axis magnitudes, so diagonal input reads up to 2.
                anim.SetFloat("Speed", Mathf.Abs(h) + Mathf.Abs(v));
                Move(h, v);
                killBox.SetActive(false);
             }
             else
             {
                killBox.SetActive(true);
             }

	        // If the input is moving the player right and the player is facing left...
            if (h > 0 && !facingRight)
		        // ... flip the player.
		        Flip();
		        // Otherwise if the input is moving the player left and the player is facing right...
	        else if(h < 0 && facingRight)
		        // ... flip the player.
                Flip();
        }
        slash = false;
    }

    public void giveAgency()
    {
        hasAgency = true;
    }

    public void loseAgency()
    {
        hasAgency = false;
    }

    public void Move(float offset, float offsetZ)
    {
        // speedDampener scales the step per physics tick; y never changes, so movement stays on
        // the x/z plane.
        bodySprite.transform.position = new Vector3(bodySprite.transform.position.x + (speedDampener * offset), bodySprite.transform.position.y, bodySprite.transform.position.z + (speedDampener * offsetZ));
    }


    public void Flip()
    {
        // Switch the way the player is labelled as facing.
        facingRight = !facingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = bodySprite.transform.localScale;
        theScale.x *= -1;
        bodySprite.transform.localScale = theScale;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag.Equals("FadeTrigger"))
        {
            // Entering the trigger again starts a further overlapping fade.
            StartCoroutine(fadeOut(3.5f));
        }
    }

    public IEnumerator fadeOut(float time)
    {
        float t = 0;

        while (t < 1) 
        {
            yield return null;

            t += Time.deltaTime / time;

            // The fade ends fully black; Lerp clamps t past 1.
            fadeSprite.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, Color.black, t);
        }

        // Control is removed only after the screen is black.
        hasAgency = false;
    }
	
}
