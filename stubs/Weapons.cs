// Small working replacement for the weapon-system asset (WeaponController, its launchers, MoverMissile) that
// the game uses and that can't be had here: launchers fire at their reload rate, each shot counted and printed.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	public WeaponLauncher[] WeaponLists;

	/// <summary>Fires weapon index, at most once per its reload time (scaled).</summary>
	public void LaunchWeapon(int index)
	{
		var weapon = WeaponLists[index];
		if (Time.time < weapon.nextShot) return;
		weapon.nextShot = Time.time + weapon.reloadTime;
		print(weapon.name + " shot " + ++weapon.shots);
	}
}

public class WeaponLauncher : MonoBehaviour
{
	public float reloadTime = 0.5f;
	public int shots;
	internal float nextShot;
}

/// <summary>While enabled, flies its object forward at a steady speed.</summary>
public class MoverMissile : MonoBehaviour
{
	public float Speed = 20;
	void Update() => transform.position += transform.forward * (Speed * Time.deltaTime);
}
