using System;
using System.IO;
using UnityEngine;
using Xunit;

// The dig course: test, practice, pause, scene parts and the lite edition, played with the example's
// sessions (example/sessions/dig-*), then the rules they rest on: digMap's scoring and cautions,
// DigingBucket's cycle, DigMessage's steps.
public class DigTests
{
	static string[] Lines(string session)
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "example", "sessions"))) dir = Path.GetDirectoryName(dir);
		return File.ReadAllLines(Path.Combine(dir, "example", "sessions", session));
	}
	static void Session(string name, bool lite = false)
	{
		Play.Start("title", lite);
		foreach (string line in Lines(name))
			if (!line.StartsWith("#")) Play.Do(line);
	}
	// The course after the countdown, in test mode or practice.
	static digMap Course(bool practice)
	{
		Play.Start("dig_mode");
		Play.Do("send Mode " + (practice ? "OnPractice" : "OnTest") + "\nwait 5.2");
		return Play.Get<digMap>("Map");
	}
	static Diging Machine() { return Play.Get<Diging>("Diging"); }
	// Sets the joints (as held keys would) and runs the frames that turn them and meet the zones.
	static void Pose(float body, float upper, float fore, float bucket)
	{
		Diging d = Machine();
		d.body.angle = body; d.upper.angle = upper; d.fore.angle = fore; d.bucket.angle = bucket;
		Play.Do("wait 0.06");
	}
	// One dig cycle: into the pit open, curled (pulling the arm to fore), up, swung round and poured.
	static void Load(float depth, float fore)
	{
		Pose(0, -10, -40, -80);
		Pose(0, depth, -40, -80);
		Pose(0, depth, fore, 20);
		Pose(0, -37, fore, 20);
		Pose(-183, -37, fore, 20);
		Pose(-183, -37, fore, -80);
		Play.Do("wait 1.2");
	}
	static bool Active(string name) { return Build.Find(name).activeInHierarchy; }
	static string Prompt() { return Play.Text("Prompt(Clone)"); }
	static int Whistles() { return Play.Output.Split("sound: whistle").Length - 1; }

	[Fact]
	public void DigTestIsPlayedWithKeysToThePerfectPass()
	{
		Session("dig-test-keys.txt");
		Assert.Equal(120, Play.Get<digMap>("Map").score);
		Assert.Equal(80, Play.Get<DigingBucket>("Bucket").score);
		Assert.True(Active("Pass") && !Active("Fail"));
		Assert.Equal("[0000ff]Perfect!![-]", Play.Text("Reason"));
		Assert.Equal("평탄화작업 단계", Play.Text("Stage"));
		Assert.Contains("sound: success", Play.Output);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void DigTestIsPlayedWithTheLeversToo()
	{
		Session("dig-test-levers.txt");
		Assert.DoesNotContain(Lines("dig-test-levers.txt"), l => l.StartsWith("key "));
		Assert.Equal(120, Play.Get<digMap>("Map").score);
		Assert.Equal("[0000ff]Perfect!![-]", Play.Text("Reason"));
	}

	[Fact]
	public void DigTestEndsOnFaultsWithTheirReasonsAndTheResultButtons()
	{
		Session("dig-fault.txt");
		string o = Play.Output;
		Assert.Contains("Desc: [ff0000][실격요인][-] \\n작업영역을 \\n이탈하였습니다.", o);
		Assert.Contains("Reason: 작업영역을 이탈하였습니다.", o);
		// Retry reloads the course, where too small a load poured is the next fault; end goes to the mode scene.
		Assert.True(o.IndexOf("Reason: 흙량이 부족합니다..") > o.IndexOf("> send Result OnReset\nvibrate: 100 ms\nscene: dig\n"));
		Assert.EndsWith("scene: dig_mode\n", o);
	}

	[Fact]
	public void DigTestEndsOnMistakes()
	{
		Session("dig-mistakes.txt");
		Assert.Equal(5, Play.Get<digMap>("Map").mistake);
		Assert.True(Active("Fail"));
		Assert.Equal("[ff0000]감점과다[-]", Play.Text("Reason"));
	}

	[Fact]
	public void DigPracticeWalksTheStepsWithIndicatorsAndARecoveryToTheSummary()
	{
		Session("dig-practice.txt");
		string o = Play.Output;
		string[] steps = { "두번째[-], 암을 밀어", "세번째[-], 버킷을 열어", "네번째[-], 붐을 내려", "[00ff00]안전한 작업을 위해[-] 붐을 내려 주세요.",
			"여섯번째[-], 붐을 올려", "일곱번째[-], \\n캐빈을 왼쪽으로", "여덟번째[-], 붐을 내려", "아홉번째[-],\\n 버킷을 열면서", "열번째[-],\\n 버킷은 닫고",
			"열한번째[-],\\n 캐빈을 오른쪽으로", "두번째 굴삭!", "세번째 굴삭!", "네번째 굴삭!", "평탄 작업을 시작하겠습니다.", "수고하셨습니다." };
		int at = 0;
		foreach (string step in steps) Assert.True((at = o.IndexOf(step, at)) > 0, step);
		Assert.Contains("  Angle [ex_guide_angle]\n  Target [ex_guide_target]\n  Angle [ex_guide_angle]\n  Target [ex_guide_target]\n  Direction", o);
		Assert.Contains("sound: Guide_009", o);
		Assert.True(Active("Summary") && !Active("Result"));
		Assert.Equal("레버 흔들림: 2회\n작업영역 이탈: 0회\n흙 낙하: 0회\n과부하: 0회", Play.Text("Fouls"));
		Play.Do("send Summary OnEnd");
		Assert.Equal("dig_mode", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTimeResetsTheCourseAndGoesToTheMenu()
	{
		Course(false);
		Play.Do("key Escape 0.1");
		float t = Time.time;
		Play.Do("key DownArrow 1\nwait 2");
		Assert.True(Active("PausePanel"));
		Assert.Equal(t, Time.time);
		Assert.Equal(0f, Machine().upper.angle);
		Play.Do("send Pause OnReset\nwait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active("Pause"));
		Play.Do("key Space 0.1\nwait 1");
		Assert.Equal(0f, Time.timeScale);
		Play.Do("key Space 0.1\nkey Escape 0.1\nsend Pause OnMenu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void LiteModeOpensTheLitePanelAtStep16()
	{
		Session("dig-lite.txt", true);
		Assert.Equal(17, Play.Get<DigMessage>("DigMessage").state);
		Assert.True(Active("LitePanel") && Active("Summary"));
		Assert.False(Diging.play);
	}

	[Fact]
	public void ScenePartsDoTheirWork()
	{
		Course(false);
		GameObject dig = GameObject.Find("Digging"), over = GameObject.Find("Over");
		Assert.Equal(Color.black, GameObject.Find("DigGround").GetComponent<MeshFilter>().mesh.colors[2]);
		Play.Do(string.Join("\n", Lines("dig-test-keys.txt"), 8, 6) + "\nwait 1");
		Assert.True(DigingBucket.shoveling && Play.Get<DigingBucket>("Bucket").soil.time == 0);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Stone"));
		Assert.True(Play.Get<CameraTurn>("Bucket").turn && Play.Get<SmoothFollow>("Main Camera").enabled);
		// The pit and the overload zone sink with the digging morph; the turntable stays at 12, shaking.
		Assert.True(dig.transform.position.y < -3.5f && over.transform.position.y < -6.5f);
		Vector3 body = GameObject.Find("Body").transform.position;
		Assert.True(Mathf.Abs(body.y - 12) < 1e-3f && body.x <= 0.06f && body.z <= 0.06f);
		// The levers, through UITools (the right one's centre counted from the right edge): boom down,
		// arm out, and no swing while the bucket is in the ground.
		Diging d = Machine();
		float upper = d.upper.angle, fore = d.fore.angle;
		Play.Do("press RightLever 1100 190\nwait 0.2\nrelease\npress LeftLever 180 190\nwait 0.2\nrelease\npress LeftLever 220 150\nwait 0.2\nrelease");
		Assert.True(d.upper.angle > upper && d.fore.angle < fore && d.body.angle == 0);
		Assert.Equal("버킷이 땅속에 있습니다. 몸체를 움직이는것은 위험합니다.", Play.Text("PreMessage"));
	}

	[Fact]
	public void MapScoresPassesAndEndsTestsOnCautions()
	{
		digMap map = Course(false);
		for (int i = 0; i < 4; i++) GameEvent.notify(GameEvent.TAG.DIG_POUR);
		GameEvent.notify(GameEvent.TAG.DIG_FLAT);
		GameEvent.notify(GameEvent.TAG.DIG_FINISH);
		map.mistake = 1;
		Play.Do("wait 1.1");
		Assert.Equal(120, map.score);
		Assert.Equal("[ff0000]감점요인: [-]1[ff0000]번[-]", Play.Text("Reason"));
		// Overload and lever shake end a test only at five mistakes; every other caution ends it.
		map = Course(false);
		Play.Do("send Map OnFail 8\nsend Map OnFail 9\nwait 3.6");
		Assert.Equal("ex_PpMsg_icon_09", Play.Get<UISprite>("Icon").spriteName);
		Assert.False(Active("Result") || Active("Message"));
		string[] reasons = { "2 시험 시간이 종료되었습니다.", "7 굴삭작업 영역이 아닙니다.", "11 굴삭구간 라인을 침범하였습니다.", "12 작업영역을 이탈하였습니다.",
			"16 흙량이 부족합니다..", "20 버킷의 높이가 폴대보다 낮습니다.", "21 버킷의 높이가 폴대보다 높습니다." };
		foreach (string r in reasons)
		{
			Course(false);
			Play.Do("send Map OnFail " + r.Split(' ')[0] + "\nwait 3.6");
			Assert.Equal(r.Substring(r.IndexOf(' ') + 1), Play.Text("Reason"));
		}
		Course(false);
		Play.Do("wait 244");
		Assert.Equal("00:00:00", Play.Text("Laptime"));
		Assert.Equal("시험 시간이 종료되었습니다.", Play.Text("Reason"));
		// The practice counts exits but never ends on them; the map's end button needs a score.
		map = Course(true);
		Play.Do("send Map OnFail 12\nwait 3.6");
		Assert.False(Active("Result") || Active("Message"));
		// Three seconds in a foul zone give one exit penalty, however long the stay.
		int whistles = Whistles();
		Play.Do("send Map OnFoulEnter\nwait 4\nsend Map OnFoulExit");
		Assert.Equal(whistles + 1, Whistles());
		Play.Do("send Map OnEnd");
		Assert.Equal("dig_mode", Application.loadedLevelName);
	}

	[Fact]
	public void BucketFillsPoursFaultsLevelsAndFinishes()
	{
		digMap map = Course(false);
		DigingBucket b = Play.Get<DigingBucket>("Bucket");
		// Open, the bucket enters the pit; curled, it fills by depth; pulling the arm fills it up.
		Pose(0, -10, -40, -80);
		Pose(0, 0, -40, -80);
		Assert.True(DigingBucket.shoveling);
		Pose(0, 0, -40, 20);
		Assert.InRange(b.soil.time, 0.3f, 0.7f);
		Pose(0, 0, -30, 20);
		Assert.Equal(0f, b.soil.time);
		// Carried curled, poured open over the drop zone: +20 each; a load dug without the arm is short.
		Pose(0, -37, -30, 20);
		Pose(-183, -37, -30, 20);
		Assert.Equal(0f, b.soil.time);
		Pose(-183, -37, -30, -80);
		Play.Do("wait 1.2");
		Load(2.5f, -30);
		Load(5, -30);
		Assert.Equal(60, b.score);
		Assert.Equal("굴삭작업 횟수: 3", Play.Text("Stage"));
		Load(7.5f, -40);
		Assert.Equal(16, map.test_result_index);
		Assert.Equal(60, b.score);
		// Levelling after four pours: nine units along the drop zone, then out, in and down to the finish.
		Pose(-183, -37, -15, -95);
		Pose(-183, -6, -15, -95);
		for (int f = -15; f >= -42; f -= 3) Pose(-183, -6, f, -95);
		Assert.Equal("평탄화작업 단계", Play.Text("Stage"));
		Pose(-183, -18, -30, -95);
		Pose(-183, -2, -30, -95);
		Assert.Equal(60 + 20 + 20, map.score);
		// Lowered into the drop zone before four pours: fault 7.
		map = Course(false);
		Pose(-183, -6, -15, -95);
		Assert.Equal(7, map.test_result_index);
		// A full bucket poured over the ground beside the swing: one soil-dropped fault for the load.
		map = Course(false);
		Pose(0, -10, -40, -80);
		Pose(0, 0, -40, -80);
		Pose(0, 0, -30, 20);
		Pose(-60, -37, -30, 20);
		int whistles = Whistles();
		Pose(-60, -37, -30, -80);
		Play.Do("wait 1");
		Assert.Equal(10, map.test_result_index);
		Assert.Equal(whistles + 1, Whistles());
	}

	[Fact]
	public void GuideAdvancesOnTargetsAndPromptsRecoveries()
	{
		Course(true);
		DigMessage guide = Play.Get<DigMessage>("DigMessage");
		Assert.Equal(2, guide.state);
		// Past three digs the dig count shown stays at the third.
		Play.Get<DigingBucket>("Bucket").score = 60;
		GameEvent.notify(GameEvent.TAG.NONE);
		Play.Do("wait 0.02");
		Assert.StartsWith("세번째 굴삭!", Prompt());
		Play.Get<DigingBucket>("Bucket").score = 0;
		Pose(0, -9, 0, 0);
		Assert.Equal(5, guide.state);
		Assert.Equal("[00ff00]두번째[-], 암을 밀어 주세요.", Prompt());
		UIAxisRange range = Play.Get<UIAxisRange>("Range0");
		Assert.Equal(-40f, range.targetAngle);
		Assert.Equal(340 * 35 / 75f - 170, range.target.localPosition.x, 3);
		// The cab turned right: the direction warning; far from the target: the label's warning.
		Pose(11, -9, 0, 0);
		Assert.Equal("[ff0000]회전방향이 잘못되었습니다.[-]", Prompt());
		Pose(200, -9, 0, 0);
		Assert.Equal("[ff0000]회전방향이 잘못되었습니다!![-]", Play.Text("Direction"));
		// Swung away at step 5 with an empty bucket: back to the work area.
		Pose(-3, -9, -40, 0);
		Pose(-15, -9, -40, 0);
		Assert.Equal(4, guide.state);
		Assert.StartsWith("[ff0000]가이드이탈 이동할 흙량이 부족합니다.[-]", Prompt());
		// Boom raised at step 10 with the bucket closed but the arm not pulled: the recovery's own target holds.
		Course(true);
		guide = Play.Get<DigMessage>("DigMessage");
		Pose(0, -9, 0, 0);
		Pose(0, -9, -40, -80);
		Pose(0, 0, -40, -80);
		Pose(0, 0, -40, 20);
		Assert.Equal(10, guide.state);
		Pose(0, -10, -40, 20);
		Assert.Equal(8, guide.state);
		// A driving foul ends the guide: no recovery rule brings it back.
		GameEvent.notify(GameEvent.TAG.DRIVE_FOUL_CONE);
		Pose(0, -10, -40, 20);
		Assert.Equal(1000, guide.state);
	}
}
