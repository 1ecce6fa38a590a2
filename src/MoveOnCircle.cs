/*
 * Moves the object around center on a circle of the given radius, advancing currentAngle by speed
 * radians per second.
 */
using UnityEngine;

public class MoveOnCircle : MonoBehaviour {
	public Transform center;
	public float radius = 1;
	public float speed = 1;

	public float currentAngle;

	void Update () {
		currentAngle += Time.deltaTime * speed;

		// The two-argument Vector3 sets z to 0.
		transform.position = new Vector3 (center.position.x + Mathf.Cos (currentAngle) * radius, center.position.y + Mathf.Sin (currentAngle) * radius);
	}
}
