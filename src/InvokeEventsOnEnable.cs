/*
 * Fires inspector-wired UnityEvents when the object is enabled, unless invokeOnEnable is false,
 * and when it is disabled. InvokeEventsManually fires the enable list on demand, and
 * ReportDesignEvent sends a design event named by the caller.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using GameAnalyticsSDK;


[System.Serializable]
public class MyEvents :UnityEvent<PurchaseEventArgs> {
    public UnityEvent MyEvent;
}


public class InvokeEventsOnEnable : MonoBehaviour {

	public UnityEvent eventsOnEnable;
	public UnityEvent eventsOnDisable;

	public bool invokeOnEnable = true;

    	void OnEnable(){
		
		if (invokeOnEnable) {

			eventsOnEnable.Invoke ();

		}
	}

	 public void InvokeEventsManually(){
		eventsOnEnable.Invoke();
	}
	
	void OnDisable(){
		
		eventsOnDisable.Invoke ();
	}

	public void ReportDesignEvent(string eventSyntax){
		GameAnalytics.NewDesignEvent (eventSyntax);
	}


}
