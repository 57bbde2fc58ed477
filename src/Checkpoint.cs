using UnityEngine;

public class Checkpoint : MonoBehaviour 
{
	//current checkpoint thats active
	public static int checkPoint;

	//gameobjec thats set a the current active checkpoint
	public static GameObject checkPointObject;

	//current checkpoints number
	public int checkPointNumber;

	// Use this for initialization
	public virtual void  Start ()
	{
		// The statics outlive a level load, so each new level starts with no checkpoint reached.
		checkPoint = 0;
		checkPointObject = null;
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	}

	public virtual void  OnTriggerEnter2D ( Collider2D collision )
	{
		//if the current checkpoint number is larger than the current checkpoint, its the new current checkpoint
		if (collision.gameObject.tag == "Player" && checkPointNumber > checkPoint)
		{
			checkPoint = checkPointNumber;
			// The respawn position is read from here by Controller.OnDeath.
			checkPointObject = this.gameObject;
			Debug.Log (this);
		}
	}
}
