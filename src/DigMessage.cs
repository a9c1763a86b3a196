/*
 * Runs a step-by-step excavator tutorial. An integer state picks the current step, and each step
 * shows a message, plays a guide clip and sets one to three joint-angle targets in axis.
 * EnableRange mirrors those targets onto the ranges indicators. Each frame Update compares the
 * angles read from diging with the targets, marks a target done within 1.5 degrees, and calls
 * NextState once all are done; NextState bumps state and re-enters CheckNotify. Game events reach
 * CheckNotify through OnGameEventNotify, while GuideCaution, called from inside Update's target
 * loop, may rewrite state and axis to send the user back to an earlier step.
 */
using UnityEngine;
using System.Collections.Generic;

public class DigMessage : MonoBehaviour 
{
	public GameObject preMessage;
	public UILabel label;
	public Diging diging;

	public UIAxisRange[] ranges;

	public GameObject tutorial;
  public digMap Map;

	/// <summary>
	/// Played once per target as it is reached; loaded from Resources in Start.
	/// </summary>
	AudioClip alarm ;

	/// <summary>
	/// Pairs a joint from diging with its target angle. complete latches true once reached and is
	/// never cleared, so a step replaces the whole list instead of resetting it.
	/// </summary>
	class AXIS
	{
		public Diging.AXIS	@ref;
		public float target;
		public bool complete;

		public static AXIS Create( Diging.AXIS _ref, float _target )
		{
			AXIS axis = new AXIS();
			axis.@ref		= _ref;
			axis.target		= _target;
			axis.complete	= false;
			return axis;
		}
	}

	/// <summary>
	/// Found by name in Start and read only for soil.time, which gates many branches below; score_
	/// is a separate reference used for the score.
	/// </summary>
	DigingBucket bucket;
  public  AudioSource audio_;
  public  DigingBucket score_;
  int prescore;
  public GameObject LitePanel;
  int LiteMode;
  void Awake () 
  {
    GameEvent.notify += OnGameEventNotify;
  }

  void OnDestroy()
  { 
    GameEvent.notify -= OnGameEventNotify;
  }

  // Use this for initialization
  void  Start () 
  {
    // PlayerPrefs.GetInt returns 0 for a missing key, so LiteMode is off unless 1 was saved; step
    // 16 checks it.
    LiteMode = PlayerPrefs.GetInt("LiteMode");
    alarm	= Resources.Load( "띠롱" ) as AudioClip;
    bucket = GameObject.Find("Bucket").GetComponent<DigingBucket>();
	}
  /// <summary>
  /// Targets of the current step; null pauses Update's checks and makes EnableRange hide every
  /// indicator.
  /// </summary>
  List<AXIS>	axis; 
  /// <summary>
  /// Most odd steps have empty cases. When NextState lands on one, the previous targets are still
  /// all complete, so Update calls NextState again a frame later and reaches the next even step.
  /// </summary>
  public int state;
  GameObject  message;
  /// <summary>
  /// Set by step 27 and cleared by step 29; while true, GuideCaution sends a boom below -10 back to
  /// step 26.
  /// </summary>
  bool stateflat;
  float bucketAngle;
  float foreAngle;
  float upperAngle;
  float bodyAngle;
  AudioClip guidemessage;
  // Update is called once per frame
  void Update () 
  {
    // Nothing runs until the first step sets axis; cases 24 and 33 set it to null again, which
    // pauses checks until the next event or step.
    if (axis == null)
    {
      return;
    }
    // A driving foul (1000) ends the tutorial, so no recovery rule may resume it.
    if (!Diging.tutorial || state == 1000)
    {
      return;
    }
    bucketAngle = diging.bucket.angle;
    foreAngle = diging.fore.angle;
    upperAngle = diging.upper.angle;
    bodyAngle = diging.body.angle;

    // Counts targets that were already complete when the loop reached them. A target completed in
    // this frame is only counted next frame, so NextState fires one frame after the last target is
    // reached.
    int maxComplete = 0;
    // Kept so a list swapped in by GuideCaution can be detected, since the old indexes no longer
    // apply to it.
    List<AXIS> checking = axis;

    for (int i = 0; i < axis.Count; i++)
    {
      if( axis[i].complete )
      {
        maxComplete ++;
        continue;
      }
      float angle = axis[i].@ref.angle;
      float different = axis[i].target - angle;
      // Within 1.5 degrees either side counts as reached, e.g. target -40 with angle -38.7 leaves
      // 1.3.
      if( 1.5f >= Mathf.Abs(different) )
      {
        axis[i].complete = true;
        NGUITools.PlaySound( alarm ,DeviceSound.Instance.Effect);
      }
      // A gap of 190 degrees or more is treated as turning the wrong way. The label is rewritten
      // for every incomplete target, so the last incomplete one in the list decides the text.
      if(Mathf.Abs(different) >= 190.0f)
      {
        label.text = "[ff0000]회전방향이 잘못되었습니다!![-]";
        GuideSound("DigCaution/012" ,true);
      }
      else
      {
        label.text = " ";
      }
      // Runs once per incomplete axis each frame; a rule that replaces axis ends this frame's
      // check, so the new targets are counted from the next frame.
      GuideCaution();
      if (axis != checking)
      {
        return;
      }
    }
    if( maxComplete >= axis.Count)  
    {
      if (state >= 37)
      {
      	return;
      }
      NextState();
    }
  }
  /// <summary>
  /// Starts a clip only when nothing is playing, so a clip asked for during another is dropped, not
  /// queued; does nothing while this object is inactive.
  /// </summary>
  void GuideSound(string str , bool on)
  {
    if (gameObject.activeSelf == false)
    {
      return;
    }
    if(on)
    {
      if (!audio_.isPlaying)
      {
        audio_.clip = Resources.Load(str) as AudioClip;
        audio_.Play();
        audio_.volume = DeviceSound.Instance.Effect;
      }      
      on =false;
    }
  }

