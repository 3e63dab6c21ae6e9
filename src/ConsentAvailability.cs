/*
 * Handles the privacy status button. When GDPR applies, ToShow is scheduled two seconds later;
 * otherwise the privacy policy URL opens.
 */
using UnityEngine;

public class ConsentAvailability : MonoBehaviour {
    public string PrivacyPolicyURL;
    private bool? _isGdprApplicable = false;
	public GameObject PrivacyStatusBtn;
    // Use this for initialization
    void Start () {
        
    }
	
    public void PrivacyStatusChange( )
    {
		Debug.Log("To Load");
        // A null flag counts as false here.
        if(_isGdprApplicable ?? false)
        {           
     		 this.Invoke("ToShow",2f);
			
        }
        else
        {
           //Privacy Policy Screen shows
          
            Application.OpenURL(PrivacyPolicyURL);
        }

    }	
    public void ToShow( )
    {
		Debug.Log("To Show");
        
    }
      

}
