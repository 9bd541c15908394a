// Stand-in for the engine: what the scripts and the host call. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;

	/// <summary>
	/// Copies only name and tag, giving an object with no components or children and no (Clone)
	/// suffix, where Unity clones the whole object.
	/// </summary>
	public static GameObject Instantiate(GameObject original) => new GameObject(original.name) { tag = original.tag };
	public static void DestroyImmediate(GameObject obj) => Destroy(obj);

	public static void Destroy(GameObject obj)
	{
		// Takes effect at once and sends no OnDestroy, where Unity destroys at the end of the
		// frame.
		obj.SetActive(false);
		GameObject.scene.Remove(obj);
	}
}

public class GameObject : Object
{
	internal static List<GameObject> scene = new();
	internal List<Component> components = new();
	public string tag;
	public Transform transform;
	public bool activeSelf { get; private set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);

	public GameObject(string name = "GameObject")
	{
		this.name = name;
		scene.Add(this);
		transform = AddComponent<Transform>();
	}

	public void SetActive(bool value)
	{
		if (value == activeSelf) return;
		activeSelf = value;
		Send(value ? "OnEnable" : "OnDisable");
		if (!value) Send("StopAllCoroutines");
	}

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		components.Add(component);
		if (component is MonoBehaviour script)
		{
			// Awake runs even on an inactive object here; Unity defers it until the object is
			// first activated.
			script.Call("Awake");
			if (activeInHierarchy) script.Call("OnEnable");
		}
		return component;
	}

	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

	// The engine only logs a missing receiver.
	public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName);

	internal void Send(string methodName)
	{
		foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) script.Call(methodName);
	}

	/// <summary>
	/// An undefined tag gives an empty array here, where Unity throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;

	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	internal const BindingFlags anyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	internal bool started;
	// Each coroutine, the name it was started by, and when it goes on.
	Dictionary<IEnumerator, (string name, double resumeAt)> coroutines = new();

	internal void Call(string methodName) => GetType().GetMethod(methodName, anyMember)?.Invoke(this, null);

	public void StartCoroutine(IEnumerator routine) => Step(routine, null);
	public void StartCoroutine(string methodName) => Step((IEnumerator)GetType().GetMethod(methodName, anyMember).Invoke(this, null), methodName);
	public void StopCoroutine(string methodName) => coroutines = coroutines.Where(c => c.Value.name != methodName).ToDictionary();
	public void StopAllCoroutines() => coroutines.Clear();

	// Runs a coroutine to its next yield: WaitForSeconds resumes it that much later, anything
	// else on the next frame.
	void Step(IEnumerator body, string name)
	{
		coroutines[body] = (name, 0);
		if (body.MoveNext() && coroutines.ContainsKey(body)) coroutines[body] = (name, Player.time + ((body.Current as WaitForSeconds)?.seconds ?? 0));
		else coroutines.Remove(body);
	}

	internal void StepCoroutines()
	{
		foreach (var (body, (name, resumeAt)) in coroutines.ToArray())
			if (coroutines.ContainsKey(body) && resumeAt <= Player.time + 1e-6) Step(body, name);
	}
}

// The host's side: the engine's player.
public static class Player
{
	internal static double time;

	// Runs .02 s frames for that many seconds; coroutines go on at a frame's start.
	public static void Run(float seconds)
	{
		for (int n = (int)Math.Round(seconds / .02f); n > 0; n--)
		{
			time += .02f;
			// Coroutines resume before Start and Update here, where Unity resumes yield-null
			// coroutines after Update; FixedUpdate also runs exactly once per frame instead of on
			// its own fixed step.
			foreach (MonoBehaviour script in Scripts()) script.StepCoroutines();
			foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start");
			}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour script in Scripts()) script.Call(message);
		}
	}

	static MonoBehaviour[] Scripts() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToArray();

	// Sets a field, private ones too, as loading a scene would.
	public static void SetField(object target, string field, object value) => target.GetType().GetField(field, MonoBehaviour.anyMember).SetValue(target, value);

	// Unloads the scene.
	public static void Clear()
	{
		foreach (GameObject obj in GameObject.scene.ToArray()) Object.Destroy(obj);
	}
}

public record struct Vector3(float x, float y, float z)
{
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

public record struct Color(float r, float g, float b, float a)
{
	public static Color white => new Color(1, 1, 1, 1);
	public static Color black => new Color(0, 0, 0, 1);
}

public static class Mathf
{
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random
{
	static System.Random random = new();

	public static float value => (float)random.NextDouble();
	public static int Range(int min, int max) => random.Next(min, max);
	public static float Range(float min, float max) => min + (max - min) * value;
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}

public record WaitForSeconds(float seconds);

public class WaitForEndOfFrame
{
}

public class SerializeField : Attribute
{
}

public enum SendMessageOptions
{
	RequireReceiver,
	DontRequireReceiver
}

public class Transform : Component
{
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	public Transform parent;

	// Scale and rotation do not enter it.
	public Vector3 position
	{
		get => parent == null ? localPosition : parent.position + localPosition;
		set => localPosition = parent == null ? value : value + new Vector3(-parent.position.x, -parent.position.y, -parent.position.z);
	}
}

public class Material
{
	Dictionary<string, Color> colors = new();

	public void SetColor(string name, Color color) => colors[name] = color;
	public Color GetColor(string name) => colors.GetValueOrDefault(name);
}

public class SpriteRenderer : Component
{
	public bool enabled = true, flipX;
	public Color color = Color.white;
	public Material sharedMaterial = new Material();
}

public class BoxCollider : Component
{
	public bool enabled = true;
	public Vector3 center;
}

public class Animator : Component
{
	Dictionary<string, object> parameters = new();

	public void SetInteger(string name, int value) => parameters[name] = value;
	public int GetInteger(string name) => (int)parameters.GetValueOrDefault(name, 0);
	public void SetBool(string name, bool value) => parameters[name] = value;
	public bool GetBool(string name) => (bool)parameters.GetValueOrDefault(name, false);

	// With no state machine to take it, a trigger stays set.
	public void SetTrigger(string name) => parameters[name] = true;
}

public class AudioClip : Object
{
	public AudioClip(string name) => this.name = name;
}

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public float pitch = 1;
	public bool isPlaying { get; private set; }

	/// <summary>
	/// isPlaying never turns false again here, where Unity clears it when the clip ends.
	/// </summary>
	public void Play() => isPlaying = true;
}
