/*
 * While zoom is on, watches this object against two marker objects and raises turn and enables the
 * main camera's SmoothFollow when it enters a box near them.
 */
using UnityEngine;

public class CameraTurn : MonoBehaviour {
	public GameObject area_line;
	public GameObject area_line2;
	public digMap map;
	public bool turn;

	public float distX;
	public GameObject MainCamera;
	public ModeOption option;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!option.zoom_on)
		{
			return;
		}

		distX = transform.position.x - area_line.transform.position.x;
		float distZ = transform.position.z - area_line2.transform.position.z;
		// The box is up to 25 units behind area_line2 on Z, within 10 units of area_line on X and
		// at or below its height; e.g. 10 units behind gives distZ -10, which passes.
		if (distZ <= 0 && distZ >= -25)
		{
			float distMove = transform.position.x - area_line.transform.position.x;
			if (transform.position.y <= area_line.transform.position.y
			    && distMove <= 10 && distMove >= -10)
			{
				if(map.score >= 80) return;
				
				turn = true;
				
				MainCamera.GetComponent<SmoothFollow>().enabled = true;
			}
		}
		
		// Only rising back to area_line's height clears turn; SmoothFollow stays enabled.
		if (transform.position.y >= area_line.transform.position.y)
		{
			turn = false;
		}
	}
}
