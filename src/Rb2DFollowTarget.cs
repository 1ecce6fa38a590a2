/*
 * On each physics step, moves the Rigidbody2D to the target's position while a target is set.
 */
using UnityEngine;

public class Rb2DFollowTarget : MonoBehaviour {
	
	public Transform target;
	
	private Rigidbody2D rb;
	
	void Start () {
		rb = GetComponent <Rigidbody2D> ();
	}
	
	void FixedUpdate () {
		if (target != null) {
			rb.MovePosition (target.position);
		}
	}
}
