/*
 * Randomizes each stone at start: a grey shade, one of five rock textures, a uniform scale from
 * 0.5 to 2.5, and drag that grows with size.
 */
using UnityEngine;

public class Stone : MonoBehaviour {
	public Color color_;
	// Use this for initialization
	void Start () {
		float per=Random.Range(1f, 0.56f);
		gameObject.renderer.material.color = new Color (per,per,per);
	

		int i=Random.Range (0, 5);
		renderer.material.SetTexture ("_MainTex", (Texture)Resources.Load ("rocktexture"+i.ToString()));

		float num =Random.Range(0.5f,2.5f);
		gameObject.transform.localScale = new Vector3 (num,num,num);
		// Gravity is global, so this affects every rigidbody in the scene.
		Physics.gravity = new Vector3(0, -15, 0);
		// Larger stones get more drag; for example, scale 1.5 gives drag 0.1.
		rigidbody.drag=num/15;
	}

}
