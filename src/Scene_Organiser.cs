using UnityEngine;

/// <summary>
/// Keeps count of the units in play and tells when the level is cleared.
/// </summary>
public class Scene_Organiser : MonoBehaviour {

	/// <summary>
	/// Set once the game is over; no level is cleared after that.
	/// </summary>
	public bool isEvent_Active;
	public GameObject destructionEffect;
	public int heliCount, tankCount, jetCount;

	void Awake()
	{
		Singleton<Game_Controller>.Instance.ref_scene_organiser = this;
	}

	public void robotDestructionAnim(Vector3 position)
	{
		Instantiate(destructionEffect, position, Quaternion.identity);
	}

	public void resetHeliCounter()
	{
		heliCount = 0;
	}

	public void resetTankCounter()
	{
		tankCount = 0;
	}

	public void resetJetCounter()
	{
		jetCount = 0;
	}

	/// <summary>
	/// The level is cleared when no enemy is left alive: the player and obstacles don't count.
	/// </summary>
	public void CheckLevelCleared()
	{
		foreach (DamageManager unit in FindObjectsOfType<DamageManager>())
		{
			if (unit.HP > 0 && unit.name != "PlayerCollider" && unit.gameObject.tag != "Obstacle")
				return;
		}
		if (!isEvent_Active)
			GameObject.Find("PopupParents").GetComponent<GameplayUiHandler>().Game_Complete();
	}
}
