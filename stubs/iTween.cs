// Stand-in for iTween (the tweening kit): ShakeRotation only; own code written from the game's calls.
using UnityEngine;

public class iTween : MonoBehaviour {
	Quaternion original;
	Vector3 amount;
	float time, elapsed;
	bool done;

	/// <summary>Shakes target's local rotation by up to ±amount degrees per axis for time seconds, then restores it.
	/// A shake already running is restarted and keeps its original rotation.</summary>
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) {
		if (target == null) return;
		iTween shake = target.GetComponent<iTween>();
		if (shake == null || shake.done) {
			shake = target.AddComponent<iTween>();
			shake.original = target.transform.localRotation;
		}
		shake.amount = amount;
		shake.time = time;
		shake.elapsed = 0f;
	}

	void Update() {
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			transform.localRotation = original;
			done = true;
			Destroy(this);
			return;
		}
		Vector3 offset = new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
		transform.localRotation = original * Quaternion.Euler(offset);
	}
}
