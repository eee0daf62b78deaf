using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// uses following menus by top to bootm layouting and responsible for serveral buttons in gameplay 
/// </summary>
//0 - Defeated
//1 - Victory
//2 - Pause
//3 - Loading

/// <summary>
/// This class is responsible for tappable UI selected from terminal. This handles following
/// 1. Joystick
/// 2. Buttons for resuming , restarting, loading mainMenu, loading next menu, game complete, game failed and loading
/// </summary>
public class GameplayUiHandler : MonoBehaviour {
	
	/// <summary>
	/// Fixed indices: 0 Defeated, 1 Victory, 2 Pause, 3 Loading.
	/// </summary>
	public GameObject[] popUps;
	public GameObject joyStick;
	public GameObject buttonsParent;
	public GameObject[] ref_UIObj;
	public GameObject camFOV;
	public ButtonsClickHandler buttonClickHandler;
	
	void Start () {
		
	}
	
	/// <summary>
	/// stop game and show pausemenu
	/// </summary>
	public void Game_Pause()
	{
		popUps[2].SetActive(true);
		joyStick.SetActive(false);
		buttonsParent.SetActive(false);
		buttonClickHandler.DisableCrossHairs();
		
		// Freezes scaled time, which halts the WaitForSeconds and Invoke timers in the robot and
		// jet scripts.
		Time.timeScale = 0;
		
		// this method shows an AD and stops game when ad is shown
		// this ad will help game devlopers to earn through ads
		#region adsGenerator
		using(AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// The current Android activity must define showPauseAD. The using blocks release the
			// JNI references.
			using(AndroidJavaObject jObject = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jObject.Call("showPauseAD");
			}
		}
		#endregion
    
	}
	
	/// <summary>
	/// resume the game and hide pausemenu 
	/// </summary>
	public void Game_Resume()
	{
		popUps[2].SetActive(false);
		joyStick.SetActive(true);
		buttonsParent.SetActive(true);
		buttonClickHandler.EnableCrossHair();
		Time.timeScale = 1;        
	}
	
	/// <summary>
	/// game failed method stops recieving value in virtual joysticks and a controls 
	/// resets the cross hair size and sets UI to large screen
	/// </summary>
	public void Game_Over()
	{	
		//Stop fighting 
		buttonClickHandler.FirePressedEnd();
		buttonClickHandler.DisableCrossHairs();
		joyStick.SetActive(false);
		buttonsParent.SetActive(false);
		
		// adjust main camera
		foreach(GameObject fovObj in ref_UIObj)
		{ fovObj.SetActive(false); }
		
		camFOV.SetActive(true);
		
		// Lose sound
		if(Singleton<Game_Controller>.Instance.ref_soundController != null)
		{
			Singleton<Game_Controller>.Instance.ref_soundController.playGameFailed();
		}
		
		if(Singleton<Game_Controller>.Instance.ref_scene_organiser != null)
		{
			Singleton<Game_Controller>.Instance.ref_scene_organiser.isEvent_Active = true;
		}   
        
		// timeScale is left unchanged here, so gameplay keeps running for 7 seconds before the
		// defeat popup.
		Invoke("EnableGameOver_UI", 7.0f);
	}
	
	/// <summary>
	/// game complete
	/// stops recieving value in virtual joysticks and a controls 
	/// resets the cross hair size and sets UI to large screen
	/// </summary>
	public void Game_Complete()
	{
		// Stop fighting .
		buttonClickHandler.FirePressedEnd();
		buttonClickHandler.DisableCrossHairs();
		joyStick.SetActive(false);
		buttonsParent.SetActive(false);
            
		// Victory shows at once, and time keeps running.
		popUps[1].SetActive(true);
	}
	
	///load screen openers
	///these methods open a predefined scene through a scene manager by using the scene build index
	public void MainMenu()
	{
		//loading
		popUps[3].SetActive(true);
		if(Singleton<Game_Controller>.Instance.ref_soundController != null)
		{
			Singleton<Game_Controller>.Instance.ref_soundController.Play_backGroundMusic();
		}		
		// timeScale carries over into the next scene, so it is reset before loading, or a load
		// from the pause menu would start frozen.
		Time.timeScale = 1;
		SceneManager.LoadScene("Main_MenuS");
	}
    
	public void RestartLevel()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene("CustomScene");
	}
    
	public void NextLevel()
	{
		Singleton<Game_Controller>.Instance.selected_Level += 1;
		
		if(Singleton<Game_Controller>.Instance.selected_Level >= Singleton<Game_Controller>.Instance.totalLevels)
		{
			// Caps the level at totalLevels. For example, with totalLevels 5 and level 4, the
			// increment gives 5, which stays 5.
			Singleton<Game_Controller>.Instance.selected_Level = Singleton<Game_Controller>.Instance.totalLevels;       
		}
		
		// Reloads the current scene. The new level is carried by the Game_Controller singleton.
		SceneManager.LoadScene(Application.loadedLevelName);
		Time.timeScale = 1;
        
		popUps[3].SetActive(true);        
	}

	public void Set_Sensitivity()
	{
		// Reads a child named "Slider" under the pause popup.
		float sensitivity = popUps[2].transform.Find("Slider").GetComponent<Slider>().value;		
		if(Singleton<Game_Controller>.Instance != null)
		{
			Singleton<Game_Controller>.Instance.ref_Constants._Set_Sensitivity_Bar(sensitivity);
		} 
	}	
	
	/// <summary>
	/// loose screen
	/// </summary>
	void EnableGameOver_UI()
	{
		popUps[0].SetActive(true);
	}
	
	void Update () {
		
	}
}
