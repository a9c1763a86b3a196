// Test harness: starts the game as the example does, from empty PlayerPrefs, and plays typed commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter output, log;

	/// <summary>What the player saw and heard since the start (the example's standard output).</summary>
	public static string Output { get { return output.ToString(); } }
	/// <summary>Unity's log (Debug.Log, print) since the start.</summary>
	public static string Log { get { return log.ToString(); } }

	/// <summary>Starts at the title (which loads the options and DeviceSound), then loads the scene.</summary>
	public static void Start(string scene = "title", bool lite = false)
	{
		output = new StringWriter();
		Console.SetOut(output);
		log = new StringWriter();
		Console.SetError(log);
		PlayerPrefs.File = null;
		Diging.play = false;
		Diging.tutorial = Driving.tutorial = true;
		Driving.start_at_end = Driving.finish = false;
		DigingBucket.shoveling = false;
		UICamera.mMouse[0].pressed = null;
		Program.Start(lite);
		// A new run of the player reads its options afresh.
		Option.Instance.Load();
		if (scene == "title") return;
		Engine.Frame();
		Engine.LoadLevel(scene);
	}

	/// <summary>Runs the example's commands, one a line.</summary>
	public static void Do(string commands)
	{
		foreach (string line in commands.Split('\n'))
			if (line.Trim().Length > 0) Program.Command(line.Trim().Split(' '));
	}

	public static T Get<T>(string name) where T : class { return Build.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
}
