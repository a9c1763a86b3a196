// The example's dig course: the excavator and its joints, the zones where its bucket digs, pours and
// levels, the map with its panels, both levers and the practice guide.
// Lengths: the turntable is at height 12, the ground at 0, the dig pit in front (+z), the drop zone
// behind (-z), the pole on the left (-x) of the swing between them.
using UnityEngine;
using static Build;

public static class DigScene
{
	public static void Build()
	{
		GameObject ui = Obj("UI Root");
		ui.AddComponent<UITools>().root = ui.AddComponent<UIRoot>();
		ModeOption option = Obj("ModeOption").AddComponent<ModeOption>();

		// Sounds that the map mutes when a panel opens.
		GameObject sound = Obj("Sound");
		AudioSource diesel = Source("Diesel", sound, Clip("diesel", 2f));
		diesel.loop = true;
		diesel.Play();
		DigingWarning lever = Warn("Lever", sound), caution = Warn("Caution", sound), limit = Warn("Limit", sound);
		DigingWarning load = Warn("Load", sound), shovel = Warn("Shovel", sound);
		AudioSource voice = Source("Voice", sound), guideVoice = Source("GuideVoice", ui);

		// The excavator: body turns about world up (its parent is turned -90 about X, so its local Z is
		// up and local -Y is forward); upper, fore and bucket pitch about local X, positive downwards.
		GameObject machine = Obj("Excavator");
		GameObject turntable = Obj("Base", machine, 0, 12, 0);
		GameObject body = Obj("Body", turntable);
		GameObject cabin = Obj("Cabin", body);
		GameObject upper = Obj("Upper", body, 0, -3, 5.5f);
		GameObject fore = Obj("Fore", upper, 0, -20, 10);
		// The bucket's forward is its mouth (its angle from world up is |upper + fore + bucket|),
		// turned 180 about it so that its down points to the ground as it digs and pours.
		GameObject joint = Obj("BucketJoint", fore, 0, 16, -23);
		GameObject bucketNode = Obj("Bucket", joint);
		bucketNode.transform.localRotation = Quaternion.Euler(0, 0, 180);
		// Turned once the chain is built, so the nodes above keep their local frames.
		turntable.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		bucketNode.AddComponent<Rigidbody>().isKinematic = true;
		bucketNode.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		Diging diging = Obj("Diging", machine).AddComponent<Diging>();
		diging.body = Axis(body, 1.5f, -200, 20);
		diging.upper = Axis(upper, 25, -40, 10);
		diging.fore = Axis(fore, 25, -75, 0);
		diging.bucket = Axis(joint, 40, -110, 30);
		diging.leversound = lever;
		diging.caution = caution;
		diging.diesel = diesel;
		diging.shakesound = Clip("shake");
		DigingShake shake = machine.AddComponent<DigingShake>();
		shake.Clip = Clip("lever_shake");
		shake.main_body = cabin;
		shake.top_body = body;

		// The ground's meshes, moved by digging and pouring (MegaFiers morphs).
		GameObject pit = Obj("DigGround", null, 0, 0, 23);
		MegaMorph digging = pit.AddComponent<MegaMorph>();
		digging.looptime = 10;
		pit.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-6, 0, -6), new Vector3(6, 0, 6), new Vector3(0, -1, 0), new Vector3(0, 0.5f, 0) } };
		pit.AddComponent<DrawMeshVertex>();
		MegaMorph drop = Obj("DropGround", null, 0, 0, -23).AddComponent<MegaMorph>();
		drop.looptime = 5;

		// Zones. The pit and the overload zone under it sink as the digging morph plays.
		BoxCollider dig = Box("Digging", null, new Vector3(0, -3.25f, 22.5f), new Vector3(12, 5.5f, 13), "DIG_DIGGING");
		dig.gameObject.AddComponent<DiggingTrigger>().morph = digging;
		BoxCollider over = Box("Over", null, new Vector3(0, -6, 22.5f), new Vector3(12, 4, 13), "DIG_OVER");
		over.gameObject.AddComponent<diggingover>().morph = digging;
		// The pit's walls (lines) reach from the surface down; the side line bounds the work area.
		BoxCollider line = Box("area_line", null, new Vector3(0, 0, 15), new Vector3(14, 9, 1), "DIG_FAIL");
		BoxCollider line2 = Box("area_line2", null, new Vector3(0, 0, 32), new Vector3(14, 9, 1), "DIG_FAIL");
		line.center = line2.center = new Vector3(0, -4, 0);
		Box("area_line_side", null, new Vector3(7.5f, -1, 22), new Vector3(1, 14, 26), "DIG_FAIL");
		// The pole at the left: the bucket swings between 10 and 19 high.
		Box("PoleHigh", null, new Vector3(-28, 23, 0), new Vector3(16, 8, 4), "DIG_FAIL_2");
		Box("PoleLow", null, new Vector3(-28, 4.5f, 0), new Vector3(16, 11, 4), "DIG_FAIL_3");
		Box("Drop", null, new Vector3(0, 1.5f, -23), new Vector3(14, 5, 22), "DIG_DROP");
		Box("Finish", null, new Vector3(0, -0.25f, -23), new Vector3(14, 1.5f, 22), "DIG_FINISH").enabled = false;
		Box("Warning", null, new Vector3(0, 5, -39), new Vector3(16, 12, 6), "DIG_WARNNING");
		Box("Out", null, new Vector3(0, 10, -46), new Vector3(20, 22, 8), "DIG_FAIL_4");
		Box("Area", null, new Vector3(-24, -0.5f, 0), new Vector3(30, 1, 60), "DIG_AREA_1");
		Box("Terrain", null, new Vector3(24, -1, 5), new Vector3(30, 2, 70), "DIG_TERRAIN");
		Box("Ground", null, new Vector3(0, -25, 0), new Vector3(120, 10, 120), "Untagged", false);

		// Stones: in the bucket while it is full, falling when it pours.
		GameObject stone = Engine.Prefab(Obj("Stone"));
		stone.tag = "Stone";
		stone.AddComponent<MeshRenderer>();
		stone.AddComponent<Rigidbody>().useGravity = false;
		stone.AddComponent<Stone>();

		GameObject mapObject = Obj("Map", ui);
		digMap map = mapObject.AddComponent<digMap>();
		DigingBucket bucket = bucketNode.AddComponent<DigingBucket>();
		GameObject soil = Obj("Soil", bucketNode);
		bucket.soil = soil.AddComponent<MegaPointCache>();
		bucket.soil.time = 1;
		bucket.soilcrumple = soil.AddComponent<MegaCrumple>();
		bucket.particeSoil = Obj("Particle", bucketNode).AddComponent<ParticleSystem>();
		bucket.point = Obj("Point", bucketNode).transform;
		bucket.stone_parent = Obj("Stones", bucketNode);
		bucket.sourcePosition = Obj("Source", dig.gameObject, 0, -4.75f, 0).transform;
		bucket.digging = digging;
		bucket.drop = drop;
		bucket.reciever = mapObject;
		bucket.target = cabin;
		bucket.cube = bucket.cube_ = stone;
		bucket.diging = diging;
		bucket.digingShake = shake;
		bucket.diesel = load;
		bucket.shovelingSound = shovel;
		diging.DigingBucket = bucket;

		GameObject top = Obj("Top", mapObject);
		map.laptime = Label("Laptime", top, "04:00:00");
		bucket.DIGstage = Label("Stage", top);
		map.guideButton_option = Sprite("GuideOption", top, "ex_btn_guide").gameObject;
		UIKeyBinding pauseKey = Obj("PauseButton", top).AddComponent<UIKeyBinding>();
		pauseKey.keyCode = KeyCode.Escape;
		map.topUI = top;
		map.countdown = Label("Countdown", mapObject);
		map.message = Off(Obj("Message", mapObject));
		Sprite("Icon", map.message);
		Label("Desc", map.message);
		map.pause = Pause(mapObject, "dig").gameObject;
		Sprite("PausePanel", map.pause, "ex_pause");
		GameObject summary = Off(Obj("Summary", mapObject));
		UITutorialResult practice = summary.AddComponent<UITutorialResult>();
		practice.scene = "dig_mode";
		practice.label = Label("Fouls", summary);
		map.tutorial = summary;
		GameObject resultPanel = Off(Obj("Result", mapObject));
		UIDigResult result = resultPanel.AddComponent<UIDigResult>();
		result.success = Sprite("Pass", resultPanel, "ex_result_pass").gameObject;
		result.fail = Sprite("Fail", resultPanel, "ex_result_fail").gameObject;
		result.label = Label("Reason", resultPanel);
		result.keybinding = pauseKey;
		result.sound_success = Clip("success");
		result.sound_fail = Clip("fail");
		result.diesel = diesel;
		result.audio_ = voice;
		result.map = map;
		map.result = resultPanel;
		map.Upper = upper;
		map.Fore = fore;
		map.digingWarning = map.MessageWarning = limit;
		map.bucket = bucket;
		map.option = option;
		map.failwhistle = Clip("whistle");
		map.audio_ = voice;

		// The practice guide: prompts, the direction warning and three target indicators.
		GameObject guidePanel = Off(Obj("Guide", ui));
		map.guide = guidePanel;
		DigMessage guide = Obj("DigMessage", ui).AddComponent<DigMessage>();
		GameObject prompt = Engine.Prefab(Obj("Prompt"));
		prompt.AddComponent<UILabel>();
		guide.preMessage = prompt;
		guide.label = Label("Direction", guide.gameObject);
		guide.diging = diging;
		guide.ranges = new UIAxisRange[3];
		for (int i = 0; i < 3; i++)
		{
			UIAxisRange range = Obj("Range" + i, guidePanel).AddComponent<UIAxisRange>();
			range.angle = Sprite("Angle", range.gameObject, "ex_guide_angle").transform;
			range.target = Sprite("Target", range.gameObject, "ex_guide_target").transform;
			guide.ranges[i] = range;
		}
		guide.tutorial = summary;
		guide.Map = map;
		guide.audio_ = guideVoice;
		guide.score_ = bucket;
		guide.LitePanel = Off(Obj("Lite", ui));
		Sprite("LitePanel", guide.LitePanel, "ex_lite");
		bucket.guide = guide;

		// The levers, centred at pixels (180,150) and (1100,150); the right one's x counts from the
		// right edge, as its GetPosition does.
		UILabel preMessage = Label("PreMessage", ui, " ");
		diging.preMessage = preMessage;
		UIDigLeftControl left = Lever<UIDigLeftControl>("LeftControl", "LeftLever", ui, 180).GetComponent<UIDigLeftControl>();
		left.diging = diging;
		left.digingShake = shake;
		left.digingWarning = limit;
		left.widget = left.transform.Find("Knob");
		UIDigRightControl right = Lever<UIDigRightControl>("RightControl", "RightLever", ui, 1100 - Screen.width).GetComponent<UIDigRightControl>();
		right.diging = diging;
		right.digingShake = shake;
		right.digingWarning = limit;
		right.widget = right.transform.Find("Knob");
		right.Down = Arrow("Down", right.gameObject);
		right.Up = Arrow("Up", right.gameObject);
		right.Bucket_push = Arrow("Bucket_push", right.gameObject);
		right.Bucket_pull = Arrow("Bucket_pull", right.gameObject);
		right.leversound = lever;
		right.preMessage = preMessage;
		bucket.control_L = left;
		bucket.control_R = right;

		// The camera follows the bucket while it is down in the pit.
		GameObject cam = Obj("Main Camera", null, 0, 20, -20);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		SmoothFollow follow = cam.AddComponent<SmoothFollow>();
		follow.target = bucketNode.transform;
		follow.enabled = false;
		CameraTurn turn = bucketNode.AddComponent<CameraTurn>();
		turn.area_line = line.gameObject;
		turn.area_line2 = line2.gameObject;
		turn.map = map;
		turn.MainCamera = cam;
		turn.option = option;
	}

	static Diging.AXIS Axis(GameObject node, float speed, float min, float max)
	{
		return new Diging.AXIS { node = node.transform, speed = speed, min = min, max = max };
	}

	static DigingWarning Warn(string name, GameObject parent)
	{
		AudioSource s = Source(name, parent, Clip(name.ToLower(), 2f));
		s.loop = true;
		s.volume = 0;
		return s.gameObject.AddComponent<DigingWarning>();
	}

	/// <summary>A lever at pixel x (from the right edge when negative), 150 high, in UI units; its
	/// button relays press and release to it.</summary>
	static GameObject Lever<T>(string name, string button, GameObject ui, float x) where T : MonoBehaviour
	{
		float k = (float)ui.GetComponent<UIRoot>().activeHeight / Screen.height;
		GameObject lever = Obj(name, ui, x * k, 150 * k);
		lever.AddComponent<T>();
		Sprite("Knob", lever, "ex_lever");
		GameObject b = Obj(button, lever);
		Relay(b, lever, UIButtonMessage.Trigger.OnPress, "OnPressButton");
		Relay(b, lever, UIButtonMessage.Trigger.OnRelease, "OnReleaseButton");
		return lever;
	}

	static void Relay(GameObject button, GameObject target, UIButtonMessage.Trigger trigger, string function)
	{
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.trigger = trigger;
		m.functionName = function;
	}

	static GameObject Arrow(string name, GameObject lever)
	{
		GameObject a = Sprite(name, lever, "ex_arrow").gameObject;
		a.AddComponent<TweenColor>();
		return a;
	}
}
