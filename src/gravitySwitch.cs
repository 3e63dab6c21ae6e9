/*
 * While enabled, turns gravity on for this object's Rigidbody at every physics step; gravityhold
 * disables it inside its trigger.
 */
using UnityEngine;
public class gravitySwitch : MonoBehaviour {
	public float x;
	public float y;
	public float z;
	// Use this for initialization
	void Start () {
	
	}
	void FixedUpdate(){
	gameObject.GetComponent<Rigidbody> ().useGravity = true;

	}

}
