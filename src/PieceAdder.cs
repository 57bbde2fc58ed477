using UnityEngine;
using System.Collections;

public class PieceAdder : MonoBehaviour 
{
	public AudioSource sound;
	public SpriteRenderer text;

	public bool changeMusic;

	// Use this for initialization
	public virtual void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	}

	//when the player touches the peice
	public virtual void  OnTriggerEnter2D ( Collider2D collision )
	{
		if (collision.gameObject.tag == "Player")
		{
			//make it so you cant collect the now invisible peice
			((Collider2D)this.GetComponent(typeof(Collider2D))).enabled = false;

			//make the sprite invisible
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).enabled = false;

			//fade the background into silence
			//updates the player information
			//plays the audio file/ends the level
			StartCoroutine(PlayText (collision.gameObject));
		}
	}

	public virtual IEnumerator PlayText(GameObject obj)
	{
		//set the music to the next song if this is set to
		if (changeMusic)
			((Controller)obj.GetComponent(typeof(Controller))).currentSound = ((Controller)obj.GetComponent(typeof(Controller))).currentSound + 1;

		//fade out the music
		((Controller)obj.GetComponent(typeof(Controller))).soundFader = 0;

		//visualize the story in a cool font (hopefully)
		text.enabled = true;

		//play the audio file
		sound.Play();

		//wait until the audio file ends to progress
		while(sound.isPlaying)
			yield return null;

		//add 1 to the players piece count
		((Controller)obj.GetComponent(typeof(Controller))).pieces = ((Controller)obj.GetComponent(typeof(Controller))).pieces+1;

		//start the background music again
		((Controller)obj.GetComponent(typeof(Controller))).soundFader = 1;

		//get rid of the text
		text.enabled = false;
	}
}
