/*
 * Turns pointer drags on a virtual lever into rotation of two digging joints each frame.
 * OnPressButton records which mouse or touch pressed the lever, and GetPosition follows that
 * pointer. Update clamps its offset to a circle of radius length and maps it to -1..1 per axis:
 * the Y axis drives upper and the X axis drives bucket. It then highlights the lever sprites,
 * fires shake and limit warnings, and keeps the last values to detect sudden jumps. Releasing the
 * lever recenters it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDigRightControl : MonoBehaviour {
	public Diging diging;
	public DigingShake digingShake;
	public DigingWarning digingWarning;
	public Transform widget;
	public bool play = false;

	/// <summary>
	/// Only one of these is active per press: mouse is true, or touch holds the touch id, or
	/// neither matches and the pointer reads as zero.
	/// </summary>
	bool mouse = false;
	int touch = -1;

	/// <summary>
	/// Maximum lever travel in local units; offsets beyond it are clamped, so each axis ends up in
	/// -1..1.
	/// </summary>
	public float length = 100.0f;
	float invLength = 0.0f;

	/// <summary>
	/// Last frame's normalized axis values, compared against the current ones to trigger a shake.
	/// </summary>
	float lastUpper = 0.0f;
	float lastBucket = 0.0f;

	//!--------------------------------------------------
	//!	レバー
	//!--------------------------------------------------
	public GameObject Down;
	public GameObject Up;
	public GameObject Bucket_push;
	public GameObject Bucket_pull;
	/// <summary>
	/// Highlight color put on whichever lever sprite matches the current push direction; the others
	/// reset to white.
	/// </summary>
	Color color_lever = new Color(0.639f,0.01f,0.01f);
	public DigingWarning leversound;
	
	//!	掘り動作停止
	public bool stop = false;
	
	//!	パネルへの表示内容
	public UILabel preMessage;
	
	void Start() {

	}

	/// <summary>
	/// Skips all work while the static Diging.play flag is false, which is separate from this
	/// instance's play field.
	/// </summary>
	void Update() {
		if( ! Diging.play ) return;

		Vector3 center = transform.localPosition;
		Vector3 position = GetPosition();
		Vector3 delta = position - center;

		invLength = 1.0f / length;
		// Clamps length, not each axis: for length 100, a raw offset of (0,150) becomes (0,100),
		// so upper is 1.0 and bucket is 0.
		delta = delta.normalized * Mathf.Clamp( delta.magnitude , 0.0f , length );

		float upper = delta.y * invLength;
		float bucket = delta.x * invLength;

		float speed = diging.upper.speed;
		if( DigingBucket.shoveling ) speed = diging.upper.speed * 0.7f;
		if( ! stop ) {
			// stop freezes only the upper joint, and only an upward push past the threshold clears
			// it; the bucket keeps moving.
			diging.upper.angle += speed * Correct( upper ) * Time.deltaTime;
		}

		speed = diging.bucket.speed;
		if( DigingBucket.shoveling ) speed = diging.bucket.speed * 0.7f;
		// Subtracted rather than added, so pushing right lowers the bucket angle.
		diging.bucket.angle -= speed * Correct( bucket ) * Time.deltaTime;

		widget.localPosition = delta;
		
		// A threshold of 30 is 30% of travel at the default length. The X checks below run
		// afterwards, so on a diagonal push the X branch wins and overwrites all four colors.
		if( widget.localPosition.y > 30.0 )
		{
			Down.GetComponent<TweenColor>().from = color_lever;
			Up.GetComponent<TweenColor>().from     = Color.white;
			Bucket_pull.GetComponent<TweenColor>().from = Color.white;
			Bucket_push.GetComponent<TweenColor>().from = Color.white;
	
			leversound.On();
			preMessage.text = " ";
			stop = false;
		}
		else if( widget.localPosition.y < -30.0 )
		{
			Down.GetComponent<TweenColor>().from = Color.white;
			Up.GetComponent<TweenColor>().from     = color_lever;
			Bucket_pull.GetComponent<TweenColor>().from = Color.white;
			Bucket_push.GetComponent<TweenColor>().from = Color.white;
			
			leversound.On();
			preMessage.text = " ";
		} 
		
		if( widget.localPosition.x > 30.0 )
		{
			Bucket_pull.GetComponent<TweenColor>().from = color_lever;
			Bucket_push.GetComponent<TweenColor>().from = Color.white;
			Down.GetComponent<TweenColor>().from = Color.white;
			Up.GetComponent<TweenColor>().from     = Color.white;
			
			leversound.On();
		} 
		else if( widget.localPosition.x < -30.0 )
		{
			Bucket_pull.GetComponent<TweenColor>().from = Color.white;
			Bucket_push.GetComponent<TweenColor>().from = color_lever;
			Down.GetComponent<TweenColor>().from = Color.white;
			Up.GetComponent<TweenColor>().from     = Color.white;
			
			leversound.On();
		}
		
		// Exact zero occurs after release or while not pressed, since GetPosition then returns the
		// center.
		if( widget.localPosition == new Vector3(0,0,0) )
		{
			Down.GetComponent<TweenColor>().from = Color.white;
			Up.GetComponent<TweenColor>().from     = Color.white;
			Bucket_pull.GetComponent<TweenColor>().from = Color.white;
			Bucket_push.GetComponent<TweenColor>().from = Color.white;
		}
		

		// A jump of 0.8 or more between frames shakes; releasing from full deflection drops 1.0 to
		// 0 and triggers it.
		if( 0.8f <= Mathf.Abs( lastUpper - upper ) ) {
			digingShake.Run();
		}
		if( 0.8f <= Mathf.Abs( lastBucket - bucket ) ) {
			digingShake.Run();
		}

		// Warnings fire only while the lever is held and a joint sits at or past its min or max.
		if( play ) {
			if( diging.upper.max <= diging.upper.angle ) {
				digingWarning.On();
			}
			if( diging.upper.angle <= diging.upper.min ) {
				digingWarning.On();
			}
			if( diging.bucket.max <= diging.bucket.angle ) {
				digingWarning.On();
			}
			if( diging.bucket.angle <= diging.bucket.min ) {
				digingWarning.On();
			}
		}

		// Must stay after the shake checks, which compare against the previous frame.
		lastUpper = upper;
		lastBucket = bucket;
	}
	
	/// <summary>
	/// Picks the pointer that pressed btn so later frames track that same mouse or touch.
	/// </summary>
	public void OnPressButton( GameObject btn ) {
		play = true;

		mouse = false;
		touch = -1;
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
	
	/// <summary>
	/// Returns the center while not held, making delta zero. Otherwise it converts the pointer from
	/// pixels to UI units and shifts X left by the full UI width.
	/// </summary>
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
		return new Vector3( UITools.GetWidth(mPos.x) - UITools.GetUIWidth() , UITools.GetHeight(mPos.y) , 0.0f );
	}

	/// <summary>
	/// Eases the magnitude and then restores the sign, so both directions respond the same.
	/// </summary>
	float Correct( float value ) {
		float v = Interpolation.easeInQuad(  0.0f , 1.0f , Mathf.Abs(value) );
		if( 0.0f <= value ) return v;
		return -v;
	}

}
