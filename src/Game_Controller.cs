using UnityEngine;

/// <summary>
/// Holds what the scenes share: the registered controllers, the settings and the level.
/// </summary>
public class Game_Controller : MonoBehaviour {

	public Sound_Controller ref_soundController;
	public Scene_Organiser ref_scene_organiser;
	public MainMenuUI ref_MainMenuUI;
	public TopBarUI ref_TopBarUI;
	public Constants ref_Constants = new Constants();

	public int selected_Level = 1;
	public int totalLevels = 5;
}
