using UnityEngine;
using System.Collections;

public class FighterJetHandler : MonoBehaviour {
	
	/// <summary>
	///  the gun turqrets parent who look at target
	/// </summary>
	private GameObject gunsParent;
		
	/// <summary>
	/// flying jet
	/// </summary>
	public GameObject jetObj;
	
	/// <summary>
	/// fire position
	/// </summary>
	private Transform target;
	
	/// <summary>
	/// object to activate when hit and destroyed
	/// </summary>
	public GameObject smoke;
	
	/// <summary>
	/// weapon controller for managing weapons
	/// </summary>
	public WeaponController weaponController;
	
	/// <summary>
	/// has the fighter jet started firing
	/// </summary>
	private bool isFiring;
	
	/// <summary>
	/// use path mangener for the trajectoy of the fighter jet
	/// </summary>
	private PathManager pathManager;
	
	/// <summary>
	/// if the fighter jet has been destroyed
	/// </summary>
	private bool isDead;
	
	/// <summary>
	/// the index for the paths 
	/// </summary>
	private int pathContainerIndex;
	
	void Awake()
	{	
	}
	
	/// <summary>
	/// this method helps in defining what path the fighter jet uses
	/// assigns path container
	/// </summary>
	/// <param name="isLeft"> This indicates the fighter jet will fly from lefttothe right in the banner</param>
	public void defineFlyingPath(bool isLeft)
	{
		if(isLeft)
		{
			// Left jets start on JetPath_1 and others on JetPath_3. initializeJet then swaps 1↔2
			// and 3↔4, so a jet stays within its pair.
			pathContainerIndex = 1;
		}
		else
		{
			pathContainerIndex = 3;
		}
		// GameObject.Find only sees active objects, so JetPath_N must be active when this runs.
		pathManager = GameObject.Find("JetPath_" + pathContainerIndex).GetComponent<PathManager>();
		GetComponent<hoMove>().pathContainer = pathManager;
	}

	// for initialisation
	void Start () 
	{
		target = GameObject.Find("RotationTarget").transform;
		gunsParent = transform.Find("Jet/EnemyJet").gameObject;
	}
	
	/// <summary>
	/// this method helps to start new patch after fighter jet reaches end of path
	/// </summary>
	public void initializeJet()
	{
		// Matches exact object names. A container with any other name is left unchanged.
		if(GetComponent<hoMove>().pathContainer.name == "JetPath_1")
		{
			GetComponent<hoMove>().pathContainer = GameObject.Find("JetPath_2").GetComponent<PathManager>();
		}
		
		else if(GetComponent<hoMove>().pathContainer.name == "JetPath_2")
		{
			GetComponent<hoMove>().pathContainer = GameObject.Find("JetPath_1").GetComponent<PathManager>();
		}
		
		else if(GetComponent<hoMove>().pathContainer.name == "JetPath_3")
		{
			GetComponent<hoMove>().pathContainer = GameObject.Find("JetPath_4").GetComponent<PathManager>();
		}
		
		else if(GetComponent<hoMove>().pathContainer.name == "JetPath_4")
		{
			GetComponent<hoMove>().pathContainer = GameObject.Find("JetPath_3").GetComponent<PathManager>();
		}
	}
	
	/// <summary>
	/// this method starts firing
	///  start a coroutine which blocks countinous firing
	/// </summary>
	public void StartFiring()
	{
		StartCoroutine(FiringDelay());
	}
	
	/// <summary>
	/// this method helps jets to fire at a blocked rate
	/// if not taken care as in normal FixedUpdate one method will call continous weaponController.LaunchWeapon(i) multiple time almost every frame
	/// but coroutine runcommand once 
	/// </summary>
	IEnumerator FiringDelay()
	{
		isFiring = true;
		// One burst lasts 1 second of scaled time, and every weapon fires each frame during it.
		yield return new WaitForSeconds(1.0f);
		isFiring = false;
	}


	/// <summary>
	/// invoked by the engine every frame
	/// </summary>
	void Update ()
	{
		// stop taking commands once destroyed
		if(isDead)
		{
			// Once hit, the jet stops aiming and firing while it falls.
			return;
		}
		gunsParent.transform.LookAt(target);
		
		//if fire command reached start firing all weapons
		if(isFiring)
		{
			for(int i=0; i<weaponController.WeaponLists.Length; i++)
			{
				weaponController.LaunchWeapon(i);
			}
		}
	}

    /// <summary>
    /// invoked when hit by fire and start smoking and set a timer to remove 
    /// </summary>
    public void DestructionMessage()
    {
		isDead = true;
		// gravity starts to work on the fighter jet as a physical body is added
		gameObject.AddComponent<Rigidbody>();
        smoke.SetActive(true);
        // Scaled time, so during a pause the wreck stays until play resumes.
        Invoke("destroyJet", 1.0f);
    }

    /// <summary>
    /// remove the jet from the scene
    /// </summary>
    void destroyJet()
    {
        Destroy(gameObject);
    }



}
