using UnityEngine;

public class GravitySwitchPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Turns on the gravitySwitch of the entering collider's root body.
	/// </summary>
	public void OnTriggerEnter(Collider col){
		col.gameObject.transform.root.gameObject.GetComponent<gravitySwitch> ().enabled = true;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
