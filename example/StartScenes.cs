// The example's first scenes: title, warning, menu (with the options panel), the tutorial slides and
// the mode choices, built as the editor lays them out.
using System;
using UnityEngine;
using static Build;

public static class StartScenes
{
	public static void Title(bool lite)
	{
		GameObject device = Obj("DeviceSound");
		DeviceSound sound = device.AddComponent<DeviceSound>();
		sound.listenerA = device.AddComponent<AudioListener>();
		sound.source_bgm = Source("source_bgm", device);
		sound.source_effect = Source("source_effect", device);
		sound.BGM = 0.5f;
		sound.Effect = 0.8f;
		Obj("DeviceVibrate").AddComponent<DeviceVibrate>();
		// LiteMode keeps its default unless the example is started with "lite".
		TitleScene title = Obj("Title").AddComponent<TitleScene>();
		if (lite) title.LiteMode = true;
	}

	public static void Warning()
	{
		Obj("Warning").AddComponent<WarningScene>();
	}

	public static void Menu()
	{
		MenuScene menu = Obj("Menu").AddComponent<MenuScene>();
		// The back key on the quit button, which the options panel turns off while it is open.
		GameObject quit = Obj("QuitButton", menu.gameObject);
		UIKeyBinding binding = quit.AddComponent<UIKeyBinding>();
		binding.keyCode = KeyCode.Escape;
		UIButtonMessage click = quit.AddComponent<UIButtonMessage>();
		click.target = menu.gameObject;
		click.functionName = "Quit";

		GameObject panel = Off(Obj("Option"));
		OptionScene option = panel.AddComponent<OptionScene>();
		option.checkVibration = Sprite("Vibration", panel);
		option.checkSound = Sprite("Sound", panel);
		option.bgmcheck = Sprite("BGMSwitch", panel);
		option.effectcheck = Sprite("EffectSwitch", panel);
		option.keybiding = binding;
		option._slider = Slider("BGM", panel, option, "OnVolume", 0.5f);
		option._slider2 = Slider("Effect", panel, option, "Effect", 0.8f);

		Obj("Credit").AddComponent<UIflag>();
	}

	static UISlider Slider(string name, GameObject panel, OptionScene option, string method, float value)
	{
		UISlider slider = Obj(name, panel).AddComponent<UISlider>();
		slider.value = value;
		slider.onChange.Add(new EventDelegate(option, method));
		return slider;
	}

	/// <summary>One numbered slide a picture; the pictures are blank placeholders.</summary>
	public static void Tutorial(Type scene, int pictures)
	{
		Obj("Tutorial").AddComponent(scene);
		GameObject item = Engine.Prefab(Obj("Item"));
		item.AddComponent<ItemClick>();
		Obj("Texture", item).AddComponent<UITexture>();
		Label("Label", item);
		Grid grid = Obj("Grid").AddComponent<Grid>();
		grid.gameObject.AddComponent<UIGrid>().cellWidth = 1024;
		grid.item = item;
		grid.images = new Texture[pictures];
		for (int i = 0; i < pictures; i++) grid.images[i] = new Texture2D { name = Application.loadedLevelName + "_" + (i + 1) };
	}

	public static void Mode(Type scene)
	{
		Obj("Mode").AddComponent(scene);
	}
}
