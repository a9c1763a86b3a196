// Stand-in for MegaFiers (the mesh-deforming kit): morph timeline, point-cache time and crumple scale; own code written from the game's calls.
using UnityEngine;

public class MegaMorph : MonoBehaviour {
	public float looptime = 1f;
	public float animtime;

	public void SetAnimTime(float t) {
		animtime = Mathf.Clamp(t, 0f, looptime);
	}
}

public class MegaPointCache : MonoBehaviour {
	public float time;
}

public class MegaCrumple : MonoBehaviour {
	public float scale = 1f;
}
