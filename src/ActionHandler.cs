using UnityEngine;

public enum GameScreen { MAIN_MENU_SCREEN, CHAR_SELECTION_SCREEN }

/// <summary>
/// Shows one screen of the main menu scene and hides the others. screens are in GameScreen order.
/// </summary>
public class ActionHandler : MonoBehaviour {

	public GameObject[] screens;
	static ActionHandler current;

	void Awake()
	{
		current = this;
	}

	public static void setUIScreen(GameScreen screen)
	{
		for (int i = 0; i < current.screens.Length; i++)
			current.screens[i].SetActive(i == (int)screen);
	}
}
