using UnityEngine;
using System.Collections;
using UnityEngine.AI;

/// <summary>
/// This script is for enemy AI to move between set of positions and start firing infront of the firing positions
/// this script will come in handy for level designers who can use this script by placing enemy AI on prior navigation areas
/// and manually placing the firing positions
/// </summary>
public class EnemyAI : MonoBehaviour {
	
	/// <summary>
    /// Set of positions for firing
    /// </summary>
	public Transform[] firingPositions;
	
	/// <summary>
    /// Position index for firing positions
    /// </summary>
	private int PosIndex;
	
	/// <summary>
    /// initiate components for naviagtion 
    /// </summary>
	private NavMeshAgent agent;
	
	/// <summary>
	/// has started firing 
	/// </summary>
	private bool isFiring;
	
	/// <summary>
	/// has reached position readyfor firing
	/// </summary>
	private bool OnDestination;
	
	/// <summary>
	/// the target to fire at 
	/// </summary>
	private Transform target;
	
	/// <summary>
	/// some delay between aiming at target nad firing
	/// </summary>
	private bool canAimTarget;
	
	/// <summary>
	/// enemy animation component
	/// </summary>
	private Animation anim;
	
	/// <summary>
	/// robot controller for hologram UI controller 
	/// </summary>
	private RobotControll robotController;
	
	/// <summary>
	/// indicates if enemy AI has invoked the method to activate navmesh
	/// </summary>
	private bool canMove;
	
	/// <summary>
	/// weapon controller responsibe for creating and firing weapons
	/// </summary>
	private WeaponController weaponController;

	/// <summary>
    /// used for initialization
    /// </summary>
    void Start()
    {
		canMove = false;
		isFiring = false;
		OnDestination = false;
		PosIndex = 0;
		weaponController = GetComponent<WeaponController>();
		target = GameObject.Find("RotationTarget").transform;
		anim = transform.Find("robot_01").GetComponent<Animation>();
		robotController = transform.Find("robot_01").GetComponent<RobotControll>();
		robotController.text = "Idle";
		robotController.text = "Run";
		// The agent is enabled only in ApplyNavMesh, 0.7 seconds later (scaled time), so the robot
		// stays put until then.
		Invoke("ApplyNavMesh",0.7f);
    }
	
	/// <summary>
	/// invoked after 0.7 seconds
	/// </summary>
	void ApplyNavMesh()
	{
		//the enemy AI has started to move 
		canMove = true;
		//intialize the navmesh and make it choose next available firing position
		agent = GetComponent<NavMeshAgent>();	
		agent.enabled = true;
		agent.destination = firingPositions[PosIndex].position;
	}

    /// <summary>
    /// invoked by the enginge every frame
    /// </summary>
    void Update ()
    {
		//if enemy AI has not invoked navmesh return
		if(!canMove)
		{
			// Until ApplyNavMesh runs, agent is null, so nothing below may run.
			return;
		}
		
		//if naivgation has reached set position and has not yet started firing asign the bollean variable and startfiring
		if(!OnDestination && !agent.pathPending && agent.remainingDistance<0.2f)
		{
			// Set before the coroutine starts, so each arrival starts PositionChanger only once.
			OnDestination = true;
			//start enemy AI firing at targets at a set rate 
			StartCoroutine(PositionChanger());
		}
		
		//when enemy AI fires rotate turqrets on target and fire weapons
		if(isFiring)
		{
			// Snaps to face the target every frame while firing. The smooth turn below is used
			// only in the aiming second.
			transform.LookAt(target);
			for(int i=0; i<weaponController.WeaponLists.Length; i++)
			{
				// Every weapon index is launched every frame for the whole 2-second firing window.
				weaponController.LaunchWeapon(i);
			}
		}
		
		//this method is simulated to stop the gun for a while as it beautifies its aesthetic nature
		if (canAimTarget)
		{
			Quaternion look = Quaternion.LookRotation(target.transform.position - transform.position);
			// At 60 fps the factor is about 5 × 0.0167 ≈ 0.083, so each frame closes roughly 8% of
			// the remaining angle.
			transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.smoothDeltaTime * 5.0f);
		}
    }
	
	/// <summary>
	/// display fire information on hologram and set navmesh to next available pposition
	/// </summary>
	IEnumerator PositionChanger()
	{
		//stop and aim for 1 seconds display related idle information
		robotController.text = "Idle";
		canAimTarget = true;
		// One stop lasts 1 + 2 + 0.2 = 3.2 seconds of scaled time, so it freezes while timeScale
		// is 0.
		yield return new WaitForSeconds(1.0f);
		
		//start firing for 2 seconds after displaying the fire information
		canAimTarget = false;
		isFiring = true;
		robotController.textFire = "Start Fire";
		yield return new WaitForSeconds(2.0f);
		
		//exit firing mode and display text on hologram with 0.2 secodns delay
		isFiring = false;
		robotController.textFire = "Stop Fire";
		yield return new WaitForSeconds(0.2f);
		
		//move and select next avaible firing position
		robotController.text = "Run";
		PosIndex++;
		if(PosIndex >= firingPositions.Length)
		{
			// Wraps to 0, so the robot cycles through the positions forever. firingPositions must
			// not be empty, since index 0 is read on start.
			PosIndex = 0;
		}
		agent.destination = firingPositions[PosIndex].position;
		// Cleared last, so Update only notices the next arrival after the new destination is set.
		OnDestination = false;
	}
}
