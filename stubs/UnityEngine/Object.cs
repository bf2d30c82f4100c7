// Stand-in for Unity 4's UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Objects live in Host's scene; Host.cs runs the life cycle. No renderer, no real physics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// a destroyed object compares equal to null, as in Unity
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static void Destroy(Object o, float t = 0f) { if (o) Host.doomed.Add((o, Time.time + t)); }
		public static void DestroyImmediate(Object o) { if (o) o.Kill(); }
		internal virtual void Kill() { destroyed = true; }
		public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).keep = true; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject g = (GameObject)Instantiate(original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		// clones the whole hierarchy; every field that points into the original points to the clone's counterpart
		public static Object Instantiate(Object original) {
			var map = new Dictionary<object, object>();
			foreach (GameObject g in ((GameObject)original).Tree()) {
				map[g] = g.MemberwiseClone();
				foreach (Component c in g.comps) map[c] = c.MemberwiseClone();
			}
			foreach (object c in map.Values) {
				for (System.Type t = c.GetType(); t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
				if (c is MonoBehaviour b) b.awoken = b.started = false;
				if (c is Renderer r) r.material = new Material(r.material);
				if (c is GameObject g) { g.keep = false; Host.objects.Add(g); }
			}
			GameObject root = (GameObject)map[original];
			root.name += "(Clone)";
			root.transform.p = null;
			Host.Wake(root);
			return root;
		}

		static object Remap(object v, Dictionary<object, object> map) {
			if (v == null || v is string) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is System.Array a) {
				a = (System.Array)a.Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList l) {
				var n = (IList)System.Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			if (v is IDictionary d) {
				var n = (IDictionary)System.Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) n[e.Key] = Remap(e.Value, map);
				return n;
			}
			return v;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> comps = new List<Component>();
		internal bool active = true, keep;
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.p == null || transform.p.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; if (value) Host.Wake(this); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			comps.Add(c);
			Host.Wake(this);
			return c;
		}
		public T GetComponent<T>() where T : Component { return comps.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }
		public T GetComponentInParent<T>() where T : Component {
			for (Transform t = transform; t != null; t = t.p) if (t.GetComponent<T>() != null) return t.GetComponent<T>();
			return null;
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// calls the method of that name, private too, on each behaviour
		public void SendMessage(string methodName, params object[] args) {
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName, args);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform k in transform.kids.ToList()) foreach (GameObject g in k.gameObject.Tree()) yield return g;
		}

		internal override void Kill() {
			transform.parent = null;
			foreach (Transform k in transform.kids.ToList()) k.gameObject.Kill();
			foreach (Component c in comps.ToList()) c.Kill();
			Host.objects.Remove(this);
			base.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		internal override void Kill() { gameObject.comps.Remove(this); base.Kill(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal override void Kill() {
			if (awoken) Host.Call(this, "OnDestroy");
			base.Kill();
		}
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return p; }
			set { if (p != null) p.kids.Remove(this); p = value; if (value != null) value.kids.Add(this); }
		}
		public Vector3 position {
			get { return p == null ? localPosition : p.position + p.rotation * localPosition; }
			set { localPosition = p == null ? value : p.rotation.inverse * (value - p.position); }
		}
		public Quaternion rotation {
			get { return p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = p == null ? value : p.rotation.inverse * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		// a path of child names, "a/b/c"
		public Transform Find(string name) {
			Transform t = this;
			foreach (string n in name.Split('/')) t = t == null ? null : t.kids.Find(k => k.name == n);
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
