/*
 * Sets up and ends one race scene. On Awake it reads the current level number from LevelManager,
 * picks the player car, sets the two objective texts and switches on that level's track, cars or
 * prebuilt level object. Win and Lose mute gameplay sound, hide the HUD, freeze time and may show
 * an interstitial unless the RemoveAds pref is 1. Win also grades stars from the static stunt
 * counters, unlocks the next level in PlayerPrefs and can start the rate/feedback prompt chain.
 * The other public methods are button handlers. Any handler that leaves or resumes play sets
 * Time.timeScale back to 1, because Win, Lose and Pause set it to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour{


	/// <summary>
	/// Air-time total that Win reads to grade levels 1 and 2. It is static and nothing in this
	/// class resets it. On level 1, a value of 20 fails the over-35 test and passes the over-15
	/// test, so it earns two stars.
	/// </summary>
	public static float AirTimeScore;
	/// <summary>
	/// Barrel-roll count checked only for level 2. Three stars need more than 5 rolls and two stars
	/// need more than 2, each together with its air-time threshold.
	/// </summary>
	public static float Barrels;
	public static float  HugeJumps;
	public static float Tailspins;

	/// <summary>
	/// Root objects for levels 3 to 7. Awake turns on exactly one of them: Level4 for level 3,
	/// level42 for 4, and so on up to level45 for 7.
	/// </summary>
	public GameObject  Level4;
	public GameObject  level42;
	public GameObject  level43;
	public GameObject  level44;
	public GameObject  level45;

	/// <summary>
	/// Root objects for levels 8 to 11, switched on one per level by Awake.
	/// </summary>
	public GameObject  level5;
	public GameObject  level6;
	public GameObject  level7;
	public GameObject  level8;

	public GameObject Cam;
	public GameObject EnjoyingGame;
	public GameObject Mail;
	public GameObject RateUs;

	/// <summary>
	/// Indexed by track. Entry 0 is the route for levels 0 and 1, and entry 1 is the route for
	/// level 2, matching Paths[0] and Paths[1].
	/// </summary>
	public RCC_AIWaypointsContainer[] waypointsContainer;
	public GameObject[] Enemies;
	/// <summary>
	/// Enemy spawn points come in sets of three: 0 to 2 for levels 0 and 1, and 3 to 5 for level 2.
	/// PlayerPos uses index 0 for levels 0 and 1 and index 1 for level 2.
	/// </summary>
	public GameObject[] EnemiesPos;
	public GameObject[] PlayerPos;
	public GameObject[] Paths;
	/// <summary>
	/// The car that the camera follows and that the pause, restart and home handlers freeze. Awake
	/// sets it to P1 and swaps in P2 only on level 1.
	/// </summary>
	public GameObject Player;
	public GameObject P1;
	public GameObject P2;
	public GameObject GameIndicators;
	/// <summary>
	/// Wins counted since the rating prompt last appeared. It is static, so the count carries
	/// across scene reloads.
	/// </summary>
	public static int wins;
	/// <summary>
	/// Copied from LevelManager at the start of Awake and read by Win to choose the star rule. The
	/// initializer only matters before that copy.
	/// </summary>
	public static int level=4;
	/// <summary>
	/// Set to 1 by next just before the scene loads; this class never reads it.
	/// </summary>
	public static int lev;
	public AudioSource aud;
	public AudioSource GPSounds;
	public AudioClip OnButtonClick;
	public GameObject WinDailog;
	public GameObject LoseDailog;
	public GameObject PauseDialog;
	public GameObject[] Stars;


	public Text te1;
	public Text te2;
	

	/// <summary>
	/// The progression start event is sent with the current OpenLevels value before any level
	/// branch runs. Levels 0 to 2 place the player and three AI cars at spawn points and hand the
	/// AI a waypoint route. Levels 3 to 11 only switch on a prebuilt object. A level number outside
	/// 0 to 11 gets only the P1 setup.
	/// </summary>
	void Awake(){
		Player = P1;
		Player.GetComponent<Rigidbody> ().isKinematic = false;
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start,"Level NO: "+LevelManager.Instance.currentLevel.LevelNumber,PlayerPrefs.GetInt("OpenLevels"));
			level = LevelManager.Instance.currentLevel.LevelNumber;
			Debug.Log ("LEVel : " + level);
			if (level == 0) {		
				te1.text = "Complete the Track";
				te2.text = "Coming First";
				Cam.GetComponent<RCC_Camera> ().playerCar = Player.transform;
				Cam.SetActive (true);
				Player.SetActive (true);			
				Paths [0].SetActive (true);				
				Enemies [0].SetActive (true);
				Enemies [1].SetActive (true);
				Enemies [2].SetActive (true);			
				// Only the chosen route is switched on, and each enemy's waypointsContainer is
				// pointed at it so that all three follow this track.
				waypointsContainer [0].gameObject.SetActive (true);
				Enemies [0].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
				Enemies [1].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
				Enemies [2].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
				Player.transform.position=PlayerPos[0].transform.position;
				Player.transform.rotation = PlayerPos[0].transform.rotation;
				Enemies [0].transform.position=EnemiesPos[0].transform.position;
				Enemies [0].transform.rotation = EnemiesPos[0].transform.rotation;
				Enemies [1].transform.position=EnemiesPos[1].transform.position;
				Enemies [1].transform.rotation = EnemiesPos[1].transform.rotation;
				Enemies [2].transform.position=EnemiesPos[2].transform.position;
				Enemies [2].transform.rotation = EnemiesPos[2].transform.rotation;
			}
			if (level == 1) {
			// The swap comes before the camera assignment, so on this level the camera follows P2.
			Player=P2;
			Cam.GetComponent<RCC_Camera> ().playerCar = Player.transform;
			te1.text = "Complete the Track";
			te2.text = "Achieve Maximum Air-Time";
			Cam.SetActive (true);
			Paths [0].SetActive (true);
			waypointsContainer [0].gameObject.SetActive (true);
			Enemies [0].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
			Enemies [1].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
			Enemies [2].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [0];
			Player.SetActive (true);
			Enemies [0].SetActive (true);
			Enemies [1].SetActive (true);
			Enemies [2].SetActive (true);
			Player.transform.position=PlayerPos[0].transform.position;
			Player.transform.rotation=PlayerPos[0].transform.rotation;
			Enemies [0].transform.position=EnemiesPos[0].transform.position;
			Enemies [0].transform.rotation = EnemiesPos[0].transform.rotation;
			Enemies [1].transform.position=EnemiesPos[1].transform.position;
			Enemies [1].transform.rotation = EnemiesPos[1].transform.rotation;
			Enemies [2].transform.position=EnemiesPos[2].transform.position;
			Enemies [2].transform.rotation = EnemiesPos[2].transform.rotation;
			} 
			if (level == 2) {				
			// Level 2 keeps P1 and uses the second track, route and spawn sets.
			Cam.GetComponent<RCC_Camera> ().playerCar = Player.transform;
			te1.text = "Complete the Race";
			te2.text = "Do Maximum Barrel-Rolls";
				Player.SetActive (true);
				Cam.SetActive (true);				
				Paths [1].SetActive (true);				
			waypointsContainer [1].gameObject.SetActive (true);
			Enemies [0].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [1];
				Enemies [1].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [1];
				Enemies [2].GetComponent<RCC_AICarController> ().waypointsContainer = waypointsContainer [1];
				Enemies [0].SetActive (true);
				Enemies [1].SetActive (true);
				Enemies [2].SetActive (true);
				Player.transform.position=PlayerPos[1].transform.position;
				Player.transform.rotation=PlayerPos[1].transform.rotation;
				Enemies [0].transform.position=EnemiesPos[3].transform.position;
				Enemies [0].transform.rotation = EnemiesPos[3].transform.rotation;
				Enemies [1].transform.position=EnemiesPos[4].transform.position;
				Enemies [1].transform.rotation = EnemiesPos[4].transform.rotation;
				Enemies [2].transform.position=EnemiesPos[5].transform.position;
				Enemies [2].transform.rotation = EnemiesPos[5].transform.rotation;
				
			}
			if (level == 3){
			te1.text = "Complete the Race";
			te2.text = "Drive Over The Plane";
			Level4.SetActive (true);
			}
			if (level == 4){
			te1.text = "Complete the Race";
			te2.text = "Drive Over 2 Planes";
			level42.SetActive (true);
			}
			if (level == 5){
			te1.text = "Complete the Race";
			te2.text = "Drive Over 3 Planes";	
			level43.SetActive (true);
			}
			if (level == 6){
			te1.text = "Complete the Race";
			te2.text = "Drive Over 4 Planes";
			level44.SetActive (true);
			}
			if (level == 7){
			te1.text = "Complete the Race";
			te2.text = "Drive Over 5 Planes";
			level45.SetActive (true);
			}
			if (level == 8){
			te1.text = "Take a Big Jump";
			te2.text = "Fly From Within Plane";
			level5.SetActive (true);
			}
			if (level == 9){
			te1.text = "Take a Big Jump";
			te2.text = "Fly From Within Plane";
			level6.SetActive (true);
			}
			if (level == 10){
			te1.text = "Take a Big Jump";
			te2.text = "Fly From Within Plane";
			level7.SetActive (true);
			}
			if (level == 11){
			te1.text = "Take a Big Jump";
			te2.text = "Fly From Within Plane";
			level8.SetActive (true);
			}
	}
		
	
	/// <summary>
	/// RemoveAds equal to 1 skips the interstitial. The frozen timeScale stays at 0 until Restart
	/// or Home sets it back to 1.
	/// </summary>
	public void Lose(){
		GPSounds.mute = true;
		GameIndicators.SetActive(false);
		Time.timeScale = 0f;
		if (PlayerPrefs.GetInt ("RemoveAds")!=1) {
			Debug.Log ("IN Not pur"); 
			ConsoliAds.Instance.ShowInterstitial (4);
		}
		LoseDailog.SetActive (true);
	}

	/// <summary>
	/// Builds a mailto link. The subject and body go through MyEscapeURL, and the body ends with
	/// the device model and OS so that replies carry that information.
	/// </summary>
	public void SendEmail(){
		string email = "feedback@studio.example";
		string subject = MyEscapeURL("FEEDBACK/SUGGESTION/Jet Cars Driving GT Racing Fever Car Stunt Games");
		string body = MyEscapeURL("Please Enter your message here" + "\n\n\n\n________\n\nPlease Do Not Modify This\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem +"\n\n________");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	string MyEscapeURL (string url){
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	//suggestion mail
	public void MailYEs(){
		SendEmail ();
		Mail.SetActive (false);

	}
	public void MailNo(){
		Mail.SetActive (false);
	}
	/// <summary>
	/// Second step of the prompt chain that Win opens: Yes leads to the rate dialog, and EnjoyingNo
	/// leads to the feedback-mail dialog.
	/// </summary>
	public void EnjoyingYEs(){
		EnjoyingGame.SetActive (false);
		RateUs.SetActive (true);

	}
	public void EnjoyingNo(){
		EnjoyingGame.SetActive (false);
		Mail.SetActive (true);
		Debug.Log ("");
	}
	/// <summary>
	/// Setting Rate to 1 keeps Win from opening the prompt again. RateUsLater leaves the pref
	/// unset, so the prompt can return after more wins.
	/// </summary>
	public void RateUsYEs(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID&hl=en"); 
		PlayerPrefs.SetInt ("Rate",1);
		RateUs.SetActive (false);
		
	}
	public void RateUsLater(){
		RateUs.SetActive (false);
	}

	/// <summary>
	/// Follows the same freeze steps as Lose. It then writes and shows stars, may unlock a level
	/// and may open the prompt, all before the win dialog appears.
	/// </summary>
	public void Win(){
		GPSounds.mute = true;
		if (PlayerPrefs.GetInt ("RemoveAds")!=1) {
			Debug.Log ("IN Not pur"); 
			ConsoliAds.Instance.ShowInterstitial (5);
		}

		GameIndicators.SetActive(false);
		Debug.Log ("Air Time"+AirTimeScore);
		Time.timeScale = 0f;

		if (level == 0) {
			PlayerPrefs.SetInt ("Level1Star",3);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}

		// Star pref keys are one above the level number, so level 1 writes Level2Star. Each tier
		// lights that many of the three Stars objects.
		if (level == 1) {	
			if (AirTimeScore>35) {
				PlayerPrefs.SetInt ("Level2Star",3);
				Stars [0].SetActive (true);
				Stars [1].SetActive (true);
				Stars [2].SetActive (true);
			} else if(AirTimeScore >15){
				PlayerPrefs.SetInt ("Level2Star",2);
				Stars [0].SetActive (true);
				Stars [1].SetActive (true);
			}else{
				PlayerPrefs.SetInt ("Level2Star",1);
				Stars [0].SetActive (true);
			}
		} 
		if (level == 2) {	
			// Both conditions must hold for a tier. For example, air time 40 with 3 rolls fails
			// the first test and passes the second, which gives two stars.
			if (AirTimeScore>35 && Barrels>5) {
				PlayerPrefs.SetInt ("Level3Star",3);
				Stars [0].SetActive (true);
				Stars [1].SetActive (true);
				Stars [2].SetActive (true);
			} else if(AirTimeScore >15 && Barrels>2){
				PlayerPrefs.SetInt ("Level3Star",2);
				Stars [0].SetActive (true);
				Stars [1].SetActive (true);
			}else{
				PlayerPrefs.SetInt ("Level3Star",1);
				Stars [0].SetActive (true);
			}
		}
		// Levels 3 to 7 each write their key with value 1 and light all three stars.
		if (level == 3) {
			PlayerPrefs.SetInt ("Level4Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}
		if (level == 4) {
			PlayerPrefs.SetInt ("Level5Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}
		if (level == 5) {
			PlayerPrefs.SetInt ("Level6Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}
		if (level == 6) {
        PlayerPrefs.SetInt ("Level7Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}
		if (level == 7) {
        PlayerPrefs.SetInt ("Level8Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}
		// From level 8 on, the key is built from the number, so level 9 writes Level10Star.
		if (level >= 8) {
        PlayerPrefs.SetInt ("Level" + (level + 1) + "Star",1);
			Stars [0].SetActive (true);
			Stars [1].SetActive (true);
			Stars [2].SetActive (true);
		}

		// Unlocks only when this level is the newest one opened. For example, finishing level 4
		// while OpenLevels is 5 raises it to 6, while replaying level 2 changes nothing. Level 11
		// never raises it.
		if (LevelManager.Instance.currentLevel.LevelNumber < 11 && LevelManager.Instance.currentLevel.LevelNumber + 1 == PlayerPrefs.GetInt("OpenLevels")){
			PlayerPrefs.SetInt("OpenLevels", PlayerPrefs.GetInt("OpenLevels") + 1);
		}

		// The prompt shows on the third win counted by wins, then wins restarts from 1 after the
		// increment below.
		if (wins == 2 && PlayerPrefs.GetInt ("Rate") != 1){
			EnjoyingGame.SetActive (true);
			wins = 0;
		}
		wins++;
		WinDailog.SetActive (true);
	}
    /// <summary>
    /// Freezes the car, restores time and audio, moves LevelManager's level number forward and
    /// loads the scene at build index 1.
    /// </summary>
    public void next(){
	Player.GetComponent<Rigidbody>().isKinematic = true;
	aud.PlayOneShot (OnButtonClick);
	// Caps the next level number at 11, the last level, so winning level 11 replays it. The scene
	// at build index 1 is loaded with time and audio restored.
	Player.GetComponent<Rigidbody>().isKinematic = true;Time.timeScale = 1f; if (LevelManager.Instance.currentLevel.LevelNumber >= 11) {LevelManager.Instance.currentLevel.LevelNumber = 11; } if (LevelManager.Instance.currentLevel.LevelNumber < 11) {LevelManager.Instance.currentLevel.LevelNumber = LevelManager.Instance.currentLevel.LevelNumber + 1; } AudioListener.pause = false; lev = 1;Application.LoadLevel(1);}
	/// <summary>
	/// The interstitial shows only while the pause dialog is open and ads are not removed. Audio
	/// and time are unpaused before loading, because AudioListener.pause and timeScale are global
	/// and would otherwise stay paused in the next scene.
	/// </summary>
	public void HomePause(){
		Player.GetComponent<Rigidbody>().isKinematic = true;
		aud.PlayOneShot (OnButtonClick);
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Home Button Pressed");
        if (PlayerPrefs.GetInt ("RemoveAds") != 1 && PauseDialog.activeSelf == true&&PlayerPrefs.GetInt ("RemoveAds") != 1) {
			Debug.Log ("IN Not pur"); 
				ConsoliAds.Instance.ShowInterstitial (3);
			}
		AudioListener.pause = false;
		Time.timeScale = 1f;
		Application.LoadLevel (1);
	}
	/// <summary>
	/// Reloads the current scene. Audio and timeScale are restored first for the same reason as
	/// HomePause.
	/// </summary>
	public void RestartPause(){
		
		aud.PlayOneShot (OnButtonClick);
		Player.GetComponent<Rigidbody>().isKinematic = true;
        if (PlayerPrefs.GetInt ("RemoveAds") != 1 && PauseDialog.activeSelf == true) {
			Debug.Log ("IN Not pur"); 
				ConsoliAds.Instance.ShowInterstitial (3);
			}
		Player.GetComponent<Rigidbody>().isKinematic = true;
		AudioListener.pause = false;
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Restart Button Pressed");
		Time.timeScale = 1f;
		Application.LoadLevel (Application.loadedLevel);
	}

	/// <summary>
	/// Home button for the result dialogs. It shows no ad and leaves AudioListener.pause alone; Win
	/// and Lose do not set it.
	/// </summary>
	public void Home(){
		Player.GetComponent<Rigidbody>().isKinematic = true;
		aud.PlayOneShot (OnButtonClick);
		aud.mute = false;
		Player.GetComponent<Rigidbody>().isKinematic = true;
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Home Button Pressed");
		Time.timeScale = 1f;
		Application.LoadLevel (1);
	}
	/// <summary>
	/// Only timeScale needs restoring here, because Win and Lose freeze time but do not pause the
	/// AudioListener.
	/// </summary>
	public void Restart(){
        Player.GetComponent<Rigidbody>().isKinematic = true;
        aud.PlayOneShot (OnButtonClick);
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Restart Button Pressed");
		Time.timeScale=1f;
		Application.LoadLevel (Application.loadedLevel);
	}
	/// <summary>
	/// Undoes Pause: turns physics back on for the car, unpauses audio and time, and hides the
	/// dialog.
	/// </summary>
	public void Resume(){
		aud.PlayOneShot (OnButtonClick);
        Player.GetComponent<Rigidbody>().isKinematic = false;
        AudioListener.pause = false;
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Resume Button Pressed");
		Time.timeScale=1f;
		PauseDialog.SetActive (false);
	}

	/// <summary>
	/// The ad request comes first. The car is made kinematic and audio is paused before timeScale
	/// is set to 0 at the end.
	/// </summary>
	public void Pause(){
		if (PlayerPrefs.GetInt ("RemoveAds")!=1) {
			ConsoliAds.Instance.ShowInterstitial (3);
		}
		Player.GetComponent<Rigidbody>().isKinematic = true;
		aud.PlayOneShot (OnButtonClick);
		AudioListener.pause = true;
		PauseDialog.SetActive (true);
		GameAnalytics.NewDesignEvent ("UI-Pause Panel-Pause Button Pressed");
		// Only active popups are found, none when nothing is on screen. Each loop pass hides the
		// first active match, so all of them end up hidden.
		if (GameObject.FindGameObjectWithTag ("text") != null) {
			GameObject[] texts = GameObject.FindGameObjectsWithTag ("text");
		      
			for (int i=0; i<texts.Length; i++) {
				GameObject.FindGameObjectWithTag ("text").SetActive (false);
			}
		}
		Time.timeScale = 0f;
	}

	void Start () {
	
	}
	

	void Update () {




	}
}
