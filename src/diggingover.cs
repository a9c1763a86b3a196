/*
 * Lowers this object from its starting height toward y = -15 in step with the linked MegaMorph
 * animation time, applied in LateUpdate after the animation has advanced.
 */
using UnityEngine;

public class diggingover : MonoBehaviour
{
    public MegaMorph morph;
    private float invEndTime;
    private Vector3 _position;
    private Vector3 _temp;

    void Start()
    {
        _position = transform.position;
        // With a looptime of 6, this is 0.2, so the object reaches -15 at animtime 5; Lerp clamps
        // any later values.
        invEndTime = 1.2f / morph.looptime;
    }

    void LateUpdate()
    {
        _temp = transform.position;
        // When looptime is not positive, the object goes straight to -15.
        _temp.y = Mathf.Lerp(_position.y, -15f, morph.looptime > 0 ? morph.animtime * invEndTime : 1);
        transform.position = _temp;
    }
}
