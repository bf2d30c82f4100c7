// Stand-in for Unity 4's built-in components and assets, each holding plain state: renderer, material, rigidbody,
// colliders, character controller, light, camera, audio (plays nothing), animator, animation, GUI, UI.Image, attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { color = source.color; properties = new Dictionary<string, object>(source.properties); }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Color)v : default(Color); }
		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (float)v : 0f; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
	}

	public class Renderer : Component {
		public Material material = new Material();
		public bool enabled = true;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public void AddRelativeForce(Vector3 force) { velocity += transform.rotation * force; }
		public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.rotation * torque; }
	}

	// an axis-aligned box, center and size around its transform
	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 center, size = new Vector3(1f, 1f, 1f);
		internal Vector3 lo { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 hi { get { return transform.position + center + size * 0.5f; } }
		internal bool Overlaps(Collider o) {
			for (int i = 0; i < 3; i++) if (lo[i] > o.hi[i] || hi[i] < o.lo[i]) return false;
			return true;
		}
	}

	public class CharacterController : Collider {
		public bool isGrounded;
		// grounded when a downward move ends on the ground plane y = 0
		public void Move(Vector3 motion) {
			Vector3 p = transform.position + motion;
			isGrounded = motion.y < 0f && p.y <= 0f;
			if (isGrounded) p.y = 0f;
			transform.position = p;
		}
	}

	public class Light : Behaviour {
		public float intensity = 1f;
	}

	public class Camera : Behaviour {
		// the enabled camera tagged MainCamera
		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object { }

	// plays nothing: a device
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, isPlaying;
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Animator : Behaviour {
		Dictionary<string, float> parameters = new Dictionary<string, float>();
		public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0f; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public bool GetBool(string name) { return GetFloat(name) != 0f; }
		public void SetBool(string name, bool value) { parameters[name] = value ? 1f : 0f; }
	}

	public class Animation : Behaviour {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class GUITexture : Behaviour {
		public Color color;
	}

	public class GUIStyle { }

	// keeps the texts drawn this frame in Host.labels
	public static class GUILayout {
		public static void Label(string text, GUIStyle style) { Host.labels.Add(text); }
		public static void FlexibleSpace() { }
	}

	public class RPC : Attribute { }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = Color.white;
	}
}
