/*
 * Eases this object toward the target's position plus an offset, after the frame's movement has
 * run.
 */
using UnityEngine;

// Follow behind target
public class CanvasFollower : MonoBehaviour {
	// Target for the Canvas to follow
	[SerializeField]
	Transform target;
	// The speed with which the Canvas position follows the target position
	[SerializeField]
	float smooth;
	// Value to position the Canvas the target position
	[SerializeField]
	Vector3 offset;

	public void LateUpdate()
	{
		// Each frame closes the fraction Time.fixedDeltaTime * smooth of the gap; for example,
		// 0.02 * 10 = 0.2 closes 20%, and 1 or more snaps straight to the goal.
		transform.position = Vector3.Lerp(transform.position, target.position + offset, Time.fixedDeltaTime  * smooth);
	}
}
