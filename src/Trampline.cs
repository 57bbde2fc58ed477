using UnityEngine;

public class Trampline : MonoBehaviour 
{
	//power of tramoline
	public float bounciness = 4;

	// Use this for initialization
	public virtual void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	}

	public virtual void  OnCollisionEnter2D ( Collision2D collision )
	{
		if (collision.gameObject.tag == "Player")
		{
			//shoot the player up by adding to their rigidboies velocity
			collision.gameObject.rigidbody2D.velocity = new Vector2(collision.gameObject.rigidbody2D.velocity.x, collision.gameObject.rigidbody2D.velocity.y + bounciness);
			// The animation runs on the trampoline itself, so it needs an Anim component as well.
			StartCoroutine(((Anim)this.gameObject.GetComponent(typeof(Anim))).Animate());
		}
	}
}
