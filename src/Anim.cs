using UnityEngine;
using System.Collections;

public class Anim : MonoBehaviour 
{
	public Sprite[] sprites;
	public float frameRate;

	// Use this for initialization
	public virtual void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	}

	//scrolls between the given sprite sheet
	//quite slow though
	public virtual IEnumerator  Animate ()
	{
		for (int i = 0; i < sprites.Length; i++) 
		{
			// Each frame waits 1/frameRate seconds before its sprite is shown, so a frameRate of 0
			// divides by zero and the sprite never changes.
			yield return new WaitForSeconds(1 / frameRate);
			((SpriteRenderer)this.gameObject.GetComponent(typeof(SpriteRenderer))).sprite = sprites[i];
		}
	}
}
