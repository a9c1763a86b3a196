/*
 * Walks the tutorial's guidance steps using the integer state as a step counter. In tutorial mode
 * each GameEvent tag reaches CheckNotify, which acts only when the tag matches what the current
 * step waits for. It then shows a text, plays a clip, highlights one guide object and advances the
 * step. Empty steps are moved on by Invoke'd NextState or ResetMessage, not by tags. DriveMap
 * writes state directly at times, and some steps raise tags that re-enter CheckNotify at once.
 * Foul tags park the step at 1000, which no case handles.
 */
using UnityEngine;

public class DriveMessage : MonoBehaviour
{
	/// <summary>
	/// Indexed by the GUIDE values; ShowGuide keeps at most one element active.
	/// </summary>
	public GameObject[]	guides;
	/// <summary>
	/// AllButton enables these colliders; nothing here disables them.
	/// </summary>
	public BoxCollider[] buttons;
	
	public GameObject preMessage;
	public DrivingCamera drivingCamera;

	public int state = 0;

	private GameObject message;
	
	private float time_;
	public AudioSource audio_;

	private AudioClip alarm;
	private AudioClip guidement;

	/// <summary>
	/// Positions in the guides array, not event tags.
	/// </summary>
	private enum GUIDE
	{
		HANDLE = 0,
		PEDAL_BREAK = 1,
		PEDAL_ACCEL = 2,
		GEAR_D = 3,
		GEAR_R = 4,
		GEAR_N = 5,
		CAMERA_CENTER = 6,
		CAMERA_FRONT = 7,
		CAMERA_BACK = 8
	}			
	
	/// <summary>
	/// In the tutorial, raising DRIVE_PEDAL_BREAK right after subscribing lets step 16 handle it
	/// immediately, so guidance opens at the reverse-gear step.
	/// </summary>
	private void Awake(){
		GameEvent.notify += OnGameEventNotify;
		
		if(!Driving.start_at_end)
		{						
			state = 0;
		}else
		{			
			state = 16;
			GameEvent.notify(GameEvent.TAG.DRIVE_PEDAL_BREAK);
		}

		alarm = Resources.Load ("띠롱") as AudioClip;


	}
	
	private void OnDestroy(){
		GameEvent.notify -= OnGameEventNotify;
	}

	// Update is called once per frame
	void Update () {

		if(!Driving.tutorial){
			// Setting -2 first stops the intro from replaying; ResetMessage raises it to -1 after
			// 5 s, so it plays once.
			if(0 == state)
			{
				state = -2;
				guidement = Resources.Load ("DriveTest/02") as AudioClip;
				NGUITools.PlaySound(guidement,DeviceSound.Instance.Effect);
				SetMessage("앞바퀴가 출발선을 통과하면 시험이 시작됩니다.");
				Invoke ("ResetMessage",5.0f);
			}
		}
	}
	
	/// <summary>
	/// Only the tutorial reacts; foul tags replace guidance with a foul text and stop the step
	/// sequence.
	/// </summary>
	private void OnGameEventNotify(GameEvent.TAG tag)
	{
		if(!Driving.tutorial)	return;


		if(GameEvent.TAG.DRIVE_FOUL_CONE == tag)
		{
			SetMessage("[ff0000]콘[-]에 부딪쳤습니다.");
			state = 1000;
		}
		else
		if(GameEvent.TAG.DRIVE_FOUL_TIME == tag)
		{
			SetMessage("시간을 [ff0000]초과[-]하였습니다.");
			state = 1000;
		}
		else
		if(GameEvent.TAG.DRIVE_FOUL_CENTER == tag)
		{
			SetMessage("[ff0000]중간지점[-]을 지나쳤습니다.");
			state = 1000;
		}
		else
		{
			CheckNotify(tag);				
		}
	}
	
	/// <summary>
	/// Destroys the previous label before making a new child, so only one message object exists at
	/// a time.
	/// </summary>
	private void SetMessage(string text)
	{
		if(null != message)
		{
			Destroy(message);
		}
		
		message = NGUITools.AddChild(gameObject, preMessage);
		message.SetActive(true);
		
		message.GetComponent<UILabel>().text = text;
		message.GetComponent<UILabel>().depth =1;
	}
	
