// The example's drive course, laid out as the editor does. The machine drives along +z: lane A (x -170)
// from the start box through the start line, a jog to the left into lane B (x -180), the centre line,
// the end zone around (-180, 0, 136) where DriveMap puts the reverse leg; cones stand on the lane lines
// and the course line runs round it all.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class DriveScene
{
	/// <summary>
	/// Registered as the "drive" scene, so it runs on every load of it. It only creates objects and
	/// sets fields, so order matters only where a later step reads an earlier one:
	/// scale.RenderTexture_ reads map.RenderTexture_, and guide.buttons copies the buttons made so
	/// far.
	/// </summary>
	public static void Build()
	{
		Obj("Sound").AddComponent<AudioSource>().clip = Clip("engine");
		GameObject mapObj = Obj("Map");
		DriveMap map = mapObj.AddComponent<DriveMap>();

		// The machine: no collider on the body, only the four wheels touch the zones.
		GameObject car = Obj("Driving", null, -170, 0, 66);
		Rigidbody rb = car.AddComponent<Rigidbody>();
		rb.mass = 800;
		rb.drag = 1;
		Driving driving = car.AddComponent<Driving>();
		driveshake shake = car.AddComponent<driveshake>();
		shake.Main_body = car;
		shake.top_body = Obj("Top", car);
		shake.vibvate_num = 0.02f;
		string[] names = { "Wheel_F_R", "Wheel_F_L", "Wheel_R_R", "Wheel_R_L" };
		WheelCollider[] wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// Even indices sit on the right (x +1) and the first two at the front (z +1.5). So i =
			// 0 gives Wheel_F_R at local (1, 0.5, 1.5), and i = 3 gives Wheel_R_L at (-1, 0.5,
			// -1.5).
			GameObject w = Obj(names[i], car, i % 2 == 0 ? 1 : -1, 0.5f, i < 2 ? 1.5f : -1.5f);
			w.tag = "Body";
			wheels[i] = w.AddComponent<WheelCollider>();
			// Steer sits between the wheel and the tire, so turning Steer also carries the tire.
			// Both scripts read the same WheelCollider.
			GameObject steer = Obj("Steer", w);
			steer.AddComponent<WheelSteer>().wheel = wheels[i];
			Obj("Tire", steer).AddComponent<WheelRpm>().wheel = wheels[i];
		}
		// Both arrays list left before right, the reverse of the names array: front is {Wheel_F_L,
		// Wheel_F_R} and rear is {Wheel_R_L, Wheel_R_R}.
		driving.frontWheels = new[] { wheels[1], wheels[0] };
		driving.rearWheels = new[] { wheels[3], wheels[2] };

		// The course: DriveMap's zones, the lane lines with their cones, the course line.
		GameObject course = Obj("Course");
		// Each zone is a trigger box two units high at ground level with the default Untagged tag.
		// Its DrivePoint holds mapObj and the name of a DriveMap method.
		void Point(string name, string method, float x, float z, float width, float depth)
		{
			DrivePoint p = Box(name, course, new Vector3(x, 0, z), new Vector3(width, 2, depth)).gameObject.AddComponent<DrivePoint>();
			p.recieve = mapObj;
			p.method = method;
		}
		// The finish box spans z 62 to 71, so it holds the car's start at z 66. The start line
		// follows at z 71.5 to 72.5 and the back line at 80.5 to 81.5, all on lane A.
		Point("FinishPoint", "OnFinishPoint", -170, 66.5f, 8, 9);
		Point("StartPoint", "OnStartPoint", -170, 72, 8, 1);
		Point("BackPoint", "OnBackPoint", -170, 81, 8, 1);
		// Both are on lane B (x -180): the centre line spans z 106.25 to 107.75 and the end zone
		// spans z 132 to 142.
		Point("CenterPoint", "OnCenterPoint", -180, 107, 8, 1.5f);
		Point("EndPoint", "OnEndPoint", -180, 137, 8, 10);
		// One Sender, with mapObj as its only receiver, is shared by every line and cone made
		// below.
		Sender sender = new Sender { recieves = new[] { new Sender.RECIEVE { obj = mapObj } } };
		AudioClip coneClip = Clip("cone");
		void Line(float x, float z, float width, float depth, bool edge)
		{
			ConLine line = Box(edge ? "CourseLine" : "Line", course, new Vector3(x, 0, z), new Vector3(width, 2, depth)).gameObject.AddComponent<ConLine>();
			line.sender = sender;
			line.course = edge;
		}
		// A line runs along each side, 4.5 from the centre, with cones every 4 units starting 2
		// in. Lane(-170, 62, 82) puts 20-long lines at x -174.5 and -165.5 around z 72, with cones
		// at z 64, 68, 72, 76 and 80 on each side.
		void Lane(float x, float from, float to)
		{
			foreach (float side in new[] { x - 4.5f, x + 4.5f })
			{
				Line(side, (from + to) / 2, 0.5f, to - from, false);
				for (float z = from + 2; z < to; z += 4)
				{
					ConCollision cone = Box("Cone", course, new Vector3(side, 0, z), new Vector3(0.6f, 1, 0.6f)).gameObject.AddComponent<ConCollision>();
					cone.clip = coneClip;
					cone.sender = sender;
				}
			}
		}
		Lane(-170, 62, 82);
		// A turning marker on lane A that goes when a wheel reaches it.
		Box("Marker", course, new Vector3(-170, 0.5f, 76), new Vector3(3, 1, 1)).gameObject.AddComponent<Rotate>();
		// Lane B gets ten cones a side, from z 106 to 142; the next step, 146, is past its end at
		// 143.
		Lane(-180, 104, 143);
		// The four course lines close a rectangle round both lanes. The end lines run x -188.5 to
		// -161.5 at z 58 and 147, and the side lines at x -188 and -162 cover z 57.5 to 147.5.
		Line(-175, 58, 27, 1, true);
		Line(-175, 147, 27, 1, true);
		Line(-188, 102.5f, 1, 90, true);
		Line(-162, 102.5f, 1, 90, true);

		// The driving camera on its mounts, and the mini camera shown over a wheel that hits a cone.
		GameObject camObj = Obj("DrivingCamera");
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		DrivingCamera cam = camObj.AddComponent<DrivingCamera>();
		// The mounts are children of the car, so they move with it: the centre mount is behind and
		// above, and the front and rear mounts are three up and three ahead or behind.
		cam.center = Obj("CenterMount", car, 0, 6, -9).transform;
		cam.fornt = Obj("FrontMount", car, 0, 3, 3).transform;
		cam.rear = Obj("RearMount", car, 0, 3, -3).transform;
		cam.wheels = new Transform[4];
		// These follow the names array order (F_R, F_L, R_R, R_L), not the left-first order of
		// Driving's arrays.
		for (int i = 0; i < 4; i++) cam.wheels[i] = wheels[i].transform;

		// The screen: NGUI's root and camera, the views, pedals, gears, messages and panels.
		GameObject ui = Obj("UI Root");
		ui.AddComponent<UIRoot>();
		Camera uiCam = Obj("Camera", ui).AddComponent<Camera>();
		uiCam.orthographic = true;
		uiCam.orthographicSize = 1;
		uiCam.gameObject.AddComponent<UICamera>();
		// Makes a hidden viewport object at the scene root. Its corner objects sit under the UI
		// root, in that root's local units, and it draws with the UI camera.
		GameObject View(string name, float left, float top, float right, float bottom)
		{
			GameObject go = Off(Obj(name));
			UIViewport port = go.AddComponent<UIViewport>();
			port.sourceCamera = uiCam;
			port.topLeft = Obj(name + "TopLeft", ui, left, top).transform;
			port.bottomRight = Obj(name + "BottomRight", ui, right, bottom).transform;
			return go;
		}
		// One hidden object serves as both the driving camera's mini view and the map's MiniCam.
		// Its corners span x 0.9 to 1.7 and y 0.3 to 0.9, while ExpandCam below covers -1.7 to 1.7
		// by -0.9 to 0.9.
		cam.miniCamera = map.MiniCam = View("MiniCam", 0.9f, 0.9f, 1.7f, 0.3f);
		map.RenderTexture_ = Off(Obj("MiniView", ui));
		map.RenderTexture_.AddComponent<UITexture>();
		Sprite("MiniFrame", map.RenderTexture_, "ex_Driv_MiniCam_Frame");

		List<BoxCollider> buttons = new List<BoxCollider>();
		// Every button gets a BoxCollider, collected in buttons. With a null method it stops
		// there, as for Handle and the option buttons; otherwise a UIButtonMessage sends the
		// method to target.
		UISprite Button(string name, GameObject parent, string sprite, GameObject target, string method)
		{
			UISprite s = Sprite(name, parent, sprite);
			buttons.Add(s.gameObject.AddComponent<BoxCollider>());
			if (method == null) return s;
			UIButtonMessage m = s.gameObject.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = method;
			return s;
		}
		GameObject views = Obj("View", ui);
		UIDriveCamera viewer = views.AddComponent<UIDriveCamera>();
		viewer.drivingCamera = cam;
		viewer.widgets = new UISprite[4];
		string[] viewNames = { "Center", "Front", "Rear", "Expand" };
		// The view buttons send OnSwitchCenter, OnSwitchFront, OnSwitchRear and OnSwitchExpand to
		// the View object, where UIDriveCamera sits.
		for (int i = 0; i < 4; i++) viewer.widgets[i] = Button(viewNames[i], views, "", views, "OnSwitch" + viewNames[i]);
		TextureScale scale = views.AddComponent<TextureScale>();
		scale.Camera_ = View("ExpandCam", -1.7f, 0.9f, 1.7f, -0.9f);
		scale.RenderTexture_ = map.RenderTexture_;

		GameObject pedals = Obj("Pedal", ui);
		UIDrivePedal pedal = pedals.AddComponent<UIDrivePedal>();
		pedal.driving = driving;
		// Makes the button's own message fire on press ("OnPressAccel" for Accel) and adds a
		// second one that sends "OnReleaseAccel" on release. Both go to the pedal object.
		UISprite Pedal(string name)
		{
			UISprite s = Button(name, pedals, "ex_Driv_Button_" + name + "_Normal", pedals, "OnPress" + name);
			s.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
			UIButtonMessage up = s.gameObject.AddComponent<UIButtonMessage>();
			up.target = pedals;
			up.functionName = "OnRelease" + name;
			up.trigger = UIButtonMessage.Trigger.OnRelease;
			return s;
		}
		pedal.imgAccel = Pedal("Accel");
		pedal.imgBreak = Pedal("Break");
		pedal.SpeedIV = Obj("SpeedNeedle", pedals).transform;
		pedal.RPMIV = Obj("RPMNeedle", pedals).transform;
		// The gear buttons send OnGearD, OnGearR and OnGearN to the car object, which carries
		// Driving.
		foreach (string gear in new[] { "D", "R", "N" }) Button("Gear" + gear, ui, "ex_Driv_Button_Gear_" + gear, car, "OnGear" + gear);
		Button("Handle", ui, "ex_Driv_Handle", car, null);

		map.TopUI = Obj("TopUI", ui);
		map.laptime = Label("LapTime", map.TopUI, "02:00:00");
		string[] lamps = { "StartLamp", "CenterLamp", "EndLamp", "FinishLamp" };
		map.states = new UIToggle[4];
		for (int i = 0; i < 4; i++) map.states[i] = Obj(lamps[i], map.TopUI).AddComponent<UIToggle>();
		map.message = Off(Obj("Message", ui));
		Sprite("Icon", map.message);
		Label("Text", map.message);
		GameObject warn = Obj("Warning", mapObj);
		warn.AddComponent<AudioSource>().clip = Clip("warning");
		map.warning = map.MessageWarning = warn.AddComponent<DigingWarning>();
		map.audio_ = Source("Voice", mapObj);
		map.failwhistle = Clip("whistle");
		map.excavator = car;
		map.driving = driving;
		map.pause = Pause(ui, "drive").gameObject;
		Sprite("PausePopup", map.pause, "ex_Pause_Popup");

		// DriveMessage: the practice guide, its highlights on the controls and its text.
		GameObject guideObj = Obj("Guide", ui);
		DriveMessage guide = map.guide = guideObj.AddComponent<DriveMessage>();
		string[] guides = { "Handle", "Break", "Accel", "GearD", "GearR", "GearN", "Center", "Front", "Rear" };
		guide.guides = new GameObject[guides.Length];
		for (int i = 0; i < guides.Length; i++) guide.guides[i] = Off(Sprite("Guide" + guides[i], guideObj, "ex_Guide_Arrow").gameObject);
		guide.preMessage = Engine.Prefab(Obj("GuideText"));
		guide.preMessage.AddComponent<UILabel>();
		guide.drivingCamera = cam;
		guide.audio_ = Source("GuideVoice", guideObj);
		// ToArray copies the ten colliders made so far: Center, Front, Rear, Expand, Accel, Break,
		// GearD, GearR, GearN and Handle. Close and GuideButton, made by Opens below, are not in
		// it.
		guide.buttons = buttons.ToArray();

		GameObject option = Off(Obj("DriveOption", ui));
		DriveOption driveOption = option.AddComponent<DriveOption>();
		driveOption.check_Guide = Sprite("GuideSwitch", option, "popup_switch_bg_on");
		driveOption.G = guideObj;
		// NGUI's UIButtonActivate sets the option panel's active state to state on click, so Close
		// hides the panel and the guide button shows it.
		GameObject Opens(string name, GameObject parent, string sprite, bool state)
		{
			UIButtonActivate a = Button(name, parent, sprite, null, null).gameObject.AddComponent<UIButtonActivate>();
			a.target = option;
			a.state = state;
			return a.gameObject;
		}
		Opens("Close", option, "popup_close", false);
		map.guideButton = Off(Opens("GuideButton", ui, "ex_Driv_Button_Guide", true));

		// Result panels: the test's pass or fail, the practice summary, the reset after leaving the course.
		GameObject result = map.TestResult = Off(Obj("Result", ui));
		UIDriveResult testResult = result.AddComponent<UIDriveResult>();
		testResult.success = Sprite("Pass", result, "ex_Driv_Result_Pass").gameObject;
		testResult.fail = Sprite("Fail", result, "ex_Driv_Result_Fail").gameObject;
		testResult.label = Label("ResultText", result);
		testResult.audio_ = Source("ResultVoice", result);
		testResult.sound_success = Clip("fanfare");
		testResult.sound_fail = Clip("buzzer");
		scale.result = result;
		GameObject summary = map.tutorialResult = Off(Obj("Summary", ui));
		UITutorialResult tutorialResult = summary.AddComponent<UITutorialResult>();
		tutorialResult.scene = "drive_mode";
		tutorialResult.label = Label("SummaryText", summary);
		// The reset popup is a UIPause for "drive", the same scene the pause panel reloads.
		map.ResetResult = Off(Obj("ResetResult", ui));
		map.ResetResult.AddComponent<UIPause>().scene = "drive";
		Sprite("ResetPopup", map.ResetResult, "ex_Driv_Reset_Popup");
		map.LitePanel = Off(Sprite("LitePanel", ui, "ex_Lite_Popup").gameObject);
	}
}
