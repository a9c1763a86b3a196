/*
 * Turns keyboard input into four excavator joint angles and applies them as local rotations each
 * frame while the static play flag is set. Boom, arm and bucket move at fixed speeds and are
 * clamped to their limits, with the boom's max raised by uppermax from the map score. The body
 * swing is unclamped, speeds up while held and is blocked while the bucket reports shoveling;
 * other scripts read the angle fields as the current pose.
 */
using UnityEngine;
using System;

public class Diging : MonoBehaviour
{
	[Serializable]
	public class AXIS
	{
		public Transform node;
    public float speed;
		public float min;
		public float max;
		
    [HideInInspector]
    public float angle;

    public float angleR;
    public float angleL;
	}

  public static bool play;

  public DigingBucket DigingBucket;

  public DigingWarning leversound;

  public DigingWarning caution;

	public UILabel preMessage;

  public bool	keyboard = true;
	
  public AXIS	body;
  public AXIS	upper;
  public AXIS	fore;
  public AXIS	bucket;
 
  public static bool tutorial = true;

  public AudioSource diesel;

  float correction;

  digMap map;

  float timeSpan;

  void Start () 
  {
    body.angle = 0;
    upper.angle = 0;
    fore.angle = 0;
    bucket.angle = 0;
    map = GameObject.Find("Map").GetComponent<digMap>();
  }

  public Rigidbody Cabin;
  public AudioClip shakesound;
	void Update () 
  {
    if( false == play )
    {
      return;
    }
    // Runs before input so the new boom limit applies to this frame's clamp.
    uppermax(map.score/20);
    if( true == keyboard )
    {
      if(Input.GetKey(KeyCode.UpArrow))
			{
				upper.angle += upper.speed * Time.deltaTime;
        leversound.On();
			}	
      else if(Input.GetKey(KeyCode.DownArrow))
					{
						upper.angle -= upper.speed * Time.deltaTime;
            leversound.On();
					}
      if (Input.GetKey(KeyCode.LeftArrow))
          {
            bucket.angle += bucket.speed * Time.deltaTime;
            leversound.On();
          }
      else if (Input.GetKey(KeyCode.RightArrow))
          {
            bucket.angle -= bucket.speed * Time.deltaTime;
          }

      if (Input.GetKey(KeyCode.W))
      {
        fore.angle -= fore.speed * Time.deltaTime;
        leversound.On();
      }
      else if (Input.GetKey(KeyCode.S)) 
          {
        fore.angle += fore.speed * Time.deltaTime;
        leversound.On();
          }
     if(Input.GetKey(KeyCode.A))
    {
      leversound.On();
      if (DigingBucket.shoveling)
      {
        caution.On();
        preMessage.text = "버킷이 땅속에 있습니다. 몸체를 움직이는것은 위험합니다.";
      }
      else
      {
				// timeSpan grows by 8 per second while held and jumps to 35 once it reaches 30,
				// multiplying the swing speed; after 2 seconds held it is 16.
				if (timeSpan < 30)
        {
          timeSpan += Time.deltaTime * 8;
        }
        else
        {
          timeSpan = 35f;
        }
        body.angle -= body.speed * Time.deltaTime * timeSpan;
      }
					}
    else if(Input.GetKey(KeyCode.D)) 
    {
      leversound.On();
      if (DigingBucket.shoveling)
      {
      caution.On();
      preMessage.text = "버킷이 땅속에 있습니다. 몸체를 움직이는것은 위험합니다.";
      }
      else
      { 
        if (timeSpan < 30)
        {
          timeSpan += Time.deltaTime * 8;
        }
        else 
        {
          timeSpan = 35f;
        }
        body.angle += body.speed * Time.deltaTime * timeSpan;
      }
		}
    else if (timeSpan > 10)
    {
      timeSpan = 0;
      NGUITools.PlaySound(shakesound);
    }
    }
   

    // Body is not clamped, so its angle can go past any range.
    upper.angle = Mathf.Clamp(upper.angle, upper.min , upper.max);
    fore.angle = Mathf.Clamp(fore.angle, fore.min , fore.max);
    bucket.angle = Mathf.Clamp(bucket.angle, bucket.min, bucket.max);
  
    body.node.localRotation = Quaternion.Euler(0, 0, body.angle);
    upper.node.localRotation = Quaternion.Euler(upper.angle, 0, 0);
    fore.node.localRotation = Quaternion.Euler(fore.angle, 0, 0);
    bucket.node.localRotation = Quaternion.Euler(bucket.angle, 0, 0);

    if (Option.Instance.Sound)
    {
      // Mathf.Lerp clamps t to 1, so the volume equals the effect volume.
      diesel.volume = Mathf.Lerp(0, DeviceSound.Instance.Effect, 120);
      diesel.audio.loop = true;
    }
    else
    {
      diesel.audio.volume = 0;
    }
  }
 
  /// <summary>
  /// score is map.score/20: 20-39 gives 13, 40-59 gives 14, 60-79 gives 15, and other values keep
  /// the current max.
  /// </summary>
  void uppermax(int score)
  {
    switch (score)
    {
      case 0:
        break;
      case 1:
        upper.max = 13;
        break;
      case 2:
        upper.max = 14;
        break;
      case 3:
        upper.max = 15;
        break;
      case 4:
        break;
     }
   }
  }
