using UnityEngine;

public class bounce : MonoBehaviour {
    public GameObject cc;
	// Use this for initialization
	void Start () {
	
	}
    public void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.transform.root.gameObject.tag.Contains("Player"))
        {
            Debug.Log("In here : " + col.gameObject.transform.root.gameObject.name);
            cc = col.gameObject;
            // cc keeps the collider so Launch, run a few milliseconds later, can find the car's
            // root Rigidbody.
            this.Invoke("Launch", 0.002f);
        }
    }
    public void RestoreDrag()
    {
        cc.gameObject.transform.root.gameObject.GetComponent<Rigidbody>().angularDrag = 0;
    }
    public void Launch()
    {
        // Heavy angular drag damps spinning through the launch; RestoreDrag sets zero drag again
        // three seconds later.
        cc.gameObject.transform.root.gameObject.GetComponent<Rigidbody>().angularDrag = 50;

        cc.gameObject.transform.root.gameObject.GetComponent<Rigidbody>().AddForce(cc.gameObject.transform.root.gameObject.transform.forward*75000, ForceMode.Impulse);
        cc.gameObject.transform.root.gameObject.GetComponent<Rigidbody>().AddForce(cc.gameObject.transform.root.gameObject.transform.up * 44000, ForceMode.Impulse );

        this.Invoke("RestoreDrag",3);
    
    }
    // Update is called once per frame
    void Update () {
	
	}
}
