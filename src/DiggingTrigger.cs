using UnityEngine;

public class DiggingTrigger : MonoBehaviour 
{
  public MegaMorph morph ;

  float invEndTime;

	// Use this for initialization
	void Start () 
  {
    _position = transform.position;
    // Precomputed reciprocal; a looptime of zero gives infinity, and the height is then at its
    // end.
    invEndTime = 1.0f / morph.looptime;
	}

  Vector3 _position;
  Vector3 _temp;
	// Update is called once per frame
	void LateUpdate () 
  {
    _temp = transform.position;
    // Sinks the object from its start height to the fixed end height as the morph plays; Lerp
    // clamps past a ratio of 1.
    _temp.y = Mathf.Lerp(_position.y, -10.138916f , morph.looptime > 0 ? morph.animtime * invEndTime : 1);
    transform.position = _temp;
	}
}
