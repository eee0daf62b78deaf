using UnityEngine;

public class VehicleHandler : MonoBehaviour {

	public GameObject smoke;

	/// <summary>
	/// The destroyed tank smokes.
	/// </summary>
	public void DestructionMessage()
	{
		smoke.SetActive(true);
	}
}
