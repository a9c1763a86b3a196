// Stand-in for the Android vibration plugin: prints what the device would do to standard output; own code written from the game's calls.
public static class Vibration {
	public static void Vibrate(long milliseconds) {
		System.Console.WriteLine("vibrate: " + milliseconds + " ms");
	}

	public static void Cancel() {
		System.Console.WriteLine("vibrate: cancel");
	}
}
