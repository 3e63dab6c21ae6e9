using UnityEngine;

public class hook : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Entering this trigger does nothing.
	/// </summary>
	public void OnTriggerEnter(Collider col){
	}

	// Update is called once per frame
	void Update () {
		
	}
}
