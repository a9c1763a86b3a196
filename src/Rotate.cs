/*
 * Spins about X every physics step and destroys itself when a Body-tagged collider enters its
 * trigger.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	void FixedUpdate () {
		transform.Rotate(new Vector3(1, 0, 0));
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Body")
		{
			Destroy(gameObject);
		}
	}
}