  /// <summary>
  /// Recovery rules checked in order against the angles Update cached this frame. Later rules read
  /// the state set by earlier ones in the same call, so several can match at once, and the last
  /// list assigned is the one Update sees.
  /// </summary>
  void GuideCaution()
  {
    if (state == 11 && upperAngle <= -7)
    {
      
      SetMessage("[00ff00]안전한 작업을 위해[-] 붐을 내려 주세요.");
      GuideSound("DigCaution/013", true);
      // Ends at step 8 with a boom target of 0, the same step the state 10 rule below returns to.
      state = 6;
      state = state+2;
      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.upper, 0));
      EnableRange();
    }

    // Raising DIG_DIGGING re-enters OnGameEventNotify at once, so step 12 runs before this call
    // continues and leaves state 13 with a boom target of -37; the state 13 rule below can then
    // match in the same call.
    if (state <10 && bucket.soil.time <=0.5f) 
    {
      state = 12;
      GameEvent.notify(GameEvent.TAG.DIG_DIGGING);
    }
    if (state == 10 && upperAngle <-4)
    {
      SetMessage("[00ff00]안전한 작업을 위해[-] 붐을 내려 주세요.");
      GuideSound("DigCaution/013",true);
      state = 8;

      axis = new List<AXIS>();
      // Integer division: a score of 45 gives a target of 4.
      axis.Add(AXIS.Create( diging.upper,      0 + (score_.score/10)));
      EnableRange();
    }
    if (stateflat && upperAngle < -10)
    {
      SetMessage("[00ff00]안전한 작업을 위해[-] 붐을 내려 주세요.");
      GuideSound("DigCaution/013",true);
      state = 26;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.upper, -8));
      EnableRange();
    }
    // Matches every frame from 24 on whenever the body is not past -180; the fouled state never
    // gets here, and the finished one has no targets left to check.
    if (state >= 24 && bodyAngle > -180)
    {
      SetMessage("[00ff00]작업영역으로 이동해주세요.[-]");
      state = 26;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, -180));
      EnableRange();
    }
  
    // Leaves state as it is; only the target changes, to a body angle of -3.
    if (bodyAngle > 10 && state <= 15)
    {
      GuideSound("DigCaution/012",true);
      SetMessage("[ff0000]회전방향이 잘못되었습니다.[-]");

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, -3));
      EnableRange();
    }
    // These rules return to a body target of 0 with state set just before a step. For example
    // state 5 becomes 3, so completion calls NextState to 4 and step 4 repeats the arm
    // instruction; state 2 becomes 0 and passes 1 to reach step 2.
    if (bodyAngle < -14f && state == 2 && bucket.soil.time > 0.6f)
    {
      SetMessage("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-] \n[00ff00]작업영역으로 이동해주세요.[-]");
      state = 0;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
    }

    if (bodyAngle < -14f && state == 5 && bucket.soil.time > 0.6f)
    {
      SetMessage("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-] \n[00ff00]작업영역으로 이동해주세요.[-]");
      state = 2;
      state++;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
    }

    if (bodyAngle < -14f && state == 6 && bucket.soil.time > 0.6f)
    {
      SetMessage("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-] \n[00ff00]작업영역으로 이동해주세요.[-]");
      state = 5;
      state--;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
    }
    if (bodyAngle < -14f && state == 8 && bucket.soil.time > 0.6f)
    {
      SetMessage("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-] \n[00ff00]작업영역으로 이동해주세요.[-]");
      state = 7;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
    }

    // A soil.time of exactly 0.6 matches neither branch, so nothing changes that frame; above 0.6
    // moves to 11 and keeps the current targets.
    if (bodyAngle < -10 && state == 13)
    { 
      if (bucket.soil.time > 0.6f)
      {
        state = 11;
      }
      if (bucket.soil.time < 0.6f)
      {
        // 가이드이탈 일곱번째!
        SetMessage("[00ff00] 가이드이탈 일곱번째[-], \n캐빈을 왼쪽으로 회전해 주세요.");
        state = 14;
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.body, -183));
        EnableRange();
      }
    }

    if (bodyAngle < -14f && state == 15 && bucket.soil.time > 0.6f)
    {
      SetMessage("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-] \n[00ff00]작업영역으로 이동해주세요.[-]");
      state = 12;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
    }

    // Jumps to 20 without new targets; once the step 16 boom target is met, NextState gives 21 and
    // the next frame step 22.
    if (bodyAngle < -14f && state == 17 && bucket.soil.time > 0.6f)
    {
      state = 18;
      state = state + 2;
    }

    // Checked every frame in state 19. Below 0.6 nothing happens; 1 or more with the body above
    // -180 jumps to 23 with a body target of 0; between 0.6 and 1 it moves to 20 with the same
    // three targets step 20 sets.
    if (state == 19)
    {
      if (bucket.soil.time < 0.6f)
      { 
      return;
      }
      else if (bucket.soil.time >= 1f)
      {
        if (bodyAngle > -180f)
        {
          GuideSound("DigGuide/Guide_008", true);
          SetMessage("[00ff00]가이드이탈 열한번째[-],\n 캐빈을 오른쪽으로 회전해 주세요.");
          state = 21;
          state = state + 2;
          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.body, 0));
          EnableRange();
        }
      }
      else
      {
          GuideSound("DigGuide/Guide_010", true);
          SetMessage("[00ff00]열번째[-],\n 버킷은 닫고 암을 당기고 붐을 올리세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.upper, -37));
          axis.Add(AXIS.Create(diging.fore, -35));
          axis.Add(AXIS.Create(diging.bucket, 20));
          EnableRange();
      }
    }

    // Waits while the body is below -180, then moves to 22 with the same body target of 0 that
    // step 22 sets.
    if (state == 21)
    {
      if (bodyAngle < -180)
      {
        return;
      }
      // 가이드이탈 열한번째!
      GuideSound("DigGuide/Guide_008", true);
      SetMessage("[00ff00]가이드이탈 열한번째[-],\n 캐빈을 오른쪽으로 회전해 주세요.");
      state = 21;
      state++;

      axis = new List<AXIS>();
      axis.Add(AXIS.Create(diging.body, 0));
      EnableRange();
      print("설마중첩");
    }


  }
  
  /// <summary>
  /// Ignored outside the tutorial. The three foul tags park state at 1000, which Update never
  /// leaves; any other tag goes to CheckNotify for the current step.
  /// </summary>
  void OnGameEventNotify( GameEvent.TAG tag ) 
  {
    if (!Diging.tutorial)
    {
      return;
    }
    if(tag == GameEvent.TAG.DRIVE_FOUL_CONE)
    {
      SetMessage( "[ff0000]콘[-]에 부딪쳤습니다." );
      state = 1000;
    }
    else if(tag == GameEvent.TAG.DRIVE_FOUL_TIME )
    {
      SetMessage( "시간을 [ff0000]초과[-]하였습니다." );
      state = 1000;
    }
    else if(tag == GameEvent.TAG.DRIVE_FOUL_CENTER )
    {
      SetMessage( "[ff0000]중간지점[-]을 지나쳤습니다." );
      state = 1000;
    }
    else
    {
      CheckNotify( tag );
    }
  }

  /// <summary>
  /// Replaces any shown message with a new instance of preMessage, parented to this object and
  /// placed 200 units above its origin.
  /// </summary>
  void SetMessage( string text )
  {
    if(null != message)
    {
      Destroy(message);
    }

    message = NGUITools.AddChild(gameObject, preMessage);
    
    message.SetActive(true);
    message.GetComponent<UILabel>().text = text;
    message.transform.localPosition = new Vector3( 0 , 200f, 0);
  }

  /// <summary>
  /// Blanks the current instance's text and expects SetMessage to have made one, as step 24 does
  /// before invoking this.
  /// </summary>
  void ResetMessage()
  {
    message.GetComponent<UILabel>().text = " ";
  }

  /// <summary>
  /// Runs the entry action of the current step for either an event tag or NONE from NextState.
  /// Steps that increment state leave it odd so the next completion passes an empty case; steps
  /// without an increment (2, 6, 8, 10, 22) are left straight through NextState.
  /// </summary>
  void CheckNotify( GameEvent.TAG tag )
  {
    print("stage" + state);

    switch(state)
    {
      // State 1 has an empty case and no targets, so only the 5 second Invoke moves on to step 2;
      // EnableRange here hides all ranges because axis is still null.
      case 0:
        if( tag == GameEvent.TAG.DIG_READY )
        {
          SetMessage( "굴삭모드 연습을 시작하겠습니다." );
          state++;
          Invoke("NextState", 5.0f);
          EnableRange();
        }
        break;

      case 1:
        break;

      case 2:
        if (!gameObject.activeSelf)
        {
          return;
        }
        string []str = { "첫번째 굴삭!", "두번째 굴삭!", "세번째 굴삭!"};
        prescore += score_.score;
        // The wording depends on the boom angle compared with -13, while the target set below is
        // -10.
        if (upperAngle >= -13)
        {
          GuideSound("DigGuide/Guide_002", true);
          // Index is score/20, so scores 0-19 pick the first label, 20-39 the second, 40 or more
          // the third.
          SetMessage(str[Mathf.Min(score_.score / 20, str.Length - 1)] + "\n[00ff00]첫번째[-], 붐을 올려 주세요.");
        }
        else
        {
          if (!audio_.isPlaying)
          {
            audio_.clip = Resources.Load("DigGuide/Guide_002_d") as AudioClip;
            audio_.Play();
          }
          SetMessage(str[Mathf.Min(score_.score / 20, str.Length - 1)] + "\n[00ff00]첫번째[-], 붐을 내려 주세요.");
        }
        axis = new List<AXIS>();
        axis.Add( AXIS.Create( diging.upper, -10 ) );
        EnableRange();
        break;

      case 3:
        break;

      case 4:
        if (foreAngle >= -40)
        {
          GuideSound("DigGuide/Guide_003_push", true);
          SetMessage("[00ff00]두번째[-], 암을 밀어 주세요.");
        }
        else
        {
          if (!audio_.isPlaying)
          {
            audio_.clip = Resources.Load("DigGuide/Guide_003") as AudioClip;
            audio_.Play();
          }
          SetMessage("[00ff00]두번째[-], 암을 당겨 주세요.");
        }
        state++;
        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.fore, -40));
        EnableRange();
        break;

      case 5:
        break;

      case 6:
        if (bucketAngle >= -80)
        {
          GuideSound("DigGuide/Guide_004_open", true);
          SetMessage("[00ff00]세번째[-], 버킷을 열어 주세요.");
        }
        else
        {
          GuideSound("DigGuide/Guide_004", true);
          SetMessage("[00ff00]세번째[-], 버킷을 닫아 주세요.");
        }
        
        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.bucket, -80));
        EnableRange();
        break;

      case 7:
        break;

      // Sets a boom target only when the bucket is at or below -80; otherwise the complete step 6
      // target lets Update pass through 9 to step 10.
      case 8:
        if (bucketAngle <= -80)
        {
          if (upperAngle <= 1)
          {
            GuideSound("DigGuide/Guide_002_d", true);
            SetMessage(" [00ff00]네번째[-], 붐을 내려 주세요.");
          }
          else
          {
            GuideSound("DigGuide/Guide_002", true);
            SetMessage(" [00ff00]네번째[-], 붐을 올려 주세요.");
          }
        
          axis = new List<AXIS>();
          // Integer division by 8: a score of 45 gives a target of 5, where the score/10 targets
          // elsewhere would give 4.
          axis.Add(AXIS.Create( diging.upper,      0 + (score_.score/8)));
          EnableRange();
        }
        break;

      case 9:
        break;
      
      // Without the boom at or above -4 no targets are set, so the flow passes 11 to step 12.
      case 10:
        if (upperAngle >= -4)
        {
          if (foreAngle <= -30)
          {
            GuideSound("DigGuide/Guide_005", true);
            SetMessage("[00ff00]다섯번째[-],\n암을 당기면서 버킷을 닫아주세요.");
            axis = new List<AXIS>();
            axis.Add(AXIS.Create(diging.bucket, 20));
            axis.Add(AXIS.Create(diging.fore, -30));
          }
          else
          {
            GuideSound("DigGuide/Guide_004", true);
            SetMessage("[00ff00]다섯번째[-], 버킷을 닫아 주세요.");
            axis = new List<AXIS>();
            axis.Add(AXIS.Create(diging.bucket, 20));
          }
          EnableRange();
        }
        break;

      case 11:
        break;
      
      // Reached from DIG_DIGGING or from NextState with NONE; without the event, soil.time decides
      // between raising the boom at 13 and returning to step 8.
      case 12:

        if (tag == GameEvent.TAG.DIG_DIGGING)
        {
          GuideSound("DigGuide/Guide_006", true);
          SetMessage("[ff0000]흙을 펐습니다.[-]\n 붐을 올려 주세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.upper, -37));
          EnableRange();
        }
        else if (bucket.soil.time <= 0.6f)
        {
          GuideSound("DigGuide/Guide_002", true);
          SetMessage("[00ff00]여섯번째[-], 붐을 올려 주세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.upper, -37));
          EnableRange();
        }
        else
        {
          GuideSound("DigGuide/Guide_002_d", true);
          SetMessage(" [00ff00]네번째[-],붐을 내려 주세요.");
          state = 8;
          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.upper, 0 + (score_.score / 10)));
          EnableRange();
        }

        break;

      case 13:
        break;

        
      // Above 0.6 returns to state 6 with a bucket target of -100; completing it passes 7 and
      // reaches step 8.
      case 14:
        if (bucket.soil.time > 0.6f)
        {
          GuideSound("DigGuide/Guide_007", true);
          SetMessage("[ff0000]이동할 흙량이 부족합니다.[-] \n[00ff00]세번째[-], 버킷을 움직여 주세요.");
          state = 6;
          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.bucket, -100));
          EnableRange();
        }
        else
        {
          GuideSound("DigGuide/Guide_008_left", true);
          SetMessage("[00ff00]일곱번째[-], \n캐빈을 왼쪽으로 회전해 주세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.body, -183));
          EnableRange();
        }      
        break;

      case 15:
        break;

      // Increments state, so the boom target leads through 17 and then to step 18 unless the state
      // 17 rule jumps ahead.
      case 16:
        GuideSound("DigGuide/Guide_002_d", true);
        SetMessage("[00ff00]여덟번째[-], 붐을 내려 주세요.");
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.upper, -20));
        EnableRange();
        if (LiteMode == 1)
        {
          Map.SendMessage("ShowTutorial",true);
          LitePanel.SetActive(true);
        }
        break;

      case 17:
        break;

      // Below 0.6 continues to 19; otherwise state 2 with a body target of -2, whose completion
      // passes 3 and re-enters step 4, not step 2.
      case 18:
        if( bucket.soil.time < 0.6f )
        {
          GuideSound("DigGuide/Guide_009", true);
          SetMessage("[00ff00]아홉번째[-],\n 버킷을 열면서 암을 밀어 주세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.fore, -45));
          axis.Add(AXIS.Create(diging.bucket, -80));
          EnableRange();
        }
        else
        {
          SetMessage("흙량이 부족합니다. 작업영역으로 돌아가세요.");
          state = 2;
          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.body, -2));
          EnableRange();
        }
        break;

      case 19:
        break;

      case 20:
        GuideSound("DigGuide/Guide_010", true);
        SetMessage("[00ff00]열번째[-],\n 버킷은 닫고 암을 당기고 붐을 올리세요.");
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.upper, -37));
        axis.Add(AXIS.Create(diging.fore, -35));
        axis.Add(AXIS.Create(diging.bucket, 20));
        EnableRange();
        break;
        
      case 21:
        break;

      // Has no increment, so completing the body target moves to 23 and then to step 24.
      case 22:
        GuideSound("DigGuide/Guide_008", true);
        SetMessage("[00ff00]열한번째[-],\n 캐빈을 오른쪽으로 회전해 주세요.");
        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.body, 0));
        EnableRange();
        break;

      case 23:
        break;

      // Below 60 state becomes 1 with the old targets still complete, so Update passes to step 2
      // and another dig cycle begins.
      case 24:
        if (score_.score >= 60)
        {
          GuideSound("DigGuide/Guide_011", true);
          SetMessage("네번째 굴삭! \n같은 방법으로 1번 더 하세요.");
          state++;
          Invoke("ResetMessage", 3f);
          // A null axis both pauses Update's checks and, through EnableRange, hides every range
          // indicator.
          axis = null;
          EnableRange();
        }
        else
        {
          state = 1;
        }
        break;

      // Reached only through the DIG_POUR event, since axis is null and Update is paused.
      case 25:
        if (tag == GameEvent.TAG.DIG_POUR)
        {
          GuideSound("DigGuide/Guide_013", true);
          SetMessage("[00ff00]평탄 작업을 시작하겠습니다.[-]\n버킷은 열고 암을 당기고 붐을 내리세요.");
          state++;

          axis = new List<AXIS>();
          axis.Add(AXIS.Create(diging.upper, -6));
          axis.Add(AXIS.Create(diging.fore, -15));
          axis.Add(AXIS.Create(diging.bucket, -95));
          EnableRange();
        }
        break;

      case 26:
        break;

      // Also re-entered whenever a GuideCaution rule sets 26, so the first flattening instruction
      // repeats.
      case 27:
        Debug.Log("안전한 작업을 위해!!!!!!!!!!!!!!!!!!");
        stateflat = true;  
        SetMessage("[00ff00]평탄 첫번째,[-]\n암을 밀어주세요.");
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.fore, -42));
        EnableRange();
        break;

      case 28:
        break;

      case 29:
        SetMessage("[00ff00]평탄 두번째,[-]\n암을 당기면서 붐을 올려려주세요.");
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.upper, -18));
        axis.Add(AXIS.Create(diging.fore, -30));
        EnableRange();
        stateflat = false;
        break;

      case 30:
        break;

      case 31:
        GuideSound("DigGuide/Guide_014",true);
        SetMessage("[00ff00]자~ 이제 평탄마지막 단계입니다.[-]\n버킷을 땅에 닿게 해주세요.");
        state++;

        axis = new List<AXIS>();
        axis.Add(AXIS.Create(diging.upper, -2));
        EnableRange();
        break;

      case 32:
        break;

      case 33:
        GuideSound("DriveGuide/023", true);
        SetMessage("수고하셨습니다. ");
        for (int i = 0; i < ranges.Length; i++)
        {
          ranges[i].gameObject.SetActive(false);
        }
        // Delay lets the closing message show before state 34 opens the map tutorial; no targets
        // are left, so Update cannot move on before it.
        axis = null;
        Invoke("NextState", 1.5f);
        break;

      // axis stays null, so Update remains paused after this step.
      case 34:
        Map.SendMessage("ShowTutorial", true);
        break;
    }
  }

  /// <summary>
  /// Called by Update on completion and by Invoke in steps 0 and 33; always passes NONE, so
  /// event-gated cases such as 12 take their other branch.
  /// </summary>
  void NextState ()
  { 
    state++;
    CheckNotify ( GameEvent.TAG.NONE );
  }

  /// <summary>
  /// Maps target i to indicator i, so ranges needs at least as many entries as the longest list
  /// (three here); leftover indicators are hidden.
  /// </summary>
  void EnableRange()
  {
    int count = 0;
    if( null != axis )
    {
      count = axis.Count;
    }

    for (int i = 0; i < count; i++)
    {
      ranges[i].gameObject.SetActive(true);
      ranges[i].axis = axis[i].@ref;
      ranges[i].targetAngle = axis[i].target;
    }

    for(int i = count; i < ranges.Length; i++)
    {
      ranges[i].gameObject.SetActive(false);
    }
  }
}
