// Stand-in for the Unity engine (not rebuilt): objects and components, a frame loop that a host
// drives and that calls the scripts as the engine would, coroutines, plain sphere triggers, touches,
// scenes, and plain records where a renderer, a speaker or a physics engine would act.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Destroys at once and takes only a GameObject (a component fails the cast) in this stub;
		/// Unity waits until after the current Update loop and also accepts components.
		/// </summary>
		public static void Destroy (Object obj) => ((GameObject)obj).Remove ();

		// Given a component, keeps that component's object.
		public static void DontDestroyOnLoad (Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		public static T FindObjectOfType<T> () where T : Component => Engine.Live ().SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Copy (null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive (((GameObject)original).activeSelf);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform = new Transform ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			Attach (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// Awake runs when an object first becomes active.
		public void SetActive (bool value)
		{
			active = value;
			Wake ();
		}

		void Wake ()
		{
			if (!activeInHierarchy) return;
			// No OnEnable is ever sent here, unlike Unity, which calls it after Awake on each
			// activation.
			foreach (var script in components.OfType<MonoBehaviour> ().ToList ()) script.Wake ();
			foreach (Transform child in transform) child.gameObject.Wake ();
		}

		/// <summary>
		/// Matches the plain name only; Unity also reads a slash as a path through parents.
		/// </summary>
		public static GameObject Find (string name) => Engine.Live ().FirstOrDefault (g => g.name == name);
		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) => Engine.Live ().FirstOrDefault (g => g.tag == tag);

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> () where T : Component => GetComponent<T> () ?? transform.children
			.Where (c => c.gameObject.activeInHierarchy).Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);

		public T AddComponent<T> () where T : Component, new()
		{
			Screen.constructing = true;
			var component = new T ();
			Screen.constructing = false;
			Attach (component);
			(component as MonoBehaviour)?.Wake ();
			return component;
		}

		void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
		}

		internal void Remove ()
		{
			Engine.objects.Remove (this);
			Engine.routines.RemoveAll (r => r.owner.gameObject == this);
			Engine.invokes.RemoveAll (i => i.owner.gameObject == this);
			// Scripts get no OnDestroy here, unlike in Unity.
			foreach (Transform child in transform) child.gameObject.Remove ();
		}

		// Copies the object with its children and components, fields included, inactive until its
		// caller activates it.
		internal GameObject Copy (Transform parent)
		{
			var copy = new GameObject (name) { tag = tag, active = parent != null && active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (var component in components.Skip (1)) {
				// A shallow copy: its fields still point at the original's objects and components,
				// where Unity remaps references inside the copied hierarchy.
				var clone = (Component)component.Clone ();
				if (clone is MonoBehaviour script) script.awoken = script.started = false;
				copy.Attach (clone);
			}
			foreach (Transform child in transform) child.gameObject.Copy (copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T> ();
		internal object Clone () => MemberwiseClone ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake ()
		{
			if (awoken || !gameObject.activeInHierarchy) return;
			awoken = true;
			Send ("Awake");
		}

		MethodInfo Method (string name) => GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		internal object Send (string method, params object[] args) => Method (method)?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);

		// Runs at once up to the first yield.
		public void StartCoroutine (IEnumerator routine) => Engine.Step (new Engine.Routine { owner = this, body = routine });
		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Send (methodName));
		public void StopAllCoroutines () => Engine.routines.RemoveAll (r => r.owner == this);
		public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Time.time + time));
		public static void print (object message) => Console.WriteLine (message);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				var (p, r) = (position, rotation);
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				(position, rotation) = (p, r);
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
		public void Rotate (Vector3 eulers, Space relativeTo) => rotation = Quaternion.Euler (eulers) * rotation;
		public Transform GetChild (int index) => children[index];
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public enum Space { World }

	// The host's side of the engine: the scenes it builds, the prefabs it registers, the frames it runs.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static string[] scenes = { };
		public static Action<string> build;
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();
		internal static string nextScene;
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; public int frame; }
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)> ();
		static int frameCount;

		internal static List<GameObject> Live () => objects.Where (g => g.activeInHierarchy).ToList ();
		static List<MonoBehaviour> Scripts () => Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();

		// Takes a built object out of the scene, for Resources.Load.
		public static void Prefab (string name, GameObject prefab)
		{
			prefab.Remove ();
			prefabs[name] = prefab;
		}

		internal static Object Load (string name) => prefabs.GetValueOrDefault (name);

		// Frame times summed in a float fall a little short of a whole wait.
		static bool Due (float at) => at <= Time.time + 0.0001f;

		public static void Run (float seconds)
		{
			for (var t = 0f; t < seconds - 0.001f; t += 1 / 60f) Frame (1 / 60f);
		}

		public static void Frame (float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var script in Scripts ().Where (b => !b.started)) {
				script.started = true;
				script.Send ("Start");
			}
			// Update runs before triggers here; Unity runs its physics step and trigger messages
			// before Update.
			foreach (var script in Scripts ().Where (b => b.started)) script.Send ("Update");
			Physics.Step ();
			foreach (var call in invokes.Where (i => Due (i.at)).ToList ()) {
				invokes.Remove (call);
				call.owner.Send (call.method);
			}
			foreach (var routine in routines.Where (r => r.frame < frameCount && Due (r.at)).ToList ()) {
				if (!routines.Remove (routine) || !routine.owner.gameObject.activeInHierarchy) continue;
				Step (routine);
			}
			GUI.drawn.Clear ();
			foreach (var script in Scripts ()) script.Send ("OnGUI");
			if (nextScene == null) return;
			var scene = nextScene;
			nextScene = null;
			foreach (var g in objects.Where (g => g.transform.parent == null && !g.kept).ToList ()) g.Remove ();
			build (scene);
		}

		// yield null and WaitForEndOfFrame go on the next frame; WaitForSeconds waits scaled time.
		internal static void Step (Routine routine)
		{
			if (!routine.body.MoveNext ()) return;
			routine.frame = frameCount;
			routine.at = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			routines.Add (routine);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	// As in Unity, a component's constructor and field initializers may not read the screen's size.
	public static class Screen
	{
		internal static bool constructing;
		public static int width => Size (1920);
		public static int height => Size (1080);
		static int Size (int size) => constructing ? throw new InvalidOperationException ("Screen size is not allowed in a constructor or field initializer; read it in Awake or Start") : size;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Set by the host, as the touch screen would.
		public static Touch[] touches = { };
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
	}

	// A sphere of some radius around its object.
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;

		// Moves only while enabled and stands on a floor at height 0.
		public void Move (Vector3 motion)
		{
			// Only the floor at height 0 stops it; Unity's controller is also blocked by other
			// colliders.
			if (!enabled) return;
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			transform.position = p;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Adds the force straight to velocity, ignoring mass, time and the point; Unity divides by
		/// mass and also spins the body.
		/// </summary>
		public void AddForceAtPosition (Vector3 force, Vector3 position) => velocity = velocity + force;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		static HashSet<(Collider body, Collider trigger)> contacts = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders () => Engine.Live ().SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).ToList ();

		// The first collider along the ray within the distance, other than one that holds the origin.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (var c in Colliders ()) {
				var to = c.transform.position - origin;
				var along = Vector3.Dot (to, direction);
				var inside = c.radius * c.radius - (Vector3.Dot (to, to) - along * along);
				var distance = along - (float)Math.Sqrt (Math.Max (inside, 0));
				if (to.magnitude > c.radius && inside >= 0 && distance >= 0 && distance <= maxDistance) {
					maxDistance = distance;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step ()
		{
			foreach (var body in Engine.Live ().SelectMany (g => g.components.OfType<Rigidbody> ()))
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			var live = Colliders ();
			var now = new HashSet<(Collider body, Collider trigger)> ();
			// Only character controllers get trigger messages here; in Unity a rigidbody entering
			// a trigger does too.
			foreach (var body in live.OfType<CharacterController> ())
				foreach (var trigger in live.Where (c => c.isTrigger && c.gameObject != body.gameObject))
					if (Vector3.Distance (body.transform.position, trigger.transform.position) < body.radius + trigger.radius)
						now.Add ((body, trigger));
			foreach (var pair in now) Send (pair, contacts.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in contacts.Except (now))
				if (live.Contains (pair.body) && live.Contains (pair.trigger)) Send (pair, "OnTriggerExit");
			contacts = now;
		}

		// To the scripts of both objects.
		static void Send ((Collider body, Collider trigger) pair, string message)
		{
			foreach (var script in pair.body.gameObject.components.OfType<MonoBehaviour> ().ToList ()) script.Send (message, pair.trigger);
			foreach (var script in pair.trigger.gameObject.components.OfType<MonoBehaviour> ().ToList ()) script.Send (message, pair.body);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	// Plays nothing: a clip counts as playing for its length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float end = -1;
		public bool isPlaying => Time.time < end;
		public void Play () => end = Time.time + clip.length;
		public void Pause () => end = -1;
		public void Stop () => end = -1;
		public static readonly List<(AudioClip clip, Vector3 position)> playedAtPoint = new List<(AudioClip, Vector3)> ();
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => playedAtPoint.Add ((clip, position));
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Never stops, so isPlaying stays true; Unity's ends with the clip.
		/// </summary>
		public void Play () => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public int particleCount;
		float startRotation;

		public struct MainModule
		{
			internal ParticleSystem system;
			public float startRotation { get => system.startRotation; set => system.startRotation = value; }
		}

		public MainModule main => new MainModule { system = this };
		public void Emit (int count) => particleCount += count;
	}

	public class Canvas : Behaviour { }
	public class MeshRenderer : Behaviour { }
	public class Texture : Object { }
	public class Sprite : Object { }

	public static class GUI
	{
		// What was drawn this frame.
		public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)> ();
		public static void DrawTexture (Rect position, Texture image) => drawn.Add ((position, image));
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory, so values are lost when the process ends; Unity writes them to
		/// disk.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => values[key] = value;
		public static void DeleteAll () => values.Clear ();
	}

	public static class Application
	{
		public static int targetFrameRate;
		// Takes effect at the end of the frame.
		public static void LoadLevel (int index) => Engine.nextScene = Engine.scenes[index];
	}

	public static class Resources
	{
		public static Object Load (string path) => Engine.Load (path);
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class HideInInspectorAttribute : Attribute { }
}
