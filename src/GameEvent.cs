/// <summary>
/// Game-wide events. notify starts with an empty handler, so it is never null and scripts raise it
/// directly.
/// </summary>
public class GameEvent {

	public enum TAG
	{
		NONE,

		// Digging
		DIG_READY,
		DIG_DIGGING,
		DIG_POUR,
		DIG_FLAT,
		DIG_FINISH,
		DIG_SHAKE,

		// Driving course
		DRIVE_READY,
		DRIVE_START_CAUTION,
		DRIVE_CENTER,
		DRIVE_CENTER_CAUTION,
		DRIVE_END,
		DRIVE_END_CAUTION,
		DRIVE_BACK,
		DRIVE_BACK_CAUTION,
		DRIVE_BACK_POINT,
		DRIVE_FINISH_CAUTION,
		DRIVE_FINISH,
		DRIVE_SUCCESS,
		DRIVE_FAIL,

		// Driving fouls
		DRIVE_FOUL_CONE,
		DRIVE_FOUL_TIME,
		DRIVE_FOUL_CENTER,
		DRIVE_FOUL_OUT,

		// Driving controls
		DRIVE_GEAR_D,
		DRIVE_GEAR_R,
		DRIVE_GEAR_N,
		DRIVE_HANDLE,
		DRIVE_PEDAL_ACCEL,
		DRIVE_PEDAL_BREAK,
		DRIVE_CAMERA_CENTER,
		DRIVE_CAMERA_FRONT,
		DRIVE_CAMERA_REAR
	}

	public delegate void NOTIFY(TAG tag);

	public static NOTIFY notify = delegate {};
}
