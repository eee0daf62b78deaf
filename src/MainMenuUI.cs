/*
 * Drives the main menu screen. Awake sets up ads and shows or hides the remove-ads button from a
 * saved preference. Start registers the menu with the shared game controller, hides its dialogs
 * and starts the music. Button presses are routed by name through a coroutine that opens panels,
 * changes screen or exits. Disabling the menu, and re-enabling it afterwards, each toggle the top
 * bar's button through the controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class MainMenuUI : MonoBehaviour {
	public GameObject SettingDialouge;
	public GameObject ExitDialouge;
	public GameObject removeAdsButton;
	public GameObject Daily_Panel;
	
	/// <summary>
	/// Set on each disable, so only a re-enable after a disable flips the top bar button back, not
	/// the first enable.
	/// </summary>
	bool enable;
    public GameObject Video_Dialouge;

	
	void OnEnable()
	{
		if (enable) {
			Singleton<Game_Controller>.Instance.ref_TopBarUI.ChangeButton ();
			enable = false;
			Debug.Log ("OnEnalbe called ");
		}
	}
	void OnDisable()

	{

		Singleton<Game_Controller>.Instance.ref_TopBarUI.ChangeButton ();
		enable = true;
	}
	void Awake()
	{
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}
		else
		{
			Debug.Log("Platform not supported");
		}
		// A stored value of 1 hides the remove-ads button, and a missing key is saved as 0 with
		// the button shown; any other stored value leaves the button as set in the scene.
		if (PlayerPrefs.HasKey ("removeAds")) {
			PlayerPrefs.SetInt("removeAds",PlayerPrefs.GetInt ("removeAds"));
			if (PlayerPrefs.GetInt ("removeAds") == 1) 
			{
				removeAdsButton.SetActive(false);
			}
		} 
		else {
			
			PlayerPrefs.SetInt("removeAds",0);
			removeAdsButton.SetActive(true);
		}
		
	}



	// Use this for initialization
	void Start () {
		Singleton<Game_Controller>.Instance.ref_MainMenuUI = this;
        Video_Dialouge.SetActive(false);
		SettingDialouge.SetActive (false);
		ExitDialouge.SetActive (false);
		Singleton<Game_Controller>.Instance.ref_soundController.Play_backGroundMusic ();
		
	}
	void ShowChart(){
		Debug.Log ("showing chart boost ");

	}
	
	public void ButtonClicked(string name)
	{
		StartCoroutine (buttonClick (name));
	}
	void showInterstitial()
	{
	}
	/// <summary>
	/// Plays the click sound for every name except Exit, then waits 0.1 seconds before acting;
	/// unmatched names do nothing after the delay.
	/// </summary>
	IEnumerator buttonClick(string name)
	{
		if (name != "Exit") {
			Singleton<Game_Controller>.Instance.ref_soundController._BtnSound ();
		}
		yield return new WaitForSeconds (0.1f);
		switch (name) {
		case "Play":
				showInterstitial();
			ActionHandler.setUIScreen (GameScreen.CHAR_SELECTION_SCREEN);
			
			break;
			
		case "MoreApps":

			break;

		case "RateUs":

			break;

		case "Setting":
			SettingDialouge.SetActive (true);
		    break;
            
        case "FreeCoins":
			Video_Dialouge.SetActive(true);
            break;
		case "Exit":

			// Calls an exitGame method on the current Android activity through the Java bridge.
			using(var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(var activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					
					activity.Call("exitGame");
				}
			}

			break;
            
        case "Daily_Reward":
			Daily_Panel.SetActive (true);
            break;
		case "Game_Featured":
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenleren.stunts.bike.fighting.race");
            break;
		}
	}
	IEnumerator CheckForConnection()
	{
		// Waits a fixed 8 seconds in 0.1-second steps, then reports connected only if the ping has
		// finished by then.
		Ping ping = new Ping("8.8.8.8");
		float startTime = Time.time;
		while (Time.time < startTime + 8)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if (ping.isDone)
			print("Connected!");
		else
			print("Not Connected!");  
	}
}
