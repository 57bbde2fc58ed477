using UnityEngine;

public class title_handler : MonoBehaviour {
	public GameObject[] fadeObjs;
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// GetKey fires on every frame the key is held, so holding space may call LoadLevel more
		// than once.
		if(Input.GetKey("space")){
			Application.LoadLevel(1);
		}
	}
}
