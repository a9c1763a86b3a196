/*
 * Forwards trigger entry and exit to recieve as method + "Enter" or "Exit", passing the colliding
 * object.
 */
using UnityEngine;

public class DrivePoint : MonoBehaviour
{
	public GameObject recieve;
	
	public string method;
			
	void OnTriggerEnter (Collider other) {
		recieve.SendMessage(method + "Enter", other.gameObject);
	}
	
	void OnTriggerExit (Collider other) {
		recieve.SendMessage(method + "Exit", other.gameObject);
	}	
}
