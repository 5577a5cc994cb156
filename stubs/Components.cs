// Plain stand-in for the Unity engine's cameras, sound, animation, particles, lights, materials
// and UI, written from the calls the game's scripts make. Not the real engine: there is no
// renderer, so these hold values, and what a player would see or hear is printed as a line.
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5, fieldOfView = 60;

		public static Camera main => Host.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);

		float UnitsPerPixel => orthographicSize * 2 / Screen.height;

		// Orthographic: the ray starts at the screen point's offset from the screen centre.
		public Ray ScreenPointToRay (Vector3 p) => new Ray (transform.position
			+ transform.right * ((p.x - Screen.width / 2f) * UnitsPerPixel)
			+ transform.up * ((p.y - Screen.height / 2f) * UnitsPerPixel), transform.forward);

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3 (Screen.width / 2f + Vector3.Dot (d, transform.right) / UnitsPerPixel,
				Screen.height / 2f + Vector3.Dot (d, transform.up) / UnitsPerPixel, Vector3.Dot (d, transform.forward));
		}
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Behaviour {
		public AnimatorUpdateMode updateMode;
		public void SetTrigger (string name) => Host.Print ("Animator " + gameObject.name + ": " + name);
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioListener : Behaviour {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend, minDistance = 1, maxDistance = 500;
		public bool loop;

		public void PlayOneShot (AudioClip clip) {
			if (clip != null && !AudioListener.pause)
				Host.Print ("Sound: " + clip.name);
		}
		public void Play () => PlayOneShot (clip);
		public void Pause () { }
		public void Stop () { }
	}

	public class ParticleSystem : Component {
		public Color startColor;
		public float emissionRate;
		public bool enableEmission = true;
		public void Play () { }
		public void Stop () { }
		public void Emit (int count) { }
	}

	public enum LightShadows { None, Hard }

	public class Light : Behaviour {
		public LightShadows shadows = LightShadows.Hard;
	}

	public class Material : Object {
		public Material (string name) { this.name = name; }
		public void SetTextureOffset (string name, Vector2 offset) { }
	}

	public class Renderer : Component {
		public Material material;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Outline : Behaviour {
		public Color effectColor;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }
	public interface IPointerEnterHandler { void OnPointerEnter (PointerEventData data); }
	public interface IPointerExitHandler { void OnPointerExit (PointerEventData data); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData data); }
	public class StandaloneInputModule : Behaviour { }
}
