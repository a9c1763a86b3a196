/// <summary>
/// Easing helpers.
/// </summary>
public static class Interpolation {

	/// <summary>
	/// Goes from start to end along value squared: 0.5 gives a quarter of the way.
	/// </summary>
	public static float easeInQuad(float start, float end, float value)
	{
		end -= start;
		return end * value * value + start;
	}
}
