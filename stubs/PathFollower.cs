// Small working replacement for the path-following asset (PathManager, hoMove) that the game uses and that
// can't be had here: a path's child transforms are its waypoints, and a mover follows them at a steady speed.
using System.Linq;
using UnityEngine;

public class PathManager : MonoBehaviour
{
	public Transform[] waypoints => transform.children.ToArray();
}

public class hoMove : MonoBehaviour
{
	public PathManager pathContainer;
	public float speed = 20;
	int point;

	/// <summary>While enabled, moves toward the next waypoint, starting over at the path's end.</summary>
	void Update()
	{
		if (pathContainer == null) return;
		var points = pathContainer.waypoints;
		var target = points[point % points.Length].position;
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if ((transform.position - target).magnitude < 0.01f) point = (point + 1) % points.Length;
	}
}
