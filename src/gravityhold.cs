/*
 * Trigger zone that suspends gravity for the car's root body. On entry the body is frozen briefly,
 * while inside gravity and gravitySwitch stay off, and on exit both come back on.
 */
using UnityEngine;

public class gravityhold : MonoBehaviour {
	public GameObject obj;
	/// <summary>
	/// Lets obj record only the first root object to enter. Later entries reuse that stored
	/// reference.
	/// </summary>
	bool isFirstEntry=true;
	// Use this for initialization
	void Start () {
		
	}
	public void OnTriggerEnter(Collider col){
		if (isFirstEntry == true) {
			obj = col.gameObject.transform.root.gameObject;
		Debug.Log ("HERE IS IT");

			col.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
		col.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().useGravity = false;
		col.gameObject.transform.root.gameObject.GetComponent<gravitySwitch> ().enabled=false;

			isFirstEntry = false;
		}
		// Runs on every entry, not only the first. Unfreeze releases the stored obj 0.02 seconds
		// later.
		Invoke("Unfreeze",0.02f);

	}
	public void Unfreeze(){
		obj.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().isKinematic = false;
	}
	public void OnTriggerExit(Collider col){
		Debug.Log ("HERE IS IT");
		col.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().useGravity = true;
		col.gameObject.transform.root.gameObject.GetComponent<gravitySwitch> ().enabled = true;


	}
	public void OnTriggerStay(Collider col){
		Debug.Log ("HERE IS IT");

		// Repeated on each stay step so that useGravity stays false while the car is inside.
		col.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().angularDrag = 0;
			col.gameObject.transform.root.gameObject.GetComponent<Rigidbody> ().useGravity = false;
		col.gameObject.transform.root.gameObject.GetComponent<gravitySwitch> ().enabled=false;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
