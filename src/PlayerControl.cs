using UnityEngine;


public class PlayerControl : MonoBehaviour
{
	[HideInInspector]
	public bool facingRight = true;			// For determining which way the player is currently facing.
	[HideInInspector]
	public bool jump = false;				// Condition for whether the player should jump.

	public float moveForce = 365f;			// Amount of force added to move the player left and right.
	public float maxSpeed = 1.5f;				// The fastest the player can travel in the x axis.
	public float jumpForce = 1000f;			// Amount of force added when the player jumps.

    public Rigidbody2D body;

    public GameObject bodySprite;

    public GameObject spawner;

	private Transform groundCheck;
	private Transform landAnimCheck;
	private bool grounded = false;
	private bool beginLandAnim = false;
    private Animator anim;

    private AudioSource jumpAudio;
    private AudioSource jumpBigAudio;
    private AudioSource useAudio;

	void Start ()
	{
		
	}

	void Awake()
	{
		// Setting up references.
        anim = GetComponent<Animator>();
		groundCheck = transform.Find("groundCheck");
		landAnimCheck = transform.Find("landAnimCheck");
		useAudio = GetComponent<AudioSource>();
	}


	void Update()
	{
		// The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground")); 
		// A second, separate check point lets the landing animation begin before actual contact.
		beginLandAnim = Physics2D.Linecast(transform.position, landAnimCheck.position, 1 << LayerMask.NameToLayer("Ground")); 

		// If the jump button is pressed and the player is grounded then the player should jump.
		if(Input.GetButtonDown("Jump") && grounded)
			jump = true;
		if(beginLandAnim)
		{
			anim.SetBool("LandBool", true);
		}
		else
		{
			anim.SetBool("LandBool", false);
		}
	}

	
	void FixedUpdate ()
	{
		// Cache the horizontal input.
		float h = Input.GetAxis("Horizontal");

		anim.SetFloat("Speed", Mathf.Abs(h));
		// rigidbody2D is the legacy shortcut property, not the body field.
		anim.SetFloat("V Speed", rigidbody2D.velocity.y);

		// If the player is changing direction or hasn't reached maxSpeed yet...
		if(h * rigidbody2D.velocity.x < maxSpeed)
			// ... add a force to the player.
			rigidbody2D.AddForce(Vector2.right * h * moveForce);

		// If the player's horizontal velocity is greater than the maxSpeed...
		if(Mathf.Abs(rigidbody2D.velocity.x) > maxSpeed)
			// ... set the player's velocity to the maxSpeed in the x axis.
			rigidbody2D.velocity = new Vector2(Mathf.Sign(rigidbody2D.velocity.x) * maxSpeed, rigidbody2D.velocity.y);

		// If the input is moving the player right and the player is facing left...
		if(h > 0 && !facingRight)
			// ... flip the player.
			Flip();
			// Otherwise if the input is moving the player left and the player is facing right...
		else if(h < 0 && facingRight)
			// ... flip the player.
			Flip();
        if(jump)
        {
            anim.SetTrigger("Jump");
			rigidbody2D.AddForce(new Vector2(0f, jumpForce));
            useAudio.Play();
			jump = false;
        }
	}
	
	void Flip ()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = bodySprite.transform.localScale;
		// Flipping bodySprite instead of the root keeps the ground-check children unmirrored.
		theScale.x *= -1;
		bodySprite.transform.localScale = theScale;
	}
}
