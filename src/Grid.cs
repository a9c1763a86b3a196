/*
 * Builds one numbered cell for each texture in images by cloning the item prefab under this
 * object, then has the UIGrid lay the cells out.
 */
using UnityEngine;

public class Grid : MonoBehaviour {

	public GameObject item;
	public Texture[]  images;

	// Use this for initialization
	void Start () {
		InitItem();
	}

	void InitItem()
	{
		for(int i=0; i<images.Length; i++)
		{
			GameObject obj = Instantiate(item, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			obj.transform.parent = transform;
			// Scale is reset after parenting so each clone keeps unit size under the grid.
			obj.transform.localScale = new Vector3(1, 1, 1);
			
			UITexture img = GetChildObj(obj, "Texture").GetComponent<UITexture>();
			UILabel lab = GetChildObj(obj, "Label").GetComponent<UILabel>();

			img.mainTexture = images[i];
			// Labels count from 1, so images[0] shows 1.
			lab.text = (i+1).ToString();
		}

		GetComponent<UIGrid>().Reposition();
	}
	
	GameObject GetChildObj(GameObject source, string strName)
	{
		// Searches the source and all its descendants and returns the first object with that name,
		// or null if none matches.
		Transform[] arr = source.GetComponentsInChildren<Transform>();
		GameObject obj = null;
		
		foreach(Transform t in arr)
		{
			if(t.name == strName)
			{
				obj = t.gameObject;
				break;
			}
		}
		
		return obj;
	}
	
}
