// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's scripts
// call, and a frame loop that the example drives. There is no renderer and no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute
	{
	}
	
	public class Object
	{
		public virtual string name { get; set; }
		
		/// <summary>
		/// Removes the object at once, with its children, where Unity delays destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Component component = obj as Component;
			if(component != null)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			GameObject.scene.Remove(gameObject);
			foreach(GameObject child in GameObject.scene.ToArray())
			{
				if(child.transform.parent == gameObject.transform)	Destroy(child);
			}
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public override string name { get { return gameObject.name; } }
		
		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		internal static List<IEnumerator> routines = new List<IEnumerator>();
		internal bool started;
		
		/// <summary>
		/// Coroutines sit in one shared list, so destroying the behaviour does not stop them,
		/// unlike Unity.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if(routine.MoveNext())	routines.Add(routine);
		}
		
		internal void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(info != null)	info.Invoke(this, null);
		}
	}
	
	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		private bool active = true;
		
		public Transform transform { get; private set; }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if(behaviour != null)	behaviour.Call("Awake");
			return component;
		}
		
		public T GetComponent<T>() where T : Component
		{
			foreach(Component component in components)
			{
				if(component is T)	return (T)component;
			}
			return null;
		}
		
		public void SetActive(bool value)
		{
			active = value;
		}
		
		public static GameObject Find(string name)
		{
			return scene.Find(o => o.name == name && o.activeInHierarchy);
		}
	}
	
	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		public Vector3 position
		{
			// Adds up local positions only, ignoring scale and rotation, unlike Unity's transform.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		
		public Transform FindChild(string name)
		{
			GameObject child = GameObject.scene.Find(o => o.transform.parent == this && o.name == name);
			return child == null ? null : child.transform;
		}
	}
	
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size;
	}
	
	// Looks down +z, one screen unit to one world unit.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Takes the first object with any Camera, where Unity wants the enabled camera
				// tagged MainCamera.
				GameObject camera = GameObject.scene.Find(o => o.GetComponent<Camera>() != null);
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}
		
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = new Vector3(position.x, position.y, transform.position.z) };
		}
	}
	
	public class TextMesh : Component
	{
		public string text;
	}
	
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		
		public static readonly Vector3 zero = new Vector3();
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}
	
	public struct Ray
	{
		public Vector3 origin;
	}
	
	public struct RaycastHit
	{
		public Collider collider;
	}
	
	public static class Physics
	{
		/// <summary>
		/// Tests a straight +z ray against each collider's x-y box only, unlike Unity's 3D shape
		/// tests.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach(GameObject o in GameObject.scene)
			{
				Collider collider = o.collider;
				Vector3 position = o.transform.position;
				float depth = position.z - ray.origin.z;
				if(collider == null || collider.enabled == false || o.activeInHierarchy == false || depth < 0 || depth > distance)	continue;
				if(Math.Abs(position.x - ray.origin.x) > collider.size.x / 2 || Math.Abs(position.y - ray.origin.y) > collider.size.y / 2)	continue;
				if(hit.collider == null || depth < hit.collider.transform.position.z - ray.origin.z)	hit.collider = collider;
			}
			return hit.collider != null;
		}
	}
	
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool pressed;
		internal static bool pressedBefore;
		
		/// <summary>
		/// The button number is ignored: every button shares one pressed state, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return pressed && !pressedBefore;
		}
		
		public static bool GetMouseButton(int button)
		{
			return pressed;
		}
		
		public static bool GetMouseButtonUp(int button)
		{
			return !pressed && pressedBefore;
		}
	}
	
	public static class Time
	{
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Fixed at 0.02, where Unity measures each frame; realtimeSinceStartup likewise only grows
		/// by this in RunFrame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}
	
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
		
		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
	
	public static class Application
	{
		public static string persistentDataPath;
		public static string loadedLevelName { get; private set; }
		
		/// <summary>
		/// Only clears objects and routines and records the name, building no level objects as
		/// Unity would.
		/// </summary>
		public static void LoadLevel(string name)
		{
			GameObject.scene.Clear();
			MonoBehaviour.routines.Clear();
			loadedLevelName = name;
			Debug.Log("Loaded " + name);
		}
		
		// For the example alone: one frame, then the coroutines started before it resume.
		public static void RunFrame()
		{
			Time.realtimeSinceStartup += Time.deltaTime;
			IEnumerator[] due = MonoBehaviour.routines.ToArray();
			foreach(GameObject o in GameObject.scene.ToArray())
			{
				foreach(Component component in o.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if(behaviour == null || behaviour.enabled == false || o.activeInHierarchy == false || GameObject.scene.Contains(o) == false)	continue;
					if(behaviour.started == false)	behaviour.Call("Start");
					behaviour.started = true;
					behaviour.Call("Update");
				}
			}
			foreach(IEnumerator routine in due)
			{
				if(MonoBehaviour.routines.Contains(routine) && routine.MoveNext() == false)	MonoBehaviour.routines.Remove(routine);
			}
			Input.pressedBefore = Input.pressed;
		}
	}
	
	public class AudioClip : Object
	{
	}
	
	public static class Resources
	{
		// No sound files ship: a blank clip of that name.
		public static Object Load(string path)
		{
			return new AudioClip { name = path };
		}
	}
	
	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Debug.Log("Sound " + clip.name);
		}
	}
}
