/*
 * Runs one timed driving-course attempt as a state machine. Trigger zones call the
 * On...PointEnter/Exit handlers, which set per-wheel flags in a dictionary only while the matching
 * state is active. UpdateState reads those flags each frame to move READY → CENTER → END → START →
 * FINISH. Each change goes through ChangeState, which raises a GameEvent tag, lights a lamp toggle
 * and, for CENTER, END and START, rebuilds the wheel map. Fouls and the timeout start the
 * ShowMessage coroutine. In the test these end in FAIL and a delayed ShowResult; in the tutorial
 * they only show messages and steer the guide.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DriveMap : MonoBehaviour
{
	/// <summary>
	/// Course order: READY waits for the start line. CENTER runs until the front-left wheel stops
	/// on the centre point. END runs until all four wheels are in the end zone. START runs until
	/// all four are in the finish zone with gear N. FINISH and FAIL only hold the brake.
	/// </summary>
	public enum STATE
	{
		READY,
		CENTER,
		END,
		START,
		FINISH,
		FAIL			
	}
	public GameObject RenderTexture_;
	public GameObject MiniCam;
	public GameObject message;
	public GameObject excavator;
	public GameObject TestResult;
	public GameObject tutorialResult;
	public GameObject ResetResult;
	public GameObject guideButton;
	public GameObject TopUI;
	private GameObject Sound;

	public DigingWarning	warning;
	public DigingWarning	MessageWarning;

	public GameObject pause;
	public DriveMessage guide;
	public Driving driving;
	private AudioClip TestMode; 
	private AudioClip PracticeMode; 
	public AudioClip failwhistle;
	private AudioClip cautionment;
	public AudioSource audio_;

	public UILabel laptime;
	public UIToggle[] states;

	/// <summary>
	/// Seconds left on the clock. It counts down only in CENTER, END and START, so 120 first shows
	/// as 02:00:00.
	/// </summary>
	private float _laptime = 120f;
	/// <summary>
	/// Set in Start and again when the start line is crossed; READY measures its 60-second idle
	/// limit from it.
	/// </summary>
	private float time_stamp = 0f;
	/// <summary>
	/// Counts cone hits; the count goes to the tutorial result panel.
	/// </summary>
	public int int_collision = 0;
	/// <summary>
	/// Wheel index of the last cone hit; OnCollisionOutIn hides the mini camera only when the same
	/// index comes back.
	/// </summary>
	private int wheelnum;
	
	/// <summary>
	/// Index of the last message shown by ShowMessage; ShowResult stops early when it is 3.
	/// </summary>
	public int TestResultIndex;
	private STATE state;
	/// <summary>
	/// Keyed by the four wheel object names. Assigning an unknown name through the indexer adds an
	/// entry, which CheckWheel then also requires to be true.
	/// </summary>
	private Dictionary<string, bool> wheels;


	/// <summary>
	/// ChangeState raises its events before it stores the new value, so listeners that read State
	/// during those events still see the old state.
	/// </summary>
	public STATE State
	{
		get{return state;}
		set{ChangeState(value);}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDestroy keeps the handler count balanced; Sound is
	/// looked up by object name.
	/// </summary>
	private void Awake(){
		
		GameEvent.notify += OnGameEventNotify;
		Sound = GameObject.Find("Sound");
	}
	
	private void OnDestroy(){
		GameEvent.notify -= OnGameEventNotify;
	}

	public GameObject LitePanel;
	private int LiteMode;
	// Use this for initialization
	void Start () {
		//0 일반 1 라이트
		LiteMode = PlayerPrefs.GetInt ("LiteMode");
		Sound.SetActive (true);
		Driving.finish = false;
		ResetWheel();
		time_stamp = Time.time;

		// In the tutorial the clock shows dashes, because UpdateLaptime returns before writing the
		// label.
		if(Driving.tutorial){
			laptime.text = "--:--:--";
			TopUI.SetActive(false);
			guideButton.SetActive(true);

			DeviceSound.Instance.source_bgm.clip = Resources.Load("새소리")as AudioClip;
			DeviceSound.Instance.source_bgm.Play();
		}else
		{
			DeviceSound.Instance.source_bgm.clip = Resources.Load("새소리")as AudioClip;
			DeviceSound.Instance.source_bgm.Play();
		}
		
		// Starting at the end places the excavator at a fixed point with zero velocity and jumps
		// straight to START in gear D, skipping the forward leg.
		if(Driving.start_at_end)
		{
			excavator.rigidbody.Sleep();
			excavator.rigidbody.velocity = Vector3.zero;
			excavator.rigidbody.position = new Vector3(-180,0,136);

			State = STATE.START;
			driving.gear = Driving.GEAR.D;
		}else
		{			
			State = STATE.READY;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		UpdateState();
		UpdateLaptime();

		// Re-triggers the warning every frame while a message is up in the tutorial.
		if(message.activeSelf && Driving.tutorial)
		{
			MessageWarning.On ();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			pause.SetActive(true);
		}
	}
	
	private void OnStartPointEnter(GameObject obj){
		// Only the first wheel to enter counts; its flag is set on the READY map, which the switch
		// to CENTER then rebuilds, so the centre point must still be reached.
		if(STATE.READY != State) return;
		
		wheels[obj.name] = true;
		
		State = STATE.CENTER;
		
		time_stamp = Time.time;
		
		if(guide.state <= 5)	guide.state = 6;
	}
	
	/// <summary>
	/// Clears the flag only while still in READY; after the switch to CENTER these exits do
	/// nothing.
	/// </summary>
	private void OnStartPointExit(GameObject obj){
		if(STATE.READY != State) return;
		
		wheels[obj.name] = false;
	}
	
	/// <summary>
	/// The finish and end handlers record which wheels are inside each zone, but only during START
	/// and END respectively.
	/// </summary>
	private void OnFinishPointEnter(GameObject obj){
		if(STATE.START != State) return;
		
		wheels[obj.name] = true;
	}
	
	private void OnFinishPointExit(GameObject obj){
		if(STATE.START != State) return;
		
		wheels[obj.name] = false;
	}
	
	private void OnEndPointEnter(GameObject obj){
		if(STATE.END != State) return;
		
		wheels[obj.name] = true;
	}
	
	private void OnEndPointExit(GameObject obj){
		if(STATE.END != State) return;
		
		wheels[obj.name] = false;
	}
	
	/// <summary>
	/// Only the front-left wheel marks the centre point; CENTER then waits for the vehicle to stop
	/// there.
	/// </summary>
	private void OnCenterPointEnter(GameObject obj){
		if(STATE.CENTER != State) return;
		
		if("Wheel_F_L" == obj.name)
		{
			print("!!Center Point True!!");
			wheels[obj.name] = true;
			
			GameEvent.notify(GameEvent.TAG.DRIVE_CENTER);
		}
	}
	
	/// <summary>
	/// Leaving the centre after the front-left wheel was flagged shows message 3. After the
	/// mini-camera wait, that message moves the run to END. It also puts the guide at step 12, and
	/// the test adds a centre foul.
	/// </summary>
	private void OnCenterPointExit(GameObject obj){
		if(STATE.CENTER != State) return;
		
		if(wheels[obj.name] && "Wheel_F_L" == obj.name)
		{
			wheels[obj.name] = false;
			
			StartCoroutine(ShowMessage(3));
			guide.state = 12;
			
			GameEvent.notify(GameEvent.TAG.DRIVE_CENTER_CAUTION);

			if(!Driving.tutorial){
				GameEvent.notify(GameEvent.TAG.DRIVE_FOUL_CENTER);
			}
		}
	}
	
	/// <summary>
	/// Fires only for the rear-left wheel and only while the guide is at or before step 24, which
	/// is where the guide waits for this tag.
	/// </summary>
	private void OnBackPointEnter(GameObject obj){
		if(STATE.START != State) return;
		
		if("Wheel_R_L" == obj.name && guide.state <= 24)
		{
			GameEvent.notify(GameEvent.TAG.DRIVE_BACK_POINT);
		}
	}
	
	private void OnBackPointExit(GameObject obj){
		if(STATE.START != State) return;
	}
	
	/// <summary>
	/// Leaving the course fails the test; message 5 shows in both modes and releases the brake.
	/// </summary>
	private void OnCollisionOut(){
		if(!Driving.tutorial){
			State = STATE.FAIL;
			GameEvent.notify(GameEvent.TAG.DRIVE_FOUL_OUT);
		}
		StartCoroutine(ShowMessage(5));
				
	}	

	/// <summary>
	/// Compares against wheelnum, which OnCollisionCon stores.
	/// </summary>
	private void OnCollisionOutIn(int wheel)
	{
		if (wheel == wheelnum) {
			RenderTexture_.SetActive (false);
			MiniCam.SetActive (false);			
		}
	}
	
	/// <summary>
	/// Once failed, further cone hits are ignored. The wheel index doubles as the message index; 11
	/// to 14 pick the per-wheel texts.
	/// </summary>
	private void OnCollisionCon(int wheel){
		if (State == STATE.FAIL)
						return;
		
		if(!Driving.tutorial){
			State = STATE.FAIL;
			GameEvent.notify(GameEvent.TAG.DRIVE_FOUL_CONE);
		}
		StartCoroutine(ShowMessage(wheel));

		int_collision++;
		wheelnum = wheel;
	}

	/// <summary>
	/// Lamps 0 to 3 light for CENTER, END, START and FINISH. FINISH shows the result after 1.5 s.
	/// FAIL does so after 3 s, and only in the test.
	/// </summary>
	private void ChangeState(STATE _state){

		switch(_state)
		{
		case STATE.READY:
			Driving.finish = false;
			GameEvent.notify(GameEvent.TAG.DRIVE_READY);
			break;
			
		case STATE.CENTER:
			GameEvent.notify(GameEvent.TAG.DRIVE_START_CAUTION);
			
			TurnOnLamp(0);
			
			ResetWheel();
			break;
			
		case STATE.END:
			GameEvent.notify(GameEvent.TAG.DRIVE_END);
			
			TurnOnLamp(1);
			
			ResetWheel();
			break;
			
		case STATE.START:			
			GameEvent.notify(GameEvent.TAG.DRIVE_BACK);
			
			TurnOnLamp(2);
			
			ResetWheel();
			break;
			
		case STATE.FINISH:
			Driving.finish = true;
			GameEvent.notify(GameEvent.TAG.DRIVE_FINISH);			

			TurnOnLamp(3);
			Invoke("ShowResult", 1.5f);
			break;
			
		case STATE.FAIL:
			if(!Driving.tutorial){
				Driving.finish = true;
				NGUITools.PlaySound(failwhistle,DeviceSound.Instance.Effect);
				Invoke("ShowResult", 3.0f);
			}	
			break;
		}
		
		state = _state;
	}
	
	/// <summary>
	/// Called every frame before UpdateLaptime, so a state change here affects the same frame's
	/// clock update.
	/// </summary>
	private void UpdateState(){
		print ("STATE: "+State);
		switch(State)
		{
		case STATE.READY:
			// StartCoroutine runs ShowMessage up to its first yield at once. With the mini camera
			// hidden, the test therefore fails in this same frame and the branch does not repeat.
			if(60f <= (Time.time - time_stamp))
			{
				if(Driving.tutorial)	return;
				
				StartCoroutine(ShowMessage(6));
			}
			break;
			
		case STATE.CENTER:
			// Stopping means the front-left flag is set and speed is at most 0.1; until then the
			// start caution is raised every frame.
			if(wheels["Wheel_F_L"] && 0.1f >= excavator.rigidbody.velocity.magnitude)
				State = STATE.END;
			else
				GameEvent.notify(GameEvent.TAG.DRIVE_START_CAUTION);
			
			_laptime -= Time.deltaTime;
			break;
			
		case STATE.END:
			// All four wheels in the end zone moves to START. Some wheels in gives a caution. None
			// in while in reverse during the test shows message 4, which fails the run.
			if(CheckWheel())
				State = STATE.START;
			else
			 if(CheckAnyWheel()) 
				GameEvent.notify(GameEvent.TAG.DRIVE_END_CAUTION);
			else
				if(Driving.GEAR.R == driving.gear && !Driving.tutorial)
					StartCoroutine(ShowMessage(4));
			
			_laptime -= Time.deltaTime;
			break;
			
		case STATE.START:
			// Lite mode finishes as soon as START is reached; the rest of this case still runs in
			// that frame.
			if(1 == LiteMode)
				State = STATE.FINISH;

			if(CheckAnyWheel()){
				GameEvent.notify(GameEvent.TAG.DRIVE_FINISH_CAUTION);}
			// All wheels in the finish zone raises DRIVE_FINISH every frame, but the run only
			// finishes once the gear is N.
			if(CheckWheel()){
				GameEvent.notify(GameEvent.TAG.DRIVE_FINISH);
				if (Driving.GEAR.N == driving.gear )
					State = STATE.FINISH;}
			
			_laptime -= Time.deltaTime;
			break;
			
		case STATE.FINISH:
			driving.brake = 1.0f;
			break;
			
		case STATE.FAIL:
			if(!Driving.tutorial)	driving.brake = 1.0f;
			break;
		}
	}
	
		
	/// <summary>
	/// Replaced rather than cleared, so each zone starts with all four wheels false.
	/// </summary>
	private void ResetWheel(){

		wheels = new Dictionary<string, bool>();
		
		wheels.Add("Wheel_F_L", false);
		wheels.Add("Wheel_F_R", false);
		wheels.Add("Wheel_R_L", false);
		wheels.Add("Wheel_R_R", false);
	}
	
	/// <summary>
	/// True only when every entry is true; CheckAnyWheel is true when at least one is.
	/// </summary>
	bool CheckWheel(){		
		foreach(KeyValuePair<string, bool> w in wheels)
		{
			if(false == w.Value)
				return false;
		}
		
		return true;
	}

	bool CheckAnyWheel(){		
		foreach(KeyValuePair<string, bool> w in wheels)
		{
			if(true == w.Value)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Out-of-range indexes are ignored rather than thrown.
	/// </summary>
	void TurnOnLamp(int index){
		if(0 > index)	return;
		if(states.Length <= index)	return;

		states[index].value = true;
	}
	
	void UpdateLaptime(){
		if(Driving.tutorial)	return;

		// Clamped to zero so the clock shows 00:00:00; the timeout message is started once, as the
		// run then fails.
		if(0f >= _laptime && STATE.FAIL != State)
		{
			_laptime = 0f;
			StartCoroutine(ShowMessage(2));
		}
				
		// Example: 75.25 s gives m = 1, s = 75 % 60 = 15, ms = 7525 % 100 = 25, shown as
		// "01:15:25"; the last field is hundredths.
		int m = Mathf.FloorToInt(_laptime / 60);
		int s = Mathf.FloorToInt(_laptime) % 60;
		int ms = Mathf.FloorToInt(_laptime  * 100) %100;
		
		laptime.text = string.Format("{0:00}:{1:00}:{2:00}",m, s, ms);
	}
	
	/// <summary>
	/// Scheduled by Invoke from ChangeState. The test opens TestResult with true for FINISH and
	/// false otherwise; the tutorial passes the cone-hit count instead.
	/// </summary>
	void ShowResult(){
		
		if(0f > _laptime)
		{
			GameEvent.notify(GameEvent.TAG.DRIVE_FOUL_TIME);
		}
		
		if(!Driving.tutorial)
		{
			if(STATE.FINISH == State)
			{
				GameEvent.notify(GameEvent.TAG.DRIVE_SUCCESS);

				TestResult.SetActive(true);
				TestResult.SendMessage("OnOpen",true);
			}
			else
			{
				GameEvent.notify(GameEvent.TAG.DRIVE_FAIL);
				TestResult.SetActive(true);
				TestResult.SendMessage("OnOpen",false);

				if(TestResultIndex == 3)	return;
				if(TestResultIndex != 3)
				{
					Sound.SetActive(false);
					TestResult.SetActive(true);
					TestResult.SendMessage("OnOpen",false);
				}	
			}
		}else if(Driving.tutorial)
		{			
			tutorialResult.SetActive(true);
			tutorialResult.SendMessage("OnOpen",int_collision);
			if(1 == LiteMode)
				LitePanel.SetActive(true);
		}	
		// Turns the ambient sound object off once a result panel is up.
		Sound.SetActive(false);
	}
	
	private void OnGameEventNotify(GameEvent.TAG tag)
	{
	}
	
	/// <summary>
	/// Holds the message back while the mini camera is shown, polling every 0.1 s.
	/// </summary>
	IEnumerator ShowMessage(int index)
	{
		while(MiniCam.activeSelf)
		{
			yield return new WaitForSeconds(0.1f);
		}

		// In the test every message except 3 (stop line passed, a deduction) fails the run, once.
		if (!Driving.tutorial && index != 3 && STATE.FAIL != State) {
			State = STATE.FAIL;
		}

		string desc = string.Empty;
		
		// 11 to 14 come from cone hits, 2 from the timeout, 3 from passing the centre, 4 from not
		// reaching the end zone, 5 from leaving the course and 6 from the idle limit.
		switch(index)
		{
		case 11:
			GuideSound("DriveCaution/001", true);
			desc = "[ff0000][실격요인][-] \n오른쪽 앞바퀴가 " + "\n" + "주행선을 밟았습니다.";
			break;
		case 12:
			GuideSound("DriveCaution/003", true);
			desc = "[ff0000][실격요인][-] \n왼쪽 앞바퀴가 " + "\n" + "주행선을 밟았습니다.";
			break;
		case 13:
			GuideSound("DriveCaution/002", true);
			desc = "[ff0000][실격요인][-] \n오른쪽 뒷바퀴가 " + "\n" + "주행선을 밟았습니다.";
			break;
		case 14:
			GuideSound("DriveCaution/004", true);
			desc = "[ff0000][실격요인][-] \n왼쪽 뒷바퀴가 " + "\n" + "주행선을 밟았습니다.";
			break;
		
		case 2:
			GuideSound("DriveCaution/005", true);
			desc = "[ff0000][실격요인][-] \n시험 시간이 " + "\n" + "종료되었습니다.";	
			break;
		
		case 3:
			GuideSound("DriveCaution/006", true);
			desc = "[ff0000][감점요인][-] \n정지선을 " + "\n" + "넘었습니다.";
			// This moves the run on to END, resetting the wheel map and lighting lamp 1.
			State = STATE.END;
			break;
		
		case 4:
			GuideSound("DriveCaution/008", true);
			desc = "[ff0000][실격요인][-] \n뒷바퀴가 라인을 " + "\n" + "넘지 못했습니다.";
			break;
		
		// Hides the mini camera and releases the brake; the tutorial also schedules PositionReset
		// after 3 s.
		case 5:
			GuideSound("DriveCaution/007", true);
			desc = "[ff0000][실격요인][-] \n시험장을 " + "\n" + "벗어났습니다.";
			MiniCam.SetActive(false);

			driving.brake = 0.0f;
			if(Driving.tutorial){
				Invoke("PositionReset",3.0f);
			}	
			break;
		
		case 6:
			GuideSound("DriveCaution/009",tutorialResult != null);
			desc = "[ff0000][실격요인][-] \n출발선에 " + "\n" + "들어서지 않았습니다.";	
			break;
		}
		
		message.SetActive(true);
		TestResultIndex = index;
		// Cone messages share icon 01 and show the render texture only when the mini camera is
		// hidden. Other indexes map to their own icon, e.g. 5 → "ex_PpMsg_icon_05".
		if(10 < index){
			if(MiniCam.activeSelf){
				RenderTexture_.SetActive(false);
				}
			else
			{
				RenderTexture_.SetActive(true);
			}
			message.GetComponentInChildren<UISprite>().spriteName = "ex_PpMsg_icon_01";
		}else
		{
			message.GetComponentInChildren<UISprite>().spriteName = string.Format("ex_PpMsg_icon_{0}", index.ToString("D2"));
		}
		
		message.GetComponentInChildren<UILabel>().text = desc;
		
		// Each coroutine hides the panel after its own 4 s, so an earlier message can hide a later
		// one early.
		yield return new WaitForSeconds(4.0f);
		
		message.SetActive(false);
	}

	void PositionReset(){
		DeviceSound.Instance.source_bgm.Stop();
		ResetResult.SetActive(true);
	}

	/// <summary>
	/// Does nothing unless vibration is enabled in the options.
	/// </summary>
	public void OnVibration(){
		if(!Option.Instance.Vibration){return;}
		DeviceVibrate.Play();
	}

	/// <summary>
	/// Skips the clip when audio_ is already playing, so a message that arrives mid-clip shows its
	/// text in silence.
	/// </summary>
	void GuideSound(string str, bool on){
				
		if(on){
			if(!audio_.isPlaying){
				audio_.clip = Resources.Load(str) as AudioClip;
				audio_.Play();
			}
		on =false;	
		}
	}
}
