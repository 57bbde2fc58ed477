using UnityEngine;

public class Enemy : MonoBehaviour 
{
	public virtual void  Start ()
	{

	}
	
	public virtual void  Update ()
	{

	}

	//run the playere death function on enemy collision
	public virtual void  OnCollisionEnter2D ( Collision2D collision )
	{
		// This needs the player object to carry a Controller, because OnDeath is called on it
		// directly.
		if (collision.gameObject.tag == "Player")
			((Controller)collision.gameObject.GetComponent(typeof(Controller))).OnDeath ();
	}
}
