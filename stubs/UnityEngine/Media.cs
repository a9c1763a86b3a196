// Stand-in for Unity 4's audio, camera and rendering components: own code written from the game's
// calls. What a player hears (a clip played while an AudioListener is on) goes to standard output.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		double end = -1;

		public bool isPlaying { get { return end >= 0 && (loop || Time.realtimeSinceStartup < end); } }

		static bool Heard()
		{
			AudioListener l = Object.FindObjectOfType<AudioListener>();
			return l != null && l.enabled;
		}
		static void Sound(AudioClip clip, float volume)
		{
			if (clip != null && Heard()) Console.WriteLine("sound: " + clip.name + (volume < 1f ? " (volume " + volume.ToString("0.##") + ")" : ""));
		}

		public void Play()
		{
			if (clip == null || !gameObject.activeInHierarchy) return;
			end = Time.realtimeSinceStartup + clip.length;
			Sound(clip, volume);
		}
		public void Stop() { end = -1; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (gameObject.activeInHierarchy) Sound(clip, volume * volumeScale); }
		/// <summary>
		/// The position is ignored and nothing is created; Unity makes a temporary audio object at
		/// that point and plays the clip from it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Sound(clip, volume); }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}

		/// <summary>Pixels from the screen's bottom left, through this camera's viewport rect.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = rect.width * Screen.width / (rect.height * Screen.height);
			float half = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			float x = p.x / (half * aspect) * 0.5f + 0.5f, y = p.y / half * 0.5f + 0.5f;
			return new Vector3((rect.x + x * rect.width) * Screen.width, (rect.y + y * rect.height) * Screen.height, p.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
		/// <summary>
		/// Only "_MainTex" is stored and any other property name is dropped; Unity keeps a texture
		/// under any property name the shader has.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}
	public class MeshFilter : Component { public Mesh mesh; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
