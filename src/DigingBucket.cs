/*
 * Simulates loading and emptying a digging bucket from its tilt and position, and reports progress
 * or failures. Each frame Update refreshes the list of Stone-tagged objects, runs UpdateSoil then
 * UpdateDropArea, and sets diging speeds from a downward raycast and the overload state. Trigger
 * enter and exit callbacks set the shared flags (static shoveling, overloaded, dropCheck,
 * forepush, stall) and send failure codes or messages to reciever. soil.time acts as an inverse
 * fill level, where 1 is empty and lower values are fuller. Loads are counted as they are poured,
 * and after four loads, entering the drop zone arms the flattening check that gates DIG_FINISH.
 */
using UnityEngine;

public class DigingBucket : MonoBehaviour
{
    private readonly float DROP_ANIMATETIME = 3.3333333f;

    public float LimitLine;
    public Vector3 shovelingRange = new Vector3(55f, 120f, 5f);
    public Vector3 pouringRange = new Vector3(80f, 120f, 0f);
    public static bool shoveling = false;
    public static bool droped;
    public bool stall;
    public bool forespeed;

    public ParticleSystem particeSoil;
    public MegaPointCache soil;
    public MegaCrumple soilcrumple;
    public Transform sourcePosition;
    public Transform point;
    public MegaMorph digging;
    public MegaMorph drop;
    public GameObject reciever;
    public GameObject target;
    public GameObject[] delete;
    public GameObject stone_parent;

    private Transform _transform;
    private Vector3 distance;
    private float diggingTime;
    private float pouringValue;
    private Vector2 dropRange = Vector2.zero;
    private bool dropCheck;
    private Vector3 dropPosition;
    private float dropValue;
    private bool dropFlatFinish;
    private bool forepush;
    private int shovelingCount;
    private bool soilDropped;

    public Diging diging;
    public DigingShake digingShake;
    public DigingWarning diesel;
    public DigMessage guide;
    public DigingWarning shovelingSound;
    public UIDigRightControl control_R;
    public UIDigLeftControl control_L;
    public int int_foul_overload;
    public UILabel DIGstage;

	private float bucketangle;
	private float foreangle;
    private float dist;
    private bool overloaded;

    /// <summary>
    /// Degrees between world up and the bucket's forward axis, from 0 to 180. Above 100 counts as
    /// tipped for digging, and the span from 80 to 120 sets the pour rate.
    /// </summary>
    private float Angle { get { return Vector3.Angle(Vector3.up, _transform.forward); } }

    GameObject stone;
    public GameObject cube;
    public GameObject cube_;
    float cubeDelay;
    float CUBE_DELAY = 0.3f;
    float shovelingForeX;

    public int score;


