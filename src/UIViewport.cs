/*
 * In each late update, fits this camera's viewport to the screen area between two world points
 * seen by a source camera, and scales its orthographic size with that area's height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera	sourceCamera;
	public Transform	topLeft;
	public Transform	bottomRight;
	public float	fullSize = 1.0f;
	
	
	Camera		mCam;

	// Use this for initialization
	void	Start()
	{
		mCam = camera;
		
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}
	void	LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3	tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3	br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y points up, so the bottom-right point gives the rect's y; e.g. tl (100,600)
			// and br (500,200) on 1000x800 give x 0.1, y 0.25, width 0.4 and height 0.5, so
			// fullSize 1 gives size 0.5.
			Rect	r = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			float	size = fullSize * r.height;
			
			if (r != mCam.rect)
				mCam.rect = r;
			if (mCam.orthographicSize != size)
				mCam.orthographicSize = size;
		}
	}
}
