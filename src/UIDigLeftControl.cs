using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Virtual lever at the left of the screen, twin of UIDigRightControl. The drag offset from this
/// transform's local position drives the arm (vertical axis) and the swing (horizontal axis).
/// </summary>
public class UIDigLeftControl : MonoBehaviour {
	public Diging diging;
	public DigingShake digingShake;
	public DigingWarning digingWarning;
	public Transform widget;
	public bool play = false;

	bool mouse = false;
	int touch = -1;

	public float length = 100.0f;
	float invLength = 0.0f;

	float lastFore = 0.0f;
	float lastBody = 0.0f;

	// Swing ramp, as with Diging's A and D keys.
	float timeSpan = 0.0f;

	void Update() {
		if( ! Diging.play ) return;

		Vector3 center = transform.localPosition;
		Vector3 position = GetPosition();
		Vector3 delta = position - center;

		invLength = 1.0f / length;
		// Clamped to a circle of radius length, so both axes stay within -1..1.
		delta = delta.normalized * Mathf.Clamp( delta.magnitude , 0.0f , length );

		float fore = delta.y * invLength;
		float body = delta.x * invLength;

		// Lever up pushes the arm out, like key W.
		float speed = diging.fore.speed;
		if( DigingBucket.shoveling ) speed = diging.fore.speed * 0.7f;
		diging.fore.angle -= speed * Correct( fore ) * Time.deltaTime;

		// Lever right swings like key D. As with the keys, no swing while the bucket is in the
		// ground, and the speed ramps up while held.
		if( 0.0f != body ) {
			if( DigingBucket.shoveling ) {
				diging.caution.On();
				diging.preMessage.text = "버킷이 땅속에 있습니다. 몸체를 움직이는것은 위험합니다.";
			} else {
				if( timeSpan < 30 ) {
					timeSpan += Time.deltaTime * 8;
				} else {
					timeSpan = 35f;
				}
				diging.body.angle += diging.body.speed * Correct( body ) * Time.deltaTime * timeSpan;
			}
		} else {
			timeSpan = 0.0f;
		}

		widget.localPosition = delta;

		// Same 30-unit threshold as the right lever.
		if( 30.0f < Mathf.Abs( delta.x ) || 30.0f < Mathf.Abs( delta.y ) ) {
			diging.leversound.On();
		}

		// A jump of 0.8 or more in one frame triggers a shake.
		if( 0.8f <= Mathf.Abs( lastFore - fore ) ) {
			digingShake.Run();
		}
		if( 0.8f <= Mathf.Abs( lastBody - body ) ) {
			digingShake.Run();
		}

		// Only the arm has limits; the body is not clamped.
		if( play ) {
			if( diging.fore.max <= diging.fore.angle ) {
				digingWarning.On();
			}
			if( diging.fore.angle <= diging.fore.min ) {
				digingWarning.On();
			}
		}

		lastFore = fore;
		lastBody = body;
	}

	public void OnPressButton( GameObject btn ) {
		play = true;

		mouse = false;
		touch = -1;
		// Remembers which pointer pressed the lever so GetPosition follows only that one.
		if( UICamera.mMouse[0].pressed == btn ) {
			mouse = true;
		} else {
			foreach( KeyValuePair<int,UICamera.MouseOrTouch> pair in UICamera.mTouches ) {
				if( pair.Value.pressed == btn ) {
					touch = pair.Key;
					break;
				}
			}
		}
	}

	public void OnReleaseButton( GameObject btn ) {
		play = false;
		widget.localPosition = Vector3.zero;
	}

	Vector3 GetPosition() {
		if( ! play ) return transform.localPosition;

		Vector2 mPos = Vector2.zero;
		if( mouse ) {
			mPos = new Vector2( Input.mousePosition.x , Input.mousePosition.y );

		} else {
			if( touch != -1 ) {
				UICamera.MouseOrTouch posit = UICamera.GetTouch( touch );
				if( posit != null ) {
					mPos = posit.pos;
				}
			}
		}
		// Pixels to UI units, with x measured from the left screen edge.
		return new Vector3( UITools.GetWidth(mPos.x) , UITools.GetHeight(mPos.y) , 0.0f );
	}

	/// <summary>
	/// Squares the magnitude and keeps the sign: 0.5 gives 0.25, and -0.5 gives -0.25.
	/// </summary>
	float Correct( float value ) {
		float v = Interpolation.easeInQuad(  0.0f , 1.0f , Mathf.Abs(value) );
		if( 0.0f <= value ) return v;
		return -v;
	}

}
