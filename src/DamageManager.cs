/*
 * Tracks hit points for the player, soldiers, vehicles and obstacles, and runs the death sequence
 * that fits each kind. Start caches the HUD health bar only for the player collider. ApplyDamage
 * plays a hit sound, subtracts damage, shows damage feedback and calls Dead once HP reaches zero.
 * Dead picks its branch by object name and tag, notifies the scene organiser or game-over UI, and
 * schedules destruction.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {


	public int HP=100;
	public AudioClip[] HitSound;
	public GameObject Effect;

	private HealthBarValue ref_HealthBar_Value;
	public GameObject ref_damgeSplash;
	public GameObject smokeParticals;
	


	void Start()
	{

		if(gameObject.name=="PlayerCollider")
		{
			// Only the player caches this bar, so on other objects the field stays null; only the
			// player branch uses it.
			ref_HealthBar_Value=GameObject.Find("Canvas/HUD/HealthSlider/Fill Area/Fill").GetComponent<HealthBarValue>();
		}

	
	}


	public void ApplyDamage(int damage){
		
		// Stops repeated deaths while a dead object waits out its delayed Destroy.
		if (HP <= 0)
		{
			return;
		}

		if(HitSound.Length>0){
			AudioSource.PlayClipAtPoint(HitSound[Random.Range(0,HitSound.Length)],transform.position);
		}
		// Example: HP 100 and damage 60 leave 40, which turns on smoke but does not kill.
		HP = HP - damage;

		// PLAYER
		if(gameObject.name=="PlayerCollider")
		{
			//BLOOD APPLY CALL
			ref_damgeSplash.SetActive(true); 

			//SMOKE CLOUD
			if(HP<=50)
				smokeParticals.SetActive(true);

			ref_HealthBar_Value.UpdateProgressBar(HP);
	
		}

		// ENEMIES
		if(gameObject.tag!="Soldier" && gameObject.tag!="SoldierRPG")
		{
			// Soldier-tagged objects never show smoke.
			if(HP<=50)
				smokeParticals.SetActive(true);
		}
		
		if(HP <= 0){
			Dead();
		}
	}
	
	void Dead(){
		if(Effect){
			Instantiate(Effect,transform.position,transform.rotation);
		}

		if(gameObject.name=="PlayerCollider")
		{
			GameObject.Find("PopupParents").GetComponent<GameplayUiHandler>().Game_Over();
		}
		else
		{
			if(gameObject.tag=="Soldier" || gameObject.tag=="SoldierRPG")
			{
				GameObject.Find("SceneOrganiser").GetComponent<Scene_Organiser>().robotDestructionAnim(gameObject.transform.position);
				// The object is only removed at the end of the frame, so the death voice below
				// still plays.
				Destroy(gameObject);
				if(Singleton<Game_Controller>.Instance.ref_soundController!=null)
				{
					Singleton<Game_Controller>.Instance.ref_soundController.playDeathVoice();
				}
			}
			else
			{		
					// Stripping movement and weapons makes the wreck stay still during its delayed
					// removal.
					Destroy(GetComponent<hoMove>());
					Destroy(GetComponent<WeaponController>());


					if(gameObject.tag=="Heli")
					{
						GetComponent<HeliHandler>().HeliDeadMessage();
						GameObject.Find("SceneOrganiser").GetComponent<Scene_Organiser>().resetHeliCounter();
					}
					else if(gameObject.name=="EnemyTank")
					{
						GameObject.Find("SceneOrganiser").GetComponent<Scene_Organiser>().resetTankCounter();
						GetComponent<VehicleHandler>().DestructionMessage();				
					}
					else if(gameObject.name=="EnemyJet")
					{
					GameObject.Find("SceneOrganiser").GetComponent<Scene_Organiser>().resetJetCounter();
					transform.parent.transform.parent.GetComponent<FighterJetHandler>().DestructionMessage();
						Destroy(transform.parent.transform.parent.GetComponent<hoMove>());
						Destroy(GetComponent<BoxCollider>());
					}
			}

			
			// A tank removes its parent object after 1.5 seconds; other objects remove themselves
			// after 2 seconds.
			if(gameObject.name=="EnemyTank")
				Destroy(gameObject.transform.parent.gameObject,1.5f);
			else
				Destroy(gameObject,2.0f);

			if(gameObject.tag=="Obstacle")
			{
				// An obstacle launches the missile on its sibling BarrelObj instead of checking
				// whether the level is cleared.
				GameObject alarmMissile=gameObject.transform.parent.transform.Find("BarrelObj").gameObject;
				alarmMissile.GetComponent<MoverMissile>().enabled=true;
			}
			else
			{
					GameObject.Find("SceneOrganiser").GetComponent<Scene_Organiser>().CheckLevelCleared();
			}

			
		}
	}
}
