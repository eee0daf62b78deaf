using UnityEngine;

/// <summary>
/// The main menu's top bar: one of its two buttons shows at a time.
/// </summary>
public class TopBarUI : MonoBehaviour {

	public GameObject[] buttons;

	void Awake()
	{
		Singleton<Game_Controller>.Instance.ref_TopBarUI = this;
	}

	public void ChangeButton()
	{
		foreach (GameObject button in buttons)
			button.SetActive(!button.activeSelf);
	}
}
