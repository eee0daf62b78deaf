using UnityEngine;

/// <summary>
/// The player's settings, kept in the player prefs. Music and sound are on unless set to 0.
/// </summary>
public class Constants {

	public bool _Get_Music_Status()
	{
		return PlayerPrefs.GetInt("Music", 1) == 1;
	}

	public bool _Get_Sound_Status()
	{
		return PlayerPrefs.GetInt("Sound", 1) == 1;
	}

	public void _Set_Sensitivity_Bar(float sensitivity)
	{
		PlayerPrefs.SetFloat("Sensitivity", sensitivity);
	}
}
