using UnityEngine;

/// <summary>
/// The gameplay buttons: the fire button and the cross hairs.
/// </summary>
public class ButtonsClickHandler : MonoBehaviour {

	public GameObject crossHairs;
	public bool firePressed;

	public void DisableCrossHairs()
	{
		crossHairs.SetActive(false);
	}

	public void EnableCrossHair()
	{
		crossHairs.SetActive(true);
	}

	public void FirePressedEnd()
	{
		firePressed = false;
	}
}
