/*
 * Each physics step, moves the camera toward the target at a speed proportional to the remaining
 * gap, ignoring any depth difference, then adds the fixed offset.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour {

	public float interpVelocity;
	public float minDistance;
	public float followDistance;
	public GameObject target;
	public Vector3 offset;
	private Vector3 targetPos;
	// Use this for initialization
	void Start () {
		targetPos = transform.position;
	}

	void FixedUpdate() {
		if (target)
		{
            Vector3 posNoZ = transform.position;
            posNoZ.z = target.transform.position.z;
            Vector3 tempPos = target.transform.position - posNoZ;
			// At a 0.02 s physics step, 50 × distance × 0.02 covers the whole gap, so the camera
			// reaches the target in a single step.
			interpVelocity = tempPos.magnitude * 50.0f;
            targetPos = transform.position + (tempPos.normalized * interpVelocity * Time.deltaTime);
			transform.position = targetPos + offset;
		}
	}
}
