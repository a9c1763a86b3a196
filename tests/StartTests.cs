/*
 * Runs the game's start-up path through the Play harness and checks loaded level names, UI sprites
 * and sliders, PlayerPrefs, DeviceSound and the captured Output and Log text. Each test begins
 * with Play.Start, which resets the shared static flags and empties PlayerPrefs, and then drives
 * scenes with typed commands through Play.Do. Option, DeviceSound and the Driving and Diging flags
 * are static and shared between tests, so the assembly turns off test parallelization. Some tests
 * call Play.Start again partway through to get back to a fresh state.
 */
using UnityEngine;
using Xunit;

// Start-up, menu, options, tutorial slides, mode scenes, sound and vibration.
public class StartTests
{
	[Fact]
	public void TitleLoadsOptionsPlaysMusicThenWarningMenuAndEscapeQuits()
	{
		Play.Start();
		// The pref is written before any frame runs, so the Vibration assert below passes only if
		// the options are read again after this write.
		PlayerPrefs.SetInt("option_vibration", 0);
		// Running 1.9 s and then 0.2 s more places the title's switch to the warning scene between
		// those two times.
		Engine.Run(1.9f);
		Assert.Equal("title", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("warning", Application.loadedLevelName);
		Assert.Contains("sound: M_SS_ Tr01 Good Choice", Play.Output);
		Assert.False(Option.Instance.Vibration);
		Play.Do("send Warning OnNext");
		Assert.Equal("menu", Application.loadedLevelName);
		// Escape on the menu sets Engine.quit at once, unlike the Quit button in the next test,
		// which waits.
		Play.Do("key Escape 0.02");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuOpensTutorialsTheFirstTimeThenModesAndQuitsAfterADelay()
	{
		// With empty PlayerPrefs the menu sends Drive to its tutorial, while setting
		// selected_menu_drive to 1 below opens the mode scene instead.
		Play.Start("menu");
		Play.Do("send Menu OnDrive");
		Assert.Equal("drive_tutorial", Application.loadedLevelName);
		Play.Start("menu");
		PlayerPrefs.SetInt("selected_menu_drive", 1);
		Play.Do("send Menu OnDrive");
		Assert.Equal("drive_mode", Application.loadedLevelName);
		Play.Do("send Mode OnBack\nsend Menu OnDig");
		Assert.Equal("dig_tutorial", Application.loadedLevelName);
		// Dig goes to dig_mode only after the tutorial is finished, so OnFinish must mark it as
		// seen.
		Play.Do("send Tutorial OnFinish\nsend Mode OnBack\nsend Menu OnDig");
		Assert.Equal("dig_mode", Application.loadedLevelName);
		Play.Do("send Mode OnBack\nsend Menu HomePage\nsend Menu OnVibration\nwait 0.2\nsend Menu OnVibration\nsend Menu Quit\nwait 0.2");
		Assert.Contains("open: http://www.vendor-homepage.example", Play.Output);
		Assert.Contains("vibrate: 100 ms", Play.Output);
		// After Quit, 0.2 s is not enough and another 0.2 s is, so the quit delay is over 0.2 s
		// and at most 0.4 s.
		Assert.False(Engine.quit);
		Play.Do("wait 0.2");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OptionsPanelSwitchesAndSlidersDriveDeviceSound()
	{
		Play.Start("menu");
		Play.Do("send Option Flug\nsend Option OnVibration");
		Assert.Equal("popup_switch_bg_off", Play.Get<UISprite>("Vibration").spriteName);
		Assert.Equal(0, PlayerPrefs.GetInt("option_vibration", 1));
		// Opening the options panel disables the menu's QuitButton key binding, and OnBack enables
		// it again.
		Assert.False(Play.Get<UIKeyBinding>("QuitButton").enabled);
		// The sound switch from the defaults: off, then on again, the sliders following it.
		Play.Do("send Option OnSound\nwait 0.1");
		Assert.False(Option.Instance.Sound);
		Assert.Equal(0, PlayerPrefs.GetInt("option_sound", 1));
		Assert.Equal("popup_switch_bg_off", Play.Get<UISprite>("Sound").spriteName);
		Assert.Equal("popup_switch_off", Play.Get<UISprite>("BGMSwitch").spriteName);
		Assert.Equal("popup_switch_off", Play.Get<UISprite>("EffectSwitch").spriteName);
		// Slider values are not negative, so a sum of 0 means both sliders are at 0.
		Assert.Equal(0f, Play.Get<UISlider>("BGM").value + Play.Get<UISlider>("Effect").value);
		Assert.False(DeviceSound.Instance.Enable);
		Play.Do("send Option OnSound");
		Assert.Equal("popup_switch_bg_on", Play.Get<UISprite>("Sound").spriteName);
		Assert.Equal("popup_switch_on", Play.Get<UISprite>("BGMSwitch").spriteName);
		Assert.Equal("popup_switch_on", Play.Get<UISprite>("EffectSwitch").spriteName);
		// Turning the sound back on restores the default volumes, 0.5 for BGM and 0.8 for effects.
		Assert.Equal(0.5f, Play.Get<UISlider>("BGM").value);
		Assert.Equal(0.8f, Play.Get<UISlider>("Effect").value);
		Assert.True(DeviceSound.Instance.Enable);
		Play.Do("value BGM 0.3");
		Assert.Equal(0.3f, DeviceSound.Instance.BGM, 3);
		Assert.Equal("popup_switch_on", Play.Get<UISprite>("BGMSwitch").spriteName);
		// Both sliders at 0 turn the master sound off, and DeviceSound's listener with it.
		Play.Do("value BGM 0\nvalue Effect 0");
		Assert.Equal("popup_switch_off", Play.Get<UISprite>("BGMSwitch").spriteName);
		Assert.Equal("popup_switch_bg_off", Play.Get<UISprite>("Sound").spriteName);
		Assert.False(DeviceSound.Instance.Enable);
		Play.Do("value Effect 0.5");
		Assert.Equal("popup_switch_bg_on", Play.Get<UISprite>("Sound").spriteName);
		Assert.True(DeviceSound.Instance.Enable);
		Play.Do("send Option OnBack");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(Play.Get<UIKeyBinding>("QuitButton").enabled);
		Play.Do("send Credit Flag");
		Assert.False(Build.Find("Credit").activeSelf);
	}

	[Fact]
	public void TutorialSlidesAreNumberedAndNameTheClickedItem()
	{
		Play.Start("drive_tutorial");
		Engine.Frame();
		Assert.Equal(6, Build.Find("Grid").transform.childCount);
		Assert.Equal("3", Play.Text("Grid/2/Label"));
		// Slide 1 sits at x 1024, checked to one decimal place.
		Assert.Equal(1024f, Build.Find("Grid/1").transform.localPosition.x, 1);
		Play.Do("send Grid/2 OnClick");
		// The log gives the child's name 2, not its label 3.
		Assert.Contains("2번 째 아이템 클릭됨", Play.Log);
		Play.Do("send Tutorial OnFinish");
		Assert.Equal("drive_mode", Application.loadedLevelName);
	}

	[Fact]
	public void ModeScenesSetTheCourseFlagsAndLoadTheCourse()
	{
		Play.Start("drive_mode");
		Play.Do("send Mode OnTest");
		Assert.Equal("drive", Application.loadedLevelName);
		Assert.False(Driving.tutorial);
		Play.Start("drive_mode");
		Play.Do("send Mode OnBackPractice");
		Assert.True(Driving.tutorial && Driving.start_at_end);
		Play.Start("dig_mode");
		// Play.Start sets Diging.tutorial to true, so it is cleared first to show that OnPractice
		// sets it.
		Diging.tutorial = false;
		Play.Do("send Mode OnPractice");
		Assert.Equal("dig", Application.loadedLevelName);
		Assert.True(Diging.tutorial);
	}

	[Fact]
	public void DeviceSoundSetsVolumesAndPausesAndVibrationFollowsTheOption()
	{
		Play.Start("menu");
		Engine.Run(0.1f);
		Assert.Equal(0.5f, DeviceSound.Instance.source_bgm.volume);
		Assert.Equal(0.8f, DeviceSound.Instance.source_effect.volume);
		Play.Do("key Space 0.02");
		// Space pauses by setting timeScale to 0 and muting BGM, and a second press restores 1 and
		// 0.5.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, DeviceSound.Instance.source_bgm.volume);
		Play.Do("key Space 0.02");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.5f, DeviceSound.Instance.source_bgm.volume);
		// A pulse goes on and off, and focus loss cancels a running one.
		Play.Do("send Menu OnVibration\nwait 0.2\nsend Menu OnVibration\nfocus 0");
		// Carriage returns are removed so the check passes with either newline style.
		Assert.EndsWith("vibrate: cancel\nvibrate: 100 ms\nvibrate: cancel\n", Play.Output.Replace("\r", ""));
		Option.Instance.Vibration = false;
		Play.Do("send Menu OnDrive\nwait 0.2");
		// With vibration off, the scene change still prints a cancel before drive_tutorial loads.
		Assert.EndsWith("vibrate: cancel\nscene: drive_tutorial\n", Play.Output.Replace("\r", ""));
	}
}
