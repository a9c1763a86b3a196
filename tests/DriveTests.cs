using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The drive course: test, practice, controls, pause and the lite edition, played with the example's
// commands, then the rules they rest on: DriveMap's states and fouls, DriveMessage's steps, Driving's
// events.
public class DriveTests
{
	// Lane A to lane B: left, straight, right; the reverse leg retraces it (right, straight, left).
	static string Jog(string first, string second)
	{
		return "send Driving OnHandle " + first + "\nwait 0.86\nsend Driving OnHandle 0.0\nwait 2.7\nsend Driving OnHandle " + second + "\nwait 0.86\nsend Driving OnHandle 0.0\n";
	}
	const string Stop = "release\npress Break 0 0\nwait 1\nrelease\n";
	// From the start box to a stop with the front-left wheel on the centre line (turn: seconds before the jog).
	static string ToCentre(string turn, string straight)
	{
		return "send Driving OnGearD\npress Accel 0 0\nwait " + turn + "\n" + Jog("-1.0", "1.0") + "wait " + straight + "\n" + Stop;
	}
	const string ToEnd = "press Accel 0 0\nwait 8.7\n" + Stop;
	static readonly string Back = "send Driving OnGearR\nsend Driving OnHandle 1.0\nsend Driving OnHandle 0.0\nsend View OnSwitchRear\npress Accel 0 0\nwait 11.8\n"
		+ Jog("1.0", "-1.0") + "wait 3.1\n" + Stop;
	const string Finish = "wait 14\npress Break 0 0\nrelease\nsend Driving OnGearN\nwait 2";

	static DriveMap Course(string mode, string commands, bool lite = false)
	{
		// An earlier run that ended paused leaves the shared Option muted (DeviceSound mirrors the pause into it).
		Play.Start("drive_mode", lite);
		Play.Do("send Mode " + mode + "\n" + commands);
		return Play.Get<DriveMap>("Map");
	}
	static string Message() { return Play.Text("Message/Text"); }
	static int Count(string heard) { return Play.Output.Split(heard).Length - 1; }
	static string Guide() { return Play.Get<UILabel>("GuideText(Clone)").text; }
	static bool Active(string name) { return Build.Find(name).activeInHierarchy; }
	static bool Lamp(string name) { return Play.Get<UIToggle>(name).value; }

