using UnityEngine;

/// <summary>
/// This sits on a child trigger, and the parent's collider is only switched on while the player is
/// inside that trigger.
/// </summary>
public class TriggerHandler : MonoBehaviour 
{
	public virtual void  Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		
	}

	//this is used to turn on and off trampolines that are far away from the player to save performance
	//on distance
	public virtual void  OnTriggerEnter2D ( Collider2D collide )
	{
		if (collide.gameObject.tag == "Player")
			this.transform.parent.gameObject.collider2D.enabled = true;
	}

	//still in distance
	public virtual void  OnTriggerStay2D ( Collider2D collide )
	{
		if (collide.gameObject.tag == "Player")
			this.transform.parent.gameObject.collider2D.enabled = true;
	}

	//turn on and off based on if the player is near or not
	public virtual void  OnTriggerExit2D ( Collider2D collide )
	{
		// Once the player leaves the trigger, the parent's collider stays off until the player
		// comes back into range.
		if (collide.gameObject.tag == "Player")
			this.transform.parent.gameObject.collider2D.enabled = false;
	}
}
