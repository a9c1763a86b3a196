/*
 * Switches the driving camera target between preset views and marks the pressed view button. Each
 * switch re-styles all buttons and, except for expand, sends a game event.
 */
using UnityEngine;

public class UIDriveCamera : MonoBehaviour {
	public DrivingCamera drivingCamera;
	public UISprite[] widgets;

	void Start() {
		SetColor(0);
	}

	public void OnSwitchCenter() {
		drivingCamera.target = drivingCamera.center;
		SetColor(0);
		GameEvent.notify( GameEvent.TAG.DRIVE_CAMERA_CENTER );
	}

	public void OnSwitchExpand() {
		GetComponent<TextureScale>().OnScale();
		SetColor(3);
	}

	public void OnSwitchFront() {
		drivingCamera.target = drivingCamera.fornt;
		SetColor(1);
		GameEvent.notify( GameEvent.TAG.DRIVE_CAMERA_FRONT );
	}

	public void OnSwitchRear() {
		drivingCamera.target = drivingCamera.rear;

		SetColor(2);
		GameEvent.notify( GameEvent.TAG.DRIVE_CAMERA_REAR );
	}
	
	/// <summary>
	/// Index 0 is center, 1 front, 2 rear and 3 expand, so the widgets array must use that order.
	/// Sprite names are built from each widget's GameObject name.
	/// </summary>
	void SetColor( int index ) {
		for( int i=0 ; i<widgets.Length ; i++ ) {
			if( i == index ) {
				widgets[i].spriteName = "ex_Driv_Button_View_" + widgets[i].name + "_Push";
			} else {
				widgets[i].spriteName = "ex_Driv_Button_View_" + widgets[i].name + "_Normal";
			}
		}
	}
}