	// Use this for initialization
	void Start ()
	{
        cubeDelay = CUBE_DELAY;
	    // Reset here because a static value survives PositionReset's scene reload.
	    shoveling = false;
		_transform = transform;
        // Each successful pour adds 20 to score, so score / 20 is the number of pours shown.
        DIGstage.text = "굴삭작업 횟수: " + (score / 20).ToString();
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Refreshed every frame. UpdateSoil turns on gravity for these objects while pouring, and
        // DeleteStone destroys whatever the array holds when it runs.
        delete = GameObject.FindGameObjectsWithTag("Stone");

		UpdateSoil ();
		UpdateDropArea ();
        

        if (particeSoil.isPlaying)
        {
            if (gameObject.GetComponentInChildren<MegaPointCache>().time > 0.4f)
            {
                particeSoil.Stop();
            }
        }

        if (shoveling)
        {
            diesel.On();
        }
        else
        {
            // UpdateSpeed runs before the raycast block, so inside the 6 to 13 band the lower
            // speeds set below win for this frame.
            UpdateSpeed();
            diging.fore.min = -75f;
        }

        RaycastHit hit;
        Vector3 fwd = transform.TransformDirection(Vector3.down) * 10;
        Debug.DrawRay(point.position, fwd, Color.green);
        if (Physics.Raycast(point.position, fwd, out hit))
        {
            // Measured to the hit collider's transform position, not to the hit point.
            dist = Vector3.Distance(point.position, hit.collider.transform.position);
            if (dist > 6 && dist < 13)
            {
                diging.bucket.speed = 20f;
                diging.fore.speed = 10;
                diging.upper.speed = 10;
                diesel.On();

                if(!forepush)
                {
                    forespeed = true;
                }
            }
            else
            forespeed = false;

            if (overloaded)
            {
                // Angles are compared as truncated integers against those saved on entering
                // DIG_OVER. Moving either one by a whole degree while overloaded slows both and
                // sends the failure on every frame.
                if ((int)bucketangle != (int)diging.bucket.angle || (int)foreangle != (int)diging.fore.angle)
                {
                    diging.bucket.speed = 5;
                    diging.fore.speed = 5;
                    reciever.SendMessage("OnFail", 8);
                }
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "DIG_DIGGING")
        {
            forepush = false;

            // Entering tipped past 100 degrees starts a load and saves the animation time and fore
            // angle that UpdateSoil measures from. An angle of exactly 100 matches neither branch.
            if (Angle > 100f)
            {
                shoveling = true;
                diggingTime = digging.animtime;
                shovelingForeX = diging.fore.angle;
            }

            if (Angle < 100f)
			{                
                // Entering at under 100 degrees is ignored while the bucket already holds more
                // than half a load.
                if (soil.time < 0.5)
                {
                    return;
                }

                shoveling = false;
                DeviceVibrate.Play();
                reciever.SendMessage("OnFail", 18);
                _Play();
            }
        }

		else if (other.tag == "DIG_OVER")
		{
            if (!overloaded)
 			{
 				bucketangle = diging.bucket.angle;
 				foreangle = diging.fore.angle;
                overloaded = true;
                // Counted once per entry because overloaded stays true until the over-trigger exits.
                int_foul_overload++;
 			}
		}

        else if (other.tag == "DIG_DROP")
		{
            forepush = true;
            if (!dropFlatFinish)
            {
                // Needs at least four loads. dropRange then runs from 1.667 before the current
                // drop animation time, floored at 0, up to that time; for example, animtime 2.5
                // gives 0.833 to 2.5.
                if (shovelingCount > 3)
                {
                    dropCheck = true;

                    dropPosition = _transform.position;
                    dropRange.x = Mathf.Max(drop.animtime - 0.5f * DROP_ANIMATETIME, 0f);
                    dropRange.y = drop.animtime;
                }
                else if (shovelingCount <= 3)
                {
                    reciever.SendMessage("OnFail", 7);
                }
            }
            else
            {
                // After flattening, entering the drop zone enables the finish trigger handled by
                // the next branch.
                GameObject end = GameObject.FindWithTag("DIG_FINISH");
                end.collider.enabled = true;
            }
		}

        else if (other.tag == "DIG_FINISH")
		{
            if (dropFlatFinish)
            {
                Debug.Log("Score +20");
                GameEvent.notify(GameEvent.TAG.DIG_FINISH);
            }
		}

        else if (other.tag == "DIG_FAIL")
        {
            if ("area_line_side" == other.name)
            {
                reciever.SendMessage("OnFail", 12);
            }
            else
            {
                reciever.SendMessage("ShowMessage", 11);
            }
        }

        else if (other.tag == "DIG_FAIL_2")
        {
            reciever.SendMessage("ShowMessage", 21);
        }

        else if (other.tag == "DIG_FAIL_3")
        {
            reciever.SendMessage("ShowMessage", 20);
        }

        else if (other.tag == "DIG_FAIL_4")
        {
            reciever.SendMessage("ShowMessage", 12);
        }

        else if (other.tag == "DIG_WARNNING")
		{
			reciever.SendMessage("OnFoulEnter");
		}
        else if (other.tag == "DIG_TERRAIN")
        {
            reciever.SendMessage("OnFail", 12);
            DeviceVibrate.Play();
            stall = true;
        }
	}

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "DIG_DIGGING")
        {
            // Leaving the dig area ends the load and clears the per-load pour total and the
            // outside-drop flag.
            shoveling = false;
            pouringValue = 0f;
            soilDropped = false;
            reciever.SendMessage("OnFailExit");
        }

		else if (other.tag == "DIG_DROP")
        {
            dropCheck = false;
            diging.upper.max = 10f;

        }

		else if (other.tag == "DIG_WARNNING")
		{
			reciever.SendMessage("OnFoulExit");
			reciever.SendMessage("OnFailExit");
		}

        else if (other.tag == "DIG_FAIL")
        {
            reciever.SendMessage("OnFailExit");
        }

