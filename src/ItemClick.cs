/*
 * When clicked, logs this object's zero-based position among its parent's children.
 */
using UnityEngine;

public class ItemClick : MonoBehaviour
{	
	int index;

	void Start ()
	{
		index = 0;
		foreach(Transform t in transform.parent)
		{
			if(t == transform)
			{
				break;
			}
			else
				index++;
		}
	}

	void OnClick()
	{
		Debug.Log(index + "번 째 아이템 클릭됨");
	}
}
