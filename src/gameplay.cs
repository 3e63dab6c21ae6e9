using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides the banner ad when the gameplay scene starts.
/// </summary>
public class gameplay : MonoBehaviour {
	// Use this for initialization
	void Start () {
		ConsoliAds.Instance.HideBanner ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
