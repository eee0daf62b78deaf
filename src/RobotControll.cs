using UnityEngine;

/// <summary>
/// The robot's hologram: it shows the robot's state and its firing.
/// </summary>
public class RobotControll : MonoBehaviour {

	string state, fire;

	public string text
	{
		get { return state; }
		set { state = value; print(name + " hologram: " + value); }
	}

	public string textFire
	{
		get { return fire; }
		set { fire = value; print(name + " hologram: " + value); }
	}
}
