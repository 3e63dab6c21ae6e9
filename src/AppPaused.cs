/*
 * Tracks whether the app is paused or unfocused and labels the screen while paused. On resume it
 * loads scene index 1 when the static IsShown flag is set.
 */
using UnityEngine;

public class AppPaused : MonoBehaviour {
	bool isPaused;
    public static bool IsShown;


    
    // Use this for initialization
    void Start () {
	   // Only while the stored FirstTime key is not 1 is IsShown cleared and the key set.
	   if( PlayerPrefs.GetInt("FirstTime") != 1  )
        {
            IsShown = false;
            PlayerPrefs.SetInt("FirstTime",1);
        }
	}
    void OnGUI(){
		if(isPaused){
			GUI.Label(new Rect(100,100,50,30), "Game paused");
		}

    }

	void OnApplicationFocus( bool hasFocus  ){
		isPaused = !hasFocus;  
	}
	
	void OnApplicationPause( bool pauseStatus  ){
        
        isPaused = pauseStatus;
        if (!isPaused && IsShown)
        {
            
           Application.LoadLevel(1);
        }
		
        Debug.Log("Paused" + pauseStatus);
	}
}
