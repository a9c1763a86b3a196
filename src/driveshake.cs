/*
 * Each frame, places the top body at the main body's position plus a small random offset, making
 * it jitter.
 */
using UnityEngine;

public class driveshake : MonoBehaviour
{
    public GameObject Main_body;
    public GameObject top_body;

    public float vibvate_num;

    void Update()
    {
        // The same random value is used for X and Z, so the jitter runs along one diagonal from 0
        // to vibvate_num.
        float randomnum = Random.Range(0, vibvate_num);
        Vector3 offset = new Vector3(randomnum, 0, randomnum);
        top_body.transform.position = Main_body.transform.position + offset;
    }
}