	/// <summary>
	/// Blanks the text and advances the step; it relies on SetMessage having created the label
	/// first.
	/// </summary>
	private void ResetMessage(){
		message.GetComponent<UILabel>().text =" ";
		state ++;
	}

	/// <summary>
	/// Silent when this object is inactive or a clip is already playing; volume follows the effect
	/// setting.
	/// </summary>
	void GuideSound(string str, bool on){
		if (!this.gameObject.activeSelf)	return;
		
		if(on){
			if(!audio_.isPlaying){
				audio_.clip = Resources.Load(str) as AudioClip;
				audio_.Play();
				audio_.volume = DeviceSound.Instance.Effect;
			}
			on =false;	
		}
	}

	public void CheckNotify(GameEvent.TAG tag)
	{
		print (tag + " " + state);

		switch(state)		
		{
		// ShowGuide(-1) matches no index, so every guide is hidden.
		case 0:
			if(GameEvent.TAG.DRIVE_READY == tag)
			{
				GuideSound("DriveGuide/001",true);

				SetMessage("주행모드 연습을 시작하겠습니다.");

				
				state ++;
				Invoke ("NextState",1.0f);
				
				ShowGuide(-1);
			}
			
			break;
		
		case 1:
			break;
		
		// Reached through NextState with NONE, so it acts on any tag. If gear D was already
		// chosen, the handle hint shows while the step still waits at 3.
		case 2:
			GuideSound("DriveGuide/002",true);
			
			SetMessage("기어박스에서 [00ff00]D[-]를 선택합니다.");
			
			state ++;
			
			if(GameEvent.TAG.DRIVE_GEAR_D == tag){

				ShowGuide((int)GUIDE.HANDLE);
			}
			else
				ShowGuide((int)GUIDE.GEAR_D);
			
			break;
		
		case 3:
			if(GameEvent.TAG.DRIVE_GEAR_D == tag)
			{
				GuideSound("DriveGuide/003",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);

				
				SetMessage("[00ff00]핸들[-]을 돌려 방향을 설정합니다.");
				
				state ++;
				
				ShowGuide((int)GUIDE.HANDLE);
			}
			break;
		
		case 4:
			if(GameEvent.TAG.DRIVE_HANDLE == tag)
			{
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
					GuideSound("DriveGuide/004",true);

				SetMessage("앞바퀴를 볼 수있는[00ff00] 카메라[-]를 누릅니다.");
				
				state ++;
				
				// With the front camera already selected, step 5 is skipped by a second increment,
				// landing on 6.
				if(drivingCamera.target == drivingCamera.fornt){
					ShowGuide((int)GUIDE.PEDAL_ACCEL);
					state ++;
				}else
					ShowGuide((int)GUIDE.CAMERA_FRONT);
			}
			break;
		
		case 5:
			if(GameEvent.TAG.DRIVE_CAMERA_FRONT == tag)
			{
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
					GuideSound("DriveGuide/005",true);

				SetMessage("[00ff00]엑셀[-]을 눌러 주행을 시작합니다.");
				
				state ++;
				
				ShowGuide((int)GUIDE.PEDAL_ACCEL);
			}
			break;
		
		// Acts on any tag; DriveMap also jumps here when the start line is crossed.
		case 6:
			
				NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				GuideSound("DriveGuide/006",true);

			SetMessage("사이드미러를 보면서[00ff00]뒷바퀴가[-]\n 통과할때 까지 직진합니다.");
			
			state ++;
			
			ShowGuide(-1);
			
			AllButton();
			break;
		
		case 7:
			if(GameEvent.TAG.DRIVE_START_CAUTION == tag)
			{
					GuideSound("DriveGuide/007",true);

				SetMessage("[ff0000]TIP:[-] 뒷바퀴가 출발선을 지났을때\n [00ff00]핸들을 좌측으로[-] 돌리세요.");
				
				state ++;

				Invoke ("ResetMessage",2.0f);
			}
			
			break;
		
		case 8:
			break;
		
		case 9:
			if(GameEvent.TAG.DRIVE_CENTER == tag)
			{
					GuideSound("DriveGuide/008",true);

				SetMessage("[00ff00]브레이크[-]를 눌러서 정지선 사이에 \n바퀴를 맞춰 일시 정지합니다.");
			
				state ++;
				
				ShowGuide((int)GUIDE.PEDAL_BREAK);
			}
			break;
		
		case 10:
			if(GameEvent.TAG.DRIVE_END == tag)
			{
					GuideSound("DriveGuide/009",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("[00ff00]엑셀[-]을 눌러 주행을 시작합니다.");
				
				state ++;
				
				ShowGuide((int)GUIDE.PEDAL_ACCEL);
			}
			break;
		
		case 11:
			// Raising DRIVE_CENTER_CAUTION re-enters this method at step 12, which then runs
			// straight away.
			if(GameEvent.TAG.DRIVE_PEDAL_ACCEL == tag)
			{
					GuideSound("DriveGuide/010",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("[00ff00]도작지점[-]까지 주행합니다.");
				
				state ++;

				ShowGuide(-1);

				AllButton();
				
				GameEvent.notify(GameEvent.TAG.DRIVE_CENTER_CAUTION);
			}
			break;
		
		case 12:
			if(GameEvent.TAG.DRIVE_CENTER_CAUTION == tag)
			{
					GuideSound("DriveGuide/011",true);
				SetMessage(" [00ff00]TIP:[-]앞바퀴를 좌측주행선에 바짝 붙여 주행하세요.");
				
				state ++;

				AllButton();	
					
					Invoke ("ResetMessage",6.0f);
			}
			break;
		
		case 13:
			break;
		
		case 14:
			if(GameEvent.TAG.DRIVE_END_CAUTION == tag)
			{
					GuideSound("DriveGuide/012",true);
				SetMessage("뒷바퀴가 [ff0000]도착선을 통과할 때까지[-] 전진 하세요.");
				state ++;
			}
			break;
		
		case 15:
			if(GameEvent.TAG.DRIVE_BACK == tag)
			{
					GuideSound("DriveGuide/013",true);
				SetMessage("[00ff00]브레이크[-]를 누르세요.");
				
				state ++;
				
				ShowGuide((int)GUIDE.PEDAL_BREAK);
			}
			break;
		
		case 16:
			if(GameEvent.TAG.DRIVE_PEDAL_BREAK == tag)
			{
					GuideSound("DriveGuide/014",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("기어박스에서 [00ff00]R[-]를 선택합니다.");
					state ++;
				
					ShowGuide((int)GUIDE.GEAR_R);
			}
			break;
		
		case 17:
			if(GameEvent.TAG.DRIVE_GEAR_R == tag)
			{
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				// On the normal path, raising DRIVE_HANDLE at step 18 makes that step run
				// immediately and move on to the rear camera.
				if(!Driving.start_at_end)
				{
					SetMessage(" ");	

					state ++;
					ShowGuide(-1);

					AllButton();
					
					GameEvent.notify(GameEvent.TAG.DRIVE_HANDLE);
				}
				else	
				{
					GuideSound("DriveGuide/015",true);
					// The second call wins, so only the handle guide stays visible.
					ShowGuide((int)GUIDE.CAMERA_CENTER);
					ShowGuide((int)GUIDE.HANDLE);
					SetMessage("[00ff00]TIP:[-] 핸들을 [ff0000]우측으로 반이상[-] 돌려주세요.");
					
					state ++;

					
				}
			}
			break;
		
		case 18:
			if(GameEvent.TAG.DRIVE_HANDLE == tag)
			{
					GuideSound("DriveGuide/016",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("뒷바퀴를 볼 수있는[00ff00] 카메라[-]를 누릅니다.");
				
				state ++;
				
				ShowGuide((int)GUIDE.CAMERA_BACK);
			}
			break;
		
		case 19:
			if(GameEvent.TAG.DRIVE_CAMERA_REAR == tag)
			{
					GuideSound("DriveGuide/017",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("[00ff00]엑셀[-]을 눌러 주행을 시작합니다.");
				
				state ++;
				
				ShowGuide(-1);
				AllButton();
				ShowGuide((int)GUIDE.PEDAL_ACCEL);				
			}
			
			// Reaching the finish zone before pressing accel jumps ahead to step 26, whose timer
			// moves on to 27.
			if(GameEvent.TAG.DRIVE_FINISH_CAUTION == tag)
			{
				state = 26;
				Invoke ("ResetMessage",5.0f);
			}
			break;
		
		case 20:
			// Raises DRIVE_BACK_CAUTION so step 21 runs at once.
			if(GameEvent.TAG.DRIVE_PEDAL_ACCEL == tag)
			{
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage(" ");
				
				state ++;

				ShowGuide(-1);
				AllButton();

				GameEvent.notify(GameEvent.TAG.DRIVE_BACK_CAUTION);

			}
			break;
		
		case 21:
			if(GameEvent.TAG.DRIVE_BACK_CAUTION == tag)
			{
					GuideSound("DriveGuide/018",true);
				SetMessage("[ffaa00]뒷바퀴가 콘에 닿지 않도록 주의 하세요.[-]");
				
				state ++;
				
				Invoke ("ResetMessage",5.0f);
			}
			break;
		
		case 22:
			break;

		case 23:
			// DriveMap raises this tag only while the step is 24 or lower.
			if(GameEvent.TAG.DRIVE_BACK_POINT == tag)
			{
					GuideSound("DriveGuide/019",true);
				SetMessage("[ff0000]TIP:[-] 뒷바퀴와 주행선이 일직선 되었을때\n [00ff00]앞바퀴[-]를 풀어주세요.");
				
				state ++;
				
				Invoke ("ResetMessage",10.0f);
			}
			break;
		
		case 24:
			break;
		
		case 25:
			if(GameEvent.TAG.DRIVE_FINISH_CAUTION == tag)
			{
					GuideSound("DriveGuide/020",true);
				SetMessage("[ff0000]TIP:[-]앞바퀴가 출발선을 통과 할때까지 [00ff00]핸들을 \n천천히 원위치[-] 시키며 계속 후진해 주세요.");
				
				state ++;
				
				Invoke ("ResetMessage",5.0f);
			}
			break;
		
		case 26:
			break;
		
		case 27:
			if(GameEvent.TAG.DRIVE_FINISH == tag)
			{
					GuideSound("DriveGuide/021",true);
				SetMessage("[00ff00]브레이크[-]를 누르세요.");
				
				state ++;
				
				ShowGuide((int)GUIDE.PEDAL_BREAK);
				AllButton();
			}
			break;
		
		case 28:
			if(GameEvent.TAG.DRIVE_PEDAL_BREAK == tag)
			{
					GuideSound("DriveGuide/022",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("기어박스에서 [00ff00]N[-]를 선택합니다.");
					
					state ++;
				
					ShowGuide((int)GUIDE.GEAR_N);
				AllButton();
			}
			break;
		
		case 29:
			// The last step; 30 has no case, so later tags are ignored.
			if(GameEvent.TAG.DRIVE_GEAR_N == tag)
			{
					GuideSound("DriveGuide/023",true);
					NGUITools.PlaySound(alarm,DeviceSound.Instance.Effect);
				SetMessage("수고하셨습니다.");
				
				state ++;
				
				ShowGuide(-1);
				AllButton();
				
			}
			break;
		}
	}
	
	private void NextState()
	{
		state ++;
		CheckNotify(GameEvent.TAG.NONE);
	}
	
	/// <summary>
	/// While this object is inactive it hides all guides and enables every button instead of
	/// highlighting one.
	/// </summary>
	private void ShowGuide(int index)
	{
		if (!this.gameObject.activeSelf)
		{
			AllButton();
			for(int i = 0; i < guides.Length; i++)
			{
				if(null != guides[i])	guides[i].SetActive(false);
			}

			return;
		}
		
		
		
		Debug.Log (index + " 번째 오브젝트가 켜졌습니다. ");
		for(int i = 0; i < guides.Length; i++)
		{
			if(null != guides[i])	guides[i].SetActive(i == index);
		}
		
	}
	
	private void AllButton()
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			if(null != buttons[i])	buttons[i].enabled = true;
		}
	}
}