        else if (other.tag == "DIG_TERRAIN")
        {
            reciever.SendMessage("OnFailExit");
            stall = false;
        }
		else if (other.tag == "DIG_OVER")
		{
			overloaded = false;
		}
    }

    void UpdateSoil()
    {
        if(shoveling)
        {
            digingShake.vibrateRange = 0.06f;
            if(control_R.play)
            shovelingSound.On();

            if (control_L.play)
            shovelingSound.On();

            // Once the bucket is at least 60 percent full, stones spawn under stone_parent.
            // cubeDelay counts from 0.3 down to -0.5, so one stone appears every 0.8 seconds, with
            // an integer x offset from -3 to 2.
            if (soil.time <= 0.4f)
            {
                soilcrumple.scale = 1.2f;

                cubeDelay -= Time.deltaTime;
                if (cubeDelay <= -0.5f)
                {
                    Vector3 stonePos = stone_parent.transform.position;
                    stone = Instantiate(cube_,
                                 new Vector3(stonePos.x + Random.Range(-3, 3), stonePos.y + (2 - soil.time), stonePos.z),
                                 Quaternion.identity) as GameObject;
                    cubeDelay = CUBE_DELAY;
                    stone.transform.parent = stone_parent.transform;
                }
            }


            // A tenth of how far fore has moved since the load began. Above 0.3, this movement
            // also fills the bucket.
            float diffFore = 0.1f * (diging.fore.angle - shovelingForeX);
            // spoon falls from 1 at 55 degrees to 0 at about 109. At 90 degrees it is 1 - 35 * 1.2
            // / 65 = 0.354.
            float spoonScale = 1.2f / (shovelingRange.y - shovelingRange.x);
            float spoon = 1f - Mathf.Clamp01((Angle - shovelingRange.x) * spoonScale);

            distance = _transform.position - sourcePosition.position;
            // depthFactor is 1 while the bucket is up to 5 above sourcePosition and 0 at 10 or
            // more; a height of 7.5 gives 0.5.
            float depthFactor = 1f - Mathf.Clamp01((distance.y - shovelingRange.z) * (1f / shovelingRange.z));
            if (diffFore > 0.3f)
            {
                soil.time = Mathf.Min(soil.time, 1f - (spoon * diffFore));
            }
            // Min makes filling one-way during a load. With depthFactor 1 and spoon 0.354,
            // soil.time drops to 0.646 and cannot rise until pouring starts.
            soil.time = Mathf.Min(soil.time, 1f - (depthFactor * spoon));
            // Advances the digging morph by (1 - soil.time) * 0.833 past its start, for example
            // 0.295 at soil.time 0.646.
            digging.SetAnimTime(diggingTime + (1f - soil.time) * 0.25f * DROP_ANIMATETIME);
        }
		else if (soil.time < 1f)
		{
            digingShake.vibrateRange = 0.01f;
            float invPouringRange = 1f / (pouringRange.y - pouringRange.x);
            // The rate rises from 0 at 80 degrees to 1 at 120. At 100 degrees it is 0.5, which
            // empties a full bucket in two seconds.
            float pourRate = Mathf.Clamp01((Angle - pouringRange.x) * invPouringRange);			
            float delta = pourRate * Time.deltaTime;

            if (1f > soil.time && delta > 0f)
            {
                if (!particeSoil.isPlaying)
                {
                    particeSoil.Play();                    
                }
                // Shrinks per frame rather than per second.
                soilcrumple.scale -= 0.0069f;

                cubeDelay -= Time.deltaTime;
                if (cubeDelay <= 0)
                {
                    Instantiate(cube,
                                 new Vector3(particeSoil.transform.position.x + Random.Range(0f, 6f), particeSoil.transform.position.y,
                                             particeSoil.transform.position.z),
                                 Quaternion.identity);
                    cubeDelay = CUBE_DELAY;
                }

                for (int i = 0; i < delete.Length; i++)
                    delete[i].rigidbody.useGravity = true;
            }
            else if (particeSoil.isPlaying)
            {
                particeSoil.Stop();
            }

            soil.time += delta;
			// With no pour this frame, the raycast and the final clamp are skipped. soil.time is
			// unchanged in that case.
			if (delta <= 0)
			{
				return;
			}

            RaycastHit hit;
            if (Physics.Raycast(point.position, -Vector3.up, out hit))
            {
                shovelingSound.On();

                if (hit.collider.tag == "DIG_DIGGING" && soil.time < 1f)
                {
                    // Pouring over the dig area rewinds the digging morph by delta * 1.167.
                    digging.SetAnimTime(digging.animtime - delta * 0.35f * DROP_ANIMATETIME);
                }

				if (hit.collider.tag == "DIG_DROP")
				{
                    shovelingSound.On();

                    if (soil.time < 1f)
                    {
                        pouringValue += delta;
                        drop.SetAnimTime(drop.animtime + delta * 0.25f * DROP_ANIMATETIME);
                    }

                    // The enclosing branch needs soil.time below 1 at the start of the frame. This
                    // block therefore runs only on the frame the bucket empties, so each load is
                    // scored or failed once.
                    if ((soil.time >= 1f) && shoveling == false)
                    {
                        // pouringValue sums the pour made over the drop zone since leaving the dig
                        // area, so more than 0.83 of the load must land there.
                        if (pouringValue <= 0.83f)
                        {
                            Debug.Log("Lack of Soil");
                            reciever.SendMessage("OnFail", 16);
                        }
                        else
                        {
                            Debug.Log("Soil is abound.");
                            Debug.Log("Score +20");
                            score += 20;
                            DIGstage.text = "굴삭작업 횟수: " + (score / 20).ToString();
                            GameEvent.notify(GameEvent.TAG.DIG_POUR);
                        }
                        shovelingCount++;
                    }
				}

                // Soil dropped outside the drop zone counts once per load.
                if (hit.collider.tag == "DIG_AREA_1" && soil.time >= 0.1f && !soilDropped)
                {
                    soilDropped = true;
                    shovelingCount++;
                    reciever.SendMessage("OnFail", 10);
                }
            }
        }
        else
        {
            if (particeSoil.isPlaying)
            {
                // Stone-tagged objects are destroyed three seconds after the particles stop.
                Invoke("DeleteStone", 3.0f);
                particeSoil.Stop();
            
                if ((int)soilcrumple.scale <= 0f)
                {
                    soilcrumple.scale = 0f;
                }
            }
        }

		// Pouring can push soil.time past 1, and the clamp keeps it within 0 to 1.
		soil.time = Mathf.Clamp01(soil.time);
    }

    void UpdateSpeed()
    {
        // Runs only while not shoveling. Each speed below its threshold is raised: the bucket to
        // 40, and fore and upper to 25.
        if (diging.bucket.speed < 30.1f)
        {
            diging.bucket.speed = 40f;
        }

        if (diging.fore.speed < 25.1f)
        {
            diging.fore.speed = 25f;
        }

        if (diging.upper.speed < 25.1f)
        {
            diging.upper.speed = 25f;
        }
    }

    void UpdateDropArea()
    {
        if (!dropCheck)
        {
            return;
        }

        Vector3 a = new Vector3(dropPosition.x, 0f, dropPosition.z);
        Vector3 b = new Vector3(_transform.position.x, 0f, _transform.position.z);
        Vector3 c = b - a;
        // Horizontal travel from the point where the drop zone was entered, divided by 15. It only
        // grows, and 9 units reaches 0.6.
        dropValue = Mathf.Max(c.magnitude * 0.06666667f, dropValue);
        
        if (shovelingCount >= 4)
        {
            // Tested before dropFlatFinish is updated, so the notification fires only on the frame
            // the threshold is first crossed.
            if (!dropFlatFinish && dropValue >= 0.6f)
            {
                Debug.Log("Score +20");
                GameEvent.notify(GameEvent.TAG.DIG_FLAT);
                DIGstage.text = "평탄화작업 단계";
            }

            dropFlatFinish = dropValue >= 0.6f;
        }

        // Lerp clamps its factor, so the drop morph stays at dropRange.y until dropValue passes
        // 0.3. It reaches the midpoint at 0.8 and dropRange.x at 1.3.
        drop.SetAnimTime(Mathf.Lerp(dropRange.x, dropRange.y, 1.3f - dropValue));
    }

    void PositionReset()
    {
        // Reloads the dig scene, discarding all instance state.
        Application.LoadLevel("dig");
    }

    void _Play()
    {
        reciever.SendMessage("OnFail", 18);
        float delay = 0.5f;
        float amount = 2.0f;
        // Shakes target's rotation by 2 on each axis over 0.5 seconds.
        iTween.ShakeRotation(target, new Vector3(amount, amount, amount), delay);
    }

    void DeleteStone()
    {
        for (int i = 0; i < delete.Length; i++)
            Destroy(delete[i]);
    }
}
