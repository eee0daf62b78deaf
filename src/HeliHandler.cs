using UnityEngine;

public class HeliHandler : MonoBehaviour {

	public GameObject smoke;

	/// <summary>
	/// The shot-down helicopter smokes and falls as a physical body.
	/// </summary>
	public void HeliDeadMessage()
	{
		smoke.SetActive(true);
		gameObject.AddComponent<Rigidbody>();
	}
}
