using UnityEngine;

/// <summary>
/// This class has no behaviour of its own; the bounce is handled by Trampline.
/// </summary>
public class Trampoline : MonoBehaviour 
{
	// Use this for initialization
	public virtual void  Start ()
	{
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	}
}
