using UnityEngine;

/// <summary>
/// The dig scene's option settings, set in the scene.
/// </summary>
public class ModeOption : MonoBehaviour {

	// Read by CameraTurn: lets the camera follow the bucket near the area line.
	public bool zoom_on = true;

	// Read by digMap: counts lever shakes as fouls.
	public bool levershake_on = true;
}
