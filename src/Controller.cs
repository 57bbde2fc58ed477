using UnityEngine;
using System.Collections;

public class Controller : MonoBehaviour 
{

	public float speed = 2;
	public float jumpPower = 2;

	bool onFloor;
	bool onPlatform;

	//COLLECTIBLE STUFF
	public int pieces;
	public float pieceScaleFactor = 0.01f;
	public GameObject glowAffect;

	//SOUND EFFECT FOR DEATH
	public AudioSource deathSound;

	//MUSIC
	public int currentSound;
	public AudioSource[] backroundSound;

	public float soundFader = 1;

	float peiceScaleStart;
	float scaler;

	bool playAgain;

	Vector3 startPosition;

	public virtual void Start ()
	{
		StartCoroutine( PlaySound() );

		startPosition = this.gameObject.transform.position;
		peiceScaleStart = glowAffect.transform.localScale.x;
		((SpriteRenderer)glowAffect.GetComponent(typeof(SpriteRenderer))).enabled = true;

	}

	public virtual void Update () 
	{
		//player movement
		if (Input.GetKey (KeyCode.RightArrow)) 
		{
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x + (speed * Time.deltaTime), this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		}

		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x - (speed * Time.deltaTime), this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		}

		//jump (yea, im using the spacebr to jump)
		if (Input.GetKeyDown (KeyCode.Space)) 
		{
			//only jump if on the platform or the floor (no flying jerk)
			if (onFloor || onPlatform)
			{
				this.gameObject.rigidbody2D.velocity = new Vector2 (this.gameObject.rigidbody2D.velocity.x, this.gameObject.rigidbody2D.velocity.y + jumpPower);
				StartCoroutine(((Anim)this.gameObject.GetComponent(typeof(Anim))).Animate());
			}
		}

		//cheat key
		if (Input.GetKey (KeyCode.X)) 
		{
			OnDeath ();
		}

		//increases the size of the glow affect behind the player depending on how many piceces you have
		scaler = Mathf.Lerp (scaler, pieces, 5 * Time.deltaTime);
		// The glow grows with the square of the pieces held, e.g. with a pieceScaleFactor of 0.01,
		// six pieces add 6*3*0.01 = 0.18 to the starting scale.
		float scaleFactor = (scaler * (scaler / 2)) * pieceScaleFactor + peiceScaleStart;

		// Set the x scale to the scale factor
		glowAffect.transform.localScale = new Vector3(scaleFactor, glowAffect.transform.localScale.y, glowAffect.transform.localScale.z);
		// Set the y scale to the scale factor
		scaleFactor = (scaler * (scaler / 2)) * pieceScaleFactor + peiceScaleStart;
		glowAffect.transform.localScale = new Vector3(glowAffect.transform.localScale.x, scaleFactor, glowAffect.transform.localScale.z);

		//musc stops when the song is over, so play the song again when its done
		if (playAgain)
			StartCoroutine( PlaySound() );

		//nextlevel
		if (pieces == 6)
			StartCoroutine(EndLevel());
	}

	/// <summary>
	/// Update starts this every frame while pieces is 6, so several copies wait at once until one
	/// resets pieces and loads the title scene.
	/// </summary>
	public virtual IEnumerator EndLevel()
	{
		yield return new WaitForSeconds(5);
		
		pieces = 0;

		// Waits one more frame after resetting pieces before loading scene 0.
		yield return new WaitForSeconds(0);
		Application.LoadLevel(0);
	}

	public virtual IEnumerator PlaySound()
	{
		Debug.Log("start");

		// Cleared first so Update does not start a second copy while this song is still playing.
		playAgain = false;

		//play current sound
		backroundSound[currentSound].Play ();
		AudioSource sound = backroundSound [currentSound];
		while(sound.isPlaying)
		{
			// The volume drifts toward soundFader, so setting it to 0 or 1 fades the music rather
			// than cutting it.
			sound.volume = Mathf.Lerp (sound.volume, soundFader, 2 * Time.deltaTime);
			yield return null;
		}

		Debug.Log("end");
		// Update sees this flag and starts the song again, using whatever currentSound is at that
		// moment.
		playAgain = true;
	}

	//restart the level
	public virtual void OnDeath()
	{
		Debug.Log ("died");
		// checkPointObject is only set when the player enters a checkpoint; until then the player
		// respawns where the level started.
		this.gameObject.transform.position = Checkpoint.checkPointObject != null ? Checkpoint.checkPointObject.transform.position : startPosition;
		// Clears any fall or trampoline speed so the player does not keep moving after respawning.
		this.gameObject.rigidbody2D.velocity = Vector2.zero;
		deathSound.Play ();
	}

	public virtual void  OnCollisionEnter2D ( Collision2D collide )
	{
		if (collide.gameObject.tag == "Floor")
			onFloor = true;

		if (collide.gameObject.tag == "Platform")
			onPlatform = true;
	}

	/// <summary>
	/// Setting the flags again while contact lasts keeps them true when the player is touching two
	/// surfaces and one of them is left.
	/// </summary>
	public virtual void  OnCollisionStay2D ( Collision2D collide )
	{
		if (collide.gameObject.tag == "Floor")
			onFloor = true;
		
		if (collide.gameObject.tag == "Platform")
			onPlatform = true;
	}

	public virtual void  OnCollisionExit2D ( Collision2D collide )
	{
		if (collide.gameObject.tag == "Floor")
			onFloor = false;
		
		if (collide.gameObject.tag == "Platform")
			onPlatform = false;
	}

	public virtual void  OnTriggerEnter2D ( Collider2D collide )
	{
		if (collide.gameObject.tag == "Enemy")
			OnDeath ();
	}
}
