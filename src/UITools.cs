/*
 * Converts between screen pixels and UI units that are derived from the UI root's active height
 * and the screen aspect. The static helpers all go through the single instance set in Awake, so
 * they fail if called before it.
 */
using UnityEngine;

public class UITools : MonoBehaviour {
	public UIRoot root;		//!	基点
	
	[HideInInspector]
	public Vector2 screen = Vector2.zero;	//!	画面

	public static UITools instance = null;

	void Awake() {
		instance = this;
	}
	
	void Refresh() {
		// The size is computed only once; after the first call a non-zero screen value returns
		// early. For example, at 1920x1080 with an activeHeight of 720, the rate is about 1.78 and
		// screen becomes (1280,720).
		if( Vector2.zero != screen ) return;
		
		float rate = (float)Screen.width / (float)Screen.height;
		screen.y = root.activeHeight;
		screen.x = screen.y * rate;
		
		Debug.Log(
			"Screen : " + 
			Screen.width.ToString() + " x " + 
			Screen.height.ToString() + 
			" : " + rate.ToString()
		);
		Debug.Log(
			"UI : " + 
			screen.x.ToString() + " x " +
			screen.y
		);
	}

	static public float GetUIWidth() {
		instance.Refresh();
		return instance.screen.x;
	}
	
	static public float GetUIHeight() {
		instance.Refresh();
		return instance.screen.y;
	}
	
	static public float GetWidth( float value ) {
		instance.Refresh();
		// Scales pixels to UI units; at 1920 wide with a UI width of 1280, an input of 960 returns
		// 640.
		return value * instance.screen.x / Screen.width;
	}
	
	static public float GetHeight( float value ) {
		instance.Refresh();
		return value * instance.screen.y / Screen.height;
	}

	static public void SetText( Transform item , string text ) {
		SetText( item.gameObject , text );
	}
	
	static public void SetText( GameObject item , string text ) {
		item.GetComponent<UILabel>().text = text;
	}
}