	[Fact]
	public void DriveTestIsDrivenToThePassPanel()
	{
		DriveMap map = Course("OnTest", ToCentre("4.5", "2.8") + ToEnd + Back);
		// All four wheels are in the finish zone, but the gear is still R.
		Assert.Equal(DriveMap.STATE.START, map.State);
		Assert.True(Lamp("StartLamp") && Lamp("CenterLamp") && Lamp("EndLamp") && !Lamp("FinishLamp"));
		// The turning marker on lane A went when the wheels reached it.
		Assert.Null(GameObject.Find("Marker"));
		Play.Do("send Driving OnGearN\nwait 2");
		Assert.Equal(DriveMap.STATE.FINISH, map.State);
		Assert.True(Lamp("FinishLamp") && Active("Pass") && !Active("Fail"));
		Assert.Equal("[0000ff]합격[-]", Play.Text("ResultText"));
		Assert.Contains("sound: success", Play.Output);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void DrivePracticeWalksTheGuideToTheSummaryWithItsConeCount()
	{
		DriveMap map = Course("OnPractice", "wait 1.5");
		Assert.True(Active("GuideGearD"));
		Play.Do("send Driving OnGearD\nsend Driving OnHandle -1.0\nsend Driving OnHandle 0.0\nsend View OnSwitchFront");
		Assert.Equal("[00ff00]엑셀[-]을 눌러 주행을 시작합니다.", Guide());
		Assert.True(Active("GuideAccel"));
		// Turning a little early, the front-left wheel clips the corner cone: counted, not a fail.
		Play.Do(ToCentre("3.7", "3.55"));
		Assert.Equal(1, map.int_collision);
		Assert.False(map.MiniCam.activeSelf);
		Assert.Equal("[00ff00]엑셀[-]을 눌러 주행을 시작합니다.", Guide());
		Play.Do(ToEnd);
		Assert.Equal("기어박스에서 [00ff00]R[-]를 선택합니다.", Guide());
		Play.Do(Back + "wait 14");
		Assert.Equal("[00ff00]브레이크[-]를 누르세요.", Guide());
		Assert.True(Active("GuideBreak"));
		Play.Do("press Break 0 0\nrelease\nsend Driving OnGearN\nwait 2");
		Assert.Equal("수고하셨습니다.", Guide());
		Assert.Equal("콘 충돌: 1회", Play.Text("SummaryText"));
		foreach (string clip in new[] { "001", "003", "008", "010", "014", "019", "021", "022", "띠롱" }) Assert.Contains("sound: " + clip, Play.Output);
	}

	[Fact]
	public void ReversePracticeStartsInTheEndZoneAndBacksIntoTheStartBox()
	{
		DriveMap map = Course("OnBackPractice", "wait 0.02");
		Assert.Equal(new Vector3(-180, 0, 136), Build.Find("Driving").transform.position);
		Assert.Equal(DriveMap.STATE.START, map.State);
		Assert.Equal("기어박스에서 [00ff00]R[-]를 선택합니다.", Guide());
		Play.Do("send Driving OnGearR");
		Assert.Equal("[00ff00]TIP:[-] 핸들을 [ff0000]우측으로 반이상[-] 돌려주세요.", Guide());
		Play.Do(Back + Finish);
		Assert.Equal(DriveMap.STATE.FINISH, map.State);
		Assert.Equal("콘 충돌: 0회", Play.Text("SummaryText"));
		// Backed into the finish zone before the rear camera step: the guide catches up on its timer.
		Course("OnBackPractice", Back.Replace("send View OnSwitchRear\n", "") + Finish);
		Assert.Equal("수고하셨습니다.", Guide());
	}

	[Fact]
	public void PedalsGearsHandleAndViewsDriveTheMachineNeedlesWheelsAndCamera()
	{
		Course("OnTest", "send Driving OnGearD\npress Accel 0 0\nwait 1");
		Transform car = Build.Find("Driving").transform, speed = Build.Find("SpeedNeedle").transform, top = Build.Find("Top").transform;
		Assert.True(car.position.z > 67);
		Assert.Equal("ex_Driv_Button_Accel_Push", Play.Get<UISprite>("Accel").spriteName);
		Assert.True(Quaternion.Angle(speed.localRotation, Quaternion.Euler(90, -100, 0)) > 10);
		Assert.True(Quaternion.Angle(Build.Find("RPMNeedle").transform.localRotation, Quaternion.identity) > 45);
		Assert.True(Play.Get<WheelCollider>("Wheel_R_L").rpm > 0);
		Assert.NotEqual(Quaternion.identity, Build.Find("Wheel_R_L/Steer/Tire").transform.localRotation);
		Assert.True(Vector3.Distance(top.position, car.position) < 0.03f);
		Play.Do("send Driving OnHandle 1.0\nwait 0.5");
		Assert.Equal(35f, Build.Find("Wheel_F_R/Steer").transform.localEulerAngles.y, 2);
		Assert.True(car.eulerAngles.y > 10);
		Play.Do("send Driving OnHandle 0.0\nrelease\npress Break 0 0\nwait 0.5");
		Assert.Equal("ex_Driv_Button_Break_Push", Play.Get<UISprite>("Break").spriteName);
		Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
		float z = car.position.z;
		Play.Do("release\nsend Driving OnGearN\npress Accel 0 0\nwait 0.5");
		Assert.Equal(z, car.position.z);
		Play.Do("send Driving OnGearR\nwait 0.5");
		Assert.True(car.position.z < z);
		DrivingCamera cam = Play.Get<DrivingCamera>("DrivingCamera");
		foreach (string view in new[] { "Front", "Rear", "Center" })
		{
			Play.Do("send View OnSwitch" + view);
			Assert.Equal(Build.Find(view + "Mount").transform.position, cam.transform.position);
			Assert.Equal("ex_Driv_Button_View_" + view + "_Push", Play.Get<UISprite>(view).spriteName);
		}
		Play.Do("send View OnSwitchExpand");
		Assert.True(Active("ExpandCam"));
	}

	[Fact]
	public void EscapePausesTheCourseAndItsButtonsResetOrLeaveForTheMenu()
	{
		Course("OnTest", "send Driving OnGearD\npress Accel 0 0\nwait 1\nkey Escape 0.02");
		Transform car = Build.Find("Driving").transform;
		Vector3 at = car.position;
		float time = Time.time;
		Play.Do("wait 1");
		Assert.True(Active("Pause"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(time, Time.time);
		Assert.Equal(at, car.position);
		Play.Do("release\nsend Pause OnReset");
		Assert.Equal("drive", Application.loadedLevelName);
		Assert.Equal(66f, Build.Find("Driving").transform.position.z);
		Assert.False(Active("Pause"));
		Assert.Equal(1f, Time.timeScale);
		Play.Do("key Escape 0.02\nsend Pause OnMenu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void LiteEditionEndsTheReverseLegAtOnceWithThePanelAndTheSummary()
	{
		DriveMap map = Course("OnBackPractice", "wait 2", true);
		Assert.Equal(DriveMap.STATE.FINISH, map.State);
		Assert.True(Active("LitePanel"));
		Assert.Equal("콘 충돌: 0회", Play.Text("SummaryText"));
	}

	[Fact]
	public void DriveMapStatesFollowTheWheelsInTheZones()
	{
		// Through the start line and stopped short of the centre line: CENTER, with the clock running.
		DriveMap map = Course("OnTest", "send Driving OnGearD\npress Accel 0 0\nwait 2.5\n" + Stop);
		Assert.Equal(DriveMap.STATE.CENTER, map.State);
		Assert.True(Lamp("StartLamp") && !Lamp("CenterLamp"));
		Assert.Equal("01:58:", Play.Text("LapTime").Substring(0, 6));
		// The same with the front-left wheel first over the start line: the centre line is still to reach.
		map = Course("OnTest", "send Driving OnGearD\nsend Driving OnHandle 1.0\npress Accel 0 0\nwait 0.3\nsend Driving OnHandle 0.0\nwait 2\n" + Stop);
		Assert.Equal(DriveMap.STATE.CENTER, map.State);
		// Over the centre line without stopping: a deduction, not a fail, and on to the end zone.
		map = Course("OnTest", "send Driving OnGearD\npress Accel 0 0\nwait 4.5\n" + Jog("-1.0", "1.0") + "wait 4");
		Assert.Equal(DriveMap.STATE.END, map.State);
		Assert.Equal("[ff0000][감점요인][-] \n정지선을 \n넘었습니다.", Message());
		// Only the front wheels in the end zone keep END; all four move on to the reverse leg.
		Play.Do("wait 5.6\n" + Stop);
		Assert.Equal(DriveMap.STATE.END, map.State);
		Play.Do("press Accel 0 0\nwait 1");
		Assert.Equal(DriveMap.STATE.START, map.State);
		Assert.True(Lamp("EndLamp") && !Active("Result"));
	}

	[Fact]
	public void TestFoulsFailWithTheirMessagesWhileThePracticeOnlyWarns()
	{
		DriveMap map = Course("OnTest", "send Driving OnGearD\npress Accel 0 0\nwait 3\nsend Driving OnHandle 1.0\nwait 1.5");
		Assert.Equal(DriveMap.STATE.FAIL, map.State);
		Assert.Equal("[ff0000][실격요인][-] \n왼쪽 앞바퀴가 \n주행선을 밟았습니다.", Message());
		Assert.True(map.MiniCam.activeSelf && Active("MiniView") && !Active("Result"));
		Play.Do("wait 3");
		Assert.True(Active("Fail") && !Active("Pass"));
		Assert.Equal(1, Count("sound: whistle"));
		Assert.Equal("[ff0000]불합격[-]", Play.Text("ResultText"));
		Dictionary<string, string> fouls = new Dictionary<string, string>
		{
			{ "send Driving OnGearR\npress Accel 0 0\nwait 3", "시험장을" },
			{ "wait 60.1", "출발선에" },
			{ ToCentre("4.5", "2.8") + "send Driving OnGearR", "뒷바퀴가 라인을" },
			{ "send Driving OnGearD\npress Accel 0 0\nwait 2.5\n" + Stop + "wait 120", "시험 시간이" },
		};
		foreach (KeyValuePair<string, string> foul in fouls)
		{
			map = Course("OnTest", foul.Key);
			Assert.Equal(DriveMap.STATE.FAIL, map.State);
			Assert.Contains(foul.Value, Message());
		}
		Assert.Equal("00:00:00", Play.Text("LapTime"));
		// The time-out fails the run once: one whistle, and the clock stops there.
		Play.Do("wait 3");
		Assert.Equal(1, Count("sound: whistle"));
		Assert.Equal(1, Count("sound: 005"));
		// In the practice leaving the course only warns, and the reset panel follows.
		map = Course("OnPractice", "send Driving OnGearR\npress Accel 0 0\nwait 3");
		Assert.NotEqual(DriveMap.STATE.FAIL, map.State);
		Assert.Contains("시험장을", Message());
		Play.Do("wait 3");
		Assert.True(Active("ResetResult"));
		Play.Do("send ResetResult OnReset");
		Assert.False(Active("ResetResult"));
	}

	[Fact]
	public void DriveMessageStepsPlayTheIntroOnceSkipTheCameraAndFollowTheGuideSwitch()
	{
		// The test's intro plays once, though the start line is not crossed yet.
		Course("OnTest", "wait 4");
		Assert.Equal("앞바퀴가 출발선을 통과하면 시험이 시작됩니다.", Guide());
		Play.Do("wait 6.1");
		Assert.Equal(1, Count("sound: 02 "));
		// With the front camera already on, turning the handle skips the camera step.
		Course("OnPractice", "wait 1.5\nsend View OnSwitchFront\nsend Driving OnGearD\nsend Driving OnHandle 1.0");
		DriveMessage guide = Play.Get<DriveMessage>("Guide");
		Assert.Equal(6, guide.state);
		Assert.True(Active("GuideAccel"));
		// The guide switch hides the guide: the steps go on without highlights or voice.
		Play.Do("send GuideButton OnClick\nsend DriveOption Guide\nsend Close OnClick");
		Assert.Equal("popup_switch_bg_off", Play.Get<UISprite>("GuideSwitch").spriteName);
		Assert.False(Active("Guide"));
		Play.Do("send Driving OnHandle 0.0\npress Accel 0 0\nwait 4.5");
		Assert.Equal(9, guide.state);
		Assert.DoesNotContain("sound: 006", Play.Output);
		Assert.DoesNotContain("sound: 007", Play.Output);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DrivingRaisesGearAndHandleEventsAndSetsTheWheelTorques()
	{
		Course("OnTest", "");
		List<GameEvent.TAG> events = new List<GameEvent.TAG>();
		GameEvent.NOTIFY listen = tag => { if (tag >= GameEvent.TAG.DRIVE_GEAR_D) events.Add(tag); };
		GameEvent.notify += listen;
		try { Play.Do("send Driving OnGearR\nsend Driving OnHandle 0.5\nsend Driving OnHandle 0.5\nsend Driving OnHandle 3.0\nsend Driving OnGearN\nsend Driving OnGearD\npress Accel 0 0"); }
		finally { GameEvent.notify -= listen; }
		Assert.Equal(new[] { GameEvent.TAG.DRIVE_GEAR_R, GameEvent.TAG.DRIVE_HANDLE, GameEvent.TAG.DRIVE_HANDLE, GameEvent.TAG.DRIVE_GEAR_N,
			GameEvent.TAG.DRIVE_GEAR_D, GameEvent.TAG.DRIVE_PEDAL_ACCEL }, events);
		WheelCollider front = Play.Get<WheelCollider>("Wheel_F_L"), rear = Play.Get<WheelCollider>("Wheel_R_R");
		Assert.Equal(new[] { 400f, 400f, 35f, 0f }, new[] { front.motorTorque, rear.motorTorque, front.steerAngle, rear.steerAngle });
		Play.Do("send Driving OnGearR\nrelease\npress Break 0 0");
		Assert.Equal(new[] { 0f, 1000f }, new[] { front.motorTorque, rear.brakeTorque });
		Play.Do("release\nsend Driving OnGearR\npress Accel 0 0");
		Assert.Equal(-400f, rear.motorTorque);
		Play.Do("send Driving OnGearN");
		Assert.Equal(0f, front.motorTorque);
	}
}
