// The example's scene-building helpers: what the Unity editor does when a scene is opened (objects
// named and tagged, components added and their public fields set).
using UnityEngine;

public static class Build
{
	/// <summary>
	/// An object by name, active ones first, or by path below it ("Grid/2" is Grid's third child).
	/// </summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('/');
		Transform found = null;
		foreach (GameObject root in Engine.Roots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
				if (t.name == parts[0] && (found == null || !found.gameObject.activeInHierarchy)) found = t;
		int index;
		for (int i = 1; i < parts.Length && found != null; i++)
			found = int.TryParse(parts[i], out index) ? (index < found.childCount ? found.GetChild(index) : null) : found.Find(parts[i]);
		if (found == null) throw new System.ArgumentException("no object " + name);
		return found.gameObject;
	}

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A hidden panel, as one left off in the editor.</summary>
	public static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = spriteName;
		return s;
	}

	/// <summary>A box in the world; a trigger zone when tagged and isTrigger.</summary>
	public static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = true)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static AudioSource Source(string name, GameObject parent, AudioClip clip = null)
	{
		AudioSource s = Obj(name, parent).AddComponent<AudioSource>();
		s.clip = clip;
		return s;
	}

	/// <summary>A clip assigned in the editor (the scene's own sounds, not under Resources).</summary>
	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	/// <summary>The pause panel every course has (UIPause, with its scene to reload).</summary>
	public static UIPause Pause(GameObject parent, string scene)
	{
		UIPause pause = Off(Obj("Pause", parent)).AddComponent<UIPause>();
		pause.scene = scene;
		return pause;
	}
}
