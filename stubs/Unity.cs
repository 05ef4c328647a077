// Stand-in for the Unity engine (4.6): the parts of UnityEngine that the game's scripts call, and the frame
// loop (Engine) that a host drives in Unity's place. No renderer, sound device or physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

public class Object {
	public string name;

	/// <summary>
	/// Removes the object from the live list at once; Unity delays destruction until after the
	/// current frame's update loop.
	/// </summary>
	public static void Destroy(Object obj) {
		Engine.objects.Remove(obj as GameObject);
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> components = new();

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}
	public Renderer renderer => GetComponent<Renderer>();
	public Collider collider => GetComponent<Collider>();

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() where T : Component {
		return components.OfType<T>().FirstOrDefault();
	}
	/// <summary>
	/// A message that no script handles is silently ignored here; Unity's default SendMessage logs
	/// an error when nothing receives it.
	/// </summary>
	public void SendMessage(string methodName, object value = null) {
		foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) {
			m.Call(methodName, value);
		}
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	public AudioSource audio => gameObject.GetComponent<AudioSource>();
	public Collider collider => gameObject.collider;
}

public class Transform : Component {
	public Vector3 position;
	public Quaternion rotation = N.Quaternion.Identity;
	public Vector3 forward => rotation * new Vector3(0, 0, 1);
}

public class MonoBehaviour : Component {
	internal bool started;

	public void Invoke(string methodName, float time) {
		Engine.invokes.Add((this, methodName, Engine.frame + (int)Math.Round(time / Engine.step)));
	}
	internal void Call(string methodName, object value = null) {
		MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (m != null) {
			m.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null);
		}
	}
}

public class Collider : Component {
	public bool enabled = true;
}

public class WheelCollider : Collider {
	public float motorTorque, brakeTorque, steerAngle;
}

public class Rigidbody : Component {
	public Vector3 velocity;
}

public class Material {
	public Color color;
}

public class Renderer : Component {
	public Material[] materials = { new Material() };
}

public class AudioClip : Object {
}

public class AudioSource : Component {
	public float pitch = 1;

	public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
		Console.WriteLine("sound: " + clip.name + " at volume " + volume);
	}
}

public class Collision {
	public Collider collider;
	public Vector3 relativeVelocity;
}

public struct Vector2 {
	public float x, y;
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public float magnitude => ((N.Vector3)this).Length();
	public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
	public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	public static Vector3 operator *(Vector3 v, float f) => (N.Vector3)v * f;
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, t);
}

public struct Quaternion {
	N.Quaternion q;

	public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { q = q };
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a.q, b.q, t);
	public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	public static Color blue => new Color(0, 0, 1);
	public static Color cyan => new Color(0, 1, 1);
	public static Color grey => new Color(.5f, .5f, .5f);
	public static Color green => new Color(0, 1, 0);
	public static Color magenta => new Color(1, 0, 1);
	public static Color red => new Color(1, 0, 0);
	public static Color white => new Color(1, 1, 1);
	public static Color yellow => new Color(1, 1, 0);
}

public static class Random {
	/// <summary>
	/// Never returns max, since NextSingle stays below 1; Unity's float Range includes max.
	/// </summary>
	public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

/// <summary>
/// Values live only in memory for the process; Unity keeps PlayerPrefs on disk between runs.
/// </summary>
public static class PlayerPrefs {
	static Dictionary<string, int> prefs = new();

	public static int GetInt(string key, int defaultValue = 0) => prefs.GetValueOrDefault(key, defaultValue);
	public static void SetInt(string key, int value) { prefs[key] = value; }
	public static void DeleteAll() { prefs.Clear(); }
}

public enum KeyCode { Escape }

public struct Touch {
	public Vector2 position;
}

// The host sets the axes, the keys that went down this frame and the touches.
public static class Input {
	public static float horizontal, vertical;
	public static List<KeyCode> down = new();
	public static Touch[] touches = { };

	/// <summary>
	/// Any axis name other than "Horizontal" reads the vertical value; Unity throws for an axis
	/// that is not set up.
	/// </summary>
	public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : vertical;
	public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	public static int touchCount => touches.Length;
	public static Touch GetTouch(int index) => touches[index];
}

public static class Screen {
	public static int width, height;
}

public enum RuntimePlatform { Android, WindowsEditor }

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static RuntimePlatform platform;

	public static void LoadLevel(int index) { Engine.next = index; }
}

// Not Unity's API: its player loop, one fixed step a frame, over the live objects of the loaded level.
// build makes a level's objects when it is loaded.
public static class Engine {
	public const float step = 0.02f;
	public static int frame;
	public static Action<int> build;
	public static List<GameObject> objects = new();
	internal static List<(MonoBehaviour script, string method, int frame)> invokes = new();
	internal static int? next;

	public static void Frame() {
		foreach (MonoBehaviour m in Live().Where(m => !m.started)) {
			m.started = true;
			m.Call("Start");
		}
		foreach (MonoBehaviour m in Live()) {
			m.Call("FixedUpdate");
		}
		foreach (GameObject o in objects) {
			Rigidbody r = o.GetComponent<Rigidbody>();
			if (r != null) {
				o.transform.position = (N.Vector3)o.transform.position + r.velocity * step;
			}
		}
		foreach (MonoBehaviour m in Live()) {
			m.Call("Update");
		}
		Input.down.Clear();
		frame++;
		foreach (var i in invokes.Where(i => i.frame <= frame).ToArray()) {
			invokes.Remove(i);
			if (objects.Contains(i.script.gameObject)) {
				i.script.Call(i.method);
			}
		}
		if (next != null) {
			objects.Clear();
			invokes.Clear();
			Application.loadedLevel = next.Value;
			next = null;
			build(Application.loadedLevel);
		}
	}
	static IEnumerable<MonoBehaviour> Live() {
		foreach (GameObject o in objects.ToArray()) {
			foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray()) {
				if (objects.Contains(o)) {
					yield return m;
				}
			}
		}
	}
}

}

namespace UnityEngine.UI {

public class Text : Component {
	public string text = "";
	public Color color;
}

}
