using UnityEngine;

public class GravitySwitchPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Uses parent.root, so a collider with no parent throws here.
	/// </summary>
	public void OnTriggerEnter(Collider col){
		col.gameObject.transform.parent.root.gameObject.GetComponent<gravitySwitch> ().enabled = true;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
