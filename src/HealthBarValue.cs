using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the fill of the HUD's HealthSlider (HealthSlider/Fill Area/Fill): the slider shows the player's HP.
/// </summary>
public class HealthBarValue : MonoBehaviour {

	public void UpdateProgressBar(int hp)
	{
		transform.parent.parent.GetComponent<Slider>().value = hp;
	}
}
