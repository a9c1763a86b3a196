/*
 * Toggles a zoom camera. Switching scale on activates Camera_ and hides RenderTexture_, and
 * whenever result is active the camera is switched off.
 */
using UnityEngine;

public class TextureScale : MonoBehaviour {

	public GameObject Camera_;
		public GameObject result;
	public GameObject RenderTexture_;

	private bool scale;
	void Start ()
	{
	
	}

	public void OnScale()
	{
		scale = !scale;

		if (scale) {
			Camera_.SetActive (true);
			RenderTexture_.SetActive(false);
		}
	}
	void Update () {
		if (result.activeSelf) {
						Camera_.SetActive(false);
				}

	}
}
