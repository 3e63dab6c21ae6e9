/*
 * Handles purchase-success callbacks. OnSuccess passes the product id to OnPurchaseSuccess, which
 * sets the RemoveAds pref to 1 for either listed id and saves prefs. GameManager checks that pref
 * before each interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Events;
public class IAPSuccessReceiver : MonoBehaviour {

	public void OnSuccess( string name, string id, float quantity ){
		Debug.Log ("IAP SUCCRESS RCVD : id >> " + id);
		OnPurchaseSuccess (id);

		}
	public void OnPurchaseSuccess(string id){
		Debug.Log ("IAP SUCCRESS RCVD : id >> " + id);

		// Both the remove-ads product and the store's test product remove the ads.
		if(id == "android.test.purchased"){
			PlayerPrefs.SetInt ("RemoveAds",1);
		}
		if(id == "com.jtc.removeads"){
			PlayerPrefs.SetInt ("RemoveAds",1);
		}


		PlayerPrefs.Save ();
	}

	void OnEnable(){
		
	}
	void OnDisable(){
		
	}
}
