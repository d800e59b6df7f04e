/*
 * Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI), not the engine itself:
 * only the members that the game's scripts call, and Engine, the frame loop that a host program
 * drives. There is no physics, rendering or sound output: contacts and animation events come from
 * the host by SendMessage, clips are names whose end effect the host may give, and a parent moves
 * its children without scaling or turning them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name { get; set; }
	internal bool destroyed;

	// As in Unity, a destroyed object compares equal to null.
	static bool Dead(Object o) => o is null || o.destroyed;
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var from = (GameObject)original;
		var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, active = from.active };
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.transform.localScale = from.transform.localScale;
		foreach (var c in from.components.Where(c => !(c is Transform))) {
			var clone = (Component)c.MemberwiseClone();
			clone.awoken = clone.started = false;
			copy.Attach(clone);
		}
		Engine.Wake(copy);
		return copy;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal bool kept, active = true;
	internal readonly List<Component> components = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name) {
		this.name = name;
		Attach(transform = new Transform());
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) {
		active = value;
		if (value) Engine.Wake(this);
	}

	public T AddComponent<T>() where T : Component, new() {
		var component = new T();
		Attach(component);
		if (!Engine.building) Engine.Wake(this);
		return component;
	}
	internal void Attach(Component component) {
		component.gameObject = this;
		components.Add(component);
		if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
	}
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

	// Calls the method on each script of this object that has one, with the value if it takes one.
	public void SendMessage(string methodName, object value = null) {
		foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(behaviour, methodName, value);
	}

	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

	public Animation animation => GetComponent<Animation>();
	public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
}

public class Component : Object {
	internal bool awoken, started;
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	public Animation animation => gameObject.animation;
	public ParticleSystem particleSystem => gameObject.particleSystem;
	// What the component would show or sound, for a host to print; empty where nothing.
	public override string ToString() => "";
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
}

public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation = new Quaternion { w = 1 };
	Transform parentTransform;

	public Vector3 position {
		get => parent is null ? localPosition : parent.position + localPosition;
		set => localPosition = parent is null ? value : value - parent.position;
	}
	// Keeps the world position, as Unity does.
	public Transform parent {
		get => parentTransform;
		set { var keep = position; parentTransform = value; position = keep; }
	}
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
}

public struct Quaternion {
	public float x, y, z, w;
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGB({0:0.##}, {1:0.##}, {2:0.##})", r, g, b);
}

public static class Mathf {
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	public static float Floor(float f) => MathF.Floor(f);
	public static float Round(float f) => MathF.Round(f);
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time {
	public static float timeScale = 1;
	public static float deltaTime;
	internal static double time, levelLoadTime;
	public static float timeSinceLevelLoad => (float)(time - levelLoadTime);
}

public enum KeyCode { Escape = 27 }

public static class Input {
	public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
	public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static void LoadLevel(string name) => Engine.pendingLevel = name;
}

public static class PlayerPrefs {
	public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
	public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
	public static float GetFloat(string key) => Engine.prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
	public static void SetInt(string key, int value) => Engine.SetPref(key, value);
	public static void SetFloat(string key, float value) => Engine.SetPref(key, value);
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class AudioSource : Behaviour {
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
	public override string ToString() => isPlaying ? "playing" : "";
}

public class AnimationState {
	public float speed = 1, normalizedTime;
}

public class Animation : Behaviour {
	public string clip, lastPlayed; // clip is the default clip's name; the clips are engine assets
	readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
	public void Play() => Play(clip);
	public void Play(string name) {
		lastPlayed = name;
		Engine.played.Add((gameObject, name));
	}
	public override string ToString() => lastPlayed == null ? "" : $"clip {lastPlayed} speed {this[lastPlayed].speed}";
}

public class Animator : Behaviour {
	public string state;
	public void Play(string stateName) {
		state = stateName;
		Engine.played.Add((gameObject, stateName));
	}
	public override string ToString() => state == null ? "" : "state " + state;
}

public class ParticleSystem : Component {
	public bool isPlaying { get; private set; }
	public void Play() => isPlaying = true;
	public override string ToString() => isPlaying ? "particles playing" : "";
}

public class TextMesh : Component {
	public string text = "";
	public Color color = new Color(1, 1, 1);
	public override string ToString() => $"text \"{text}\" colour {color}";
}

public class Sprite : Object { }

public class SpriteRenderer : Component {
	public Sprite sprite;
	public override string ToString() => sprite == null ? "" : "sprite " + sprite.name;
}

public class Rigidbody : Component {
	public Vector3 velocity;
	public override string ToString() => "velocity " + velocity;
}

public class Collider : Component { }

public class Collision {
	public GameObject gameObject { get; }
	public Collision(GameObject other) { gameObject = other; }
}

public class Camera : Behaviour {
	public float aspect = 1, orthographicSize = 5;
	public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	// For an orthographic camera: viewport (0,0) is the bottom left of its view, (1,1) the top right.
	public Vector3 ViewportToWorldPoint(Vector3 p) {
		var c = transform.position;
		return new Vector3(c.x + (2 * p.x - 1) * orthographicSize * aspect, c.y + (2 * p.y - 1) * orthographicSize, c.z + p.z);
	}
}

// The engine's part that Unity keeps to itself: scenes, the frame loop, input and stored prefs.
public static class Engine {
	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator steps;
		public double until;
		public int frame;
	}

	public static readonly List<GameObject> objects = new List<GameObject>();
	public static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();
	// End effects of clips and animator states, by name, run at the end of the frame they were played in.
	public static readonly Dictionary<string, Action<GameObject>> effects = new Dictionary<string, Action<GameObject>>();
	public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
	public static bool mouseDown;

	internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	internal static readonly List<GameObject> doomed = new List<GameObject>();
	internal static readonly List<(GameObject, string)> played = new List<(GameObject, string)>();
	internal static bool building;
	internal static string pendingLevel;
	static readonly List<Routine> routines = new List<Routine>();
	static string[] sceneNames;
	static Action[] sceneBuilders;
	static string prefsFile;
	static int frame;

	// Loads scene 0 and runs its first frame, at time 0, as a start of the game does. Objects of an
	// earlier start count as destroyed. With a prefs file, PlayerPrefs are read from it and written to it.
	public static void Start(string[] names, Action[] builders, string prefsPath) {
		doomed.AddRange(objects);
		Flush();
		played.Clear();
		prefs.Clear();
		Time.timeScale = 1;
		Time.time = 0;
		sceneNames = names;
		sceneBuilders = builders;
		prefsFile = prefsPath;
		if (prefsPath != null && File.Exists(prefsPath))
			foreach (var f in File.ReadAllLines(prefsPath).Select(l => l.Split('\t')))
				prefs[f[0]] = f[1] == "int" ? int.Parse(f[2]) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
		Load(0, false);
		Frame(0);
	}

	// Takes an object out of the scene, as a prefab asset that is only instantiated.
	public static GameObject Asset(GameObject go) {
		objects.Remove(go);
		behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, go));
		return go;
	}

	// One frame of the given seconds; input (mouse events, contacts) is delivered before Update.
	public static void Frame(float seconds, Action input = null) {
		frame++;
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		foreach (var b in behaviours.ToArray())
			if (Live(b) && !b.started) {
				b.started = true;
				if (Call(b, "Start") is IEnumerator steps) b.StartCoroutine(steps);
			}
		input?.Invoke();
		foreach (var b in behaviours.ToArray())
			if (Live(b) && b.started) Call(b, "Update");
		foreach (var r in routines.ToArray())
			if (r.frame < frame && Time.time >= r.until) {
				routines.Remove(r);
				Resume(r);
			}
		var now = played.ToArray();
		played.Clear();
		foreach (var (go, name) in now)
			if (!go.destroyed && effects.TryGetValue(name, out var effect)) effect(go);
		Flush();
		if (pendingLevel != null) {
			var level = Array.IndexOf(sceneNames, pendingLevel);
			pendingLevel = null;
			Load(level, true);
		}
		keysDown.Clear();
		keysUp.Clear();
		mouseDown = false;
	}

	static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

	// All of a scene's objects exist before any of their Awake runs.
	static void Load(int level, bool announce) {
		doomed.AddRange(objects.Where(o => !Root(o).kept));
		Flush();
		Application.loadedLevel = level;
		Time.levelLoadTime = Time.time;
		building = true;
		sceneBuilders[level]();
		building = false;
		foreach (var o in objects.ToArray()) Wake(o);
		if (announce)
			foreach (var o in objects.ToArray())
				if (o.activeInHierarchy) o.SendMessage("OnLevelWasLoaded", level);
		Flush();
	}

	static GameObject Root(GameObject o) => o.transform.parent is null ? o : Root(o.transform.parent.gameObject);
	static GameObject[] Children(GameObject go) => objects.Where(o => ReferenceEquals(o.transform.parent, go.transform)).ToArray();

	static void Flush() {
		foreach (var o in doomed.ToArray()) Kill(o);
		doomed.Clear();
		objects.RemoveAll(o => o.destroyed);
		behaviours.RemoveAll(b => b.destroyed);
		routines.RemoveAll(r => r.owner.destroyed);
	}

	static void Kill(GameObject o) {
		o.destroyed = true;
		foreach (var c in o.components) c.destroyed = true;
		foreach (var child in Children(o)) Kill(child);
	}

	// Awake, once, for the scripts of an active object and of its children.
	internal static void Wake(GameObject go) {
		if (!go.activeInHierarchy) return;
		foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
		foreach (var child in Children(go)) Wake(child);
	}

	// Runs a coroutine to its next yield; WaitForSeconds waits in scaled time.
	internal static void Resume(Routine r) {
		try {
			if (!r.steps.MoveNext()) return;
		} catch (Exception e) {
			Console.Error.WriteLine(e);
			return;
		}
		r.until = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
		r.frame = frame;
		routines.Add(r);
	}

	// Calls a script's message method, private ones too; an exception is logged, as Unity does.
	internal static object Call(MonoBehaviour b, string method, object value = null) {
		var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try {
			return m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(e.InnerException);
			return null;
		}
	}

	internal static void SetPref(string key, object value) {
		prefs[key] = value;
		if (prefsFile != null)
			File.WriteAllLines(prefsFile, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}
}
}

namespace UnityEngine.UI {
public class Image : Behaviour {
	public float fillAmount = 1;
	public override string ToString() => "fill " + fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
}
}
