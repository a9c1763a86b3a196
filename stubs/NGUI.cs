// Stand-in for NGUI 3 (the user-interface kit): widgets, slider, toggle, key binding, grid, camera touch table, tween colour and sound/child helpers; own code written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int depth;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

/// <summary>A call to a named method on a behaviour, as NGUI's onChange lists hold.</summary>
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the parameterless method on the target itself (public or not, base classes included);
	/// a coroutine it returns is started on the target.</summary>
	public void Execute() {
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			IEnumerator routine = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
			if (routine != null) target.StartCoroutine(routine);
			return;
		}
	}

	static public void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; i++) if (list[i] != null) list[i].Execute();
	}
}

public class UISlider : UIWidget {
	float mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>Clamped to 0..1. A change made once the slider has started, while it is active, fires onChange.</summary>
	public float value {
		get { return mValue; }
		set {
			float before = mValue;
			mValue = Mathf.Clamp01(value);
			if (mValue != before && started && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}

	/// <summary>A slider fires onChange once when it starts.</summary>
	void Start() {
		EventDelegate.Execute(onChange);
	}

	/// <summary>The player dragging the thumb: sets the value and fires onChange.</summary>
	public void Set(float v) {
		mValue = Mathf.Clamp01(v);
		EventDelegate.Execute(onChange);
	}
}

public class UIToggle : UIWidget {
	public bool value;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>The player clicking the toggle: sets the value and fires onChange.</summary>
	public void Set(bool v) {
		value = v;
		EventDelegate.Execute(onChange);
	}
}

public class UIKeyBinding : MonoBehaviour {
	public KeyCode keyCode = KeyCode.None;

	void Update() {
		if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode))
			gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIRoot : MonoBehaviour {
	public int activeHeight = 640;
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine = 0;

	/// <summary>Lays active children out row-major; a new row starts every maxPerLine children when it is above 0.</summary>
	public void Reposition() {
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}

public class UICamera : MonoBehaviour {
	public class MouseOrTouch {
		public GameObject pressed;
		public Vector2 pos;
	}

	static public MouseOrTouch[] mMouse = new MouseOrTouch[] { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
	static public Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	/// <summary>The entry for a touch id, created if missing.</summary>
	static public MouseOrTouch GetTouch(int id) {
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch)) {
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}
}

public class TweenColor : MonoBehaviour {
	public Color from = Color.white;
}

static public class NGUITools {
	static public void PlaySound(AudioClip clip) { PlaySound(clip, 1f); }

	/// <summary>Plays the clip unless it is missing or nearly silent.</summary>
	static public void PlaySound(AudioClip clip, float volume) {
		if (clip != null && volume > 0.01f) AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
	}

	/// <summary>Clones prefab under parent with a reset local transform and the parent's layer.</summary>
	static public GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

/// <summary>Sends its function to the target when the button is clicked, pressed or released, with the button as argument.</summary>
public class UIButtonMessage : MonoBehaviour {
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (isPressed == (trigger == Trigger.OnPress) && trigger != Trigger.OnClick) Send(); }
	void Send() { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

/// <summary>Shows (or hides, state false) its target when clicked.</summary>
public class UIButtonActivate : MonoBehaviour {
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}
