// Stand-in for the engine's GameObject, Component, Behaviour and MonoBehaviour: components, tags, activation
// as in the 3.x engine (`active` is the object's own flag, SetActiveRecursively sets the whole hierarchy),
// the lifecycle messages (Awake, OnEnable, Start, Update, ..., OnDisable, OnDestroy), SendMessage and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool ownActive = true, asset;
		Transform t;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			t = new Transform();
			Attach(t);
		}

		internal bool InScene { get { return !asset && !destroyed; } }
		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }

		/// The object's own flag (3.x): children keep theirs.
		public bool active
		{
			get { return ownActive; }
			set
			{
				if (ownActive == value) return;
				ownActive = value;
				foreach (var c in components.ToArray())
				{
					if (!value && c is MonoBehaviour mb) Engine.StopCoroutines(mb);
					c.Refresh();
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in t.children.ToArray()) child.go.SetActiveRecursively(state);
		}

		/// The game calls it on a trail object; taken as SetActiveRecursively, so the trail's parts follow.
		public void SetActive(bool value) { SetActiveRecursively(value); }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			c.Refresh();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// Calls the method (public or not, with no parameter or one) on every script of an active object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || !ownActive) return;
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.Call(methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (var go in Engine.objects)
			{
				if (!go.InScene || !go.ownActive || go.name != path[0]) continue;
				if (path.Length > 1 && go.t.parent != null) continue;
				Transform found = path.Length == 1 ? go.t : go.t.Find(string.Join("/", path, 1, path.Length - 1));
				if (found != null && found.go.ownActive) return found.go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => go.InScene && go.ownActive && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, live;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

		internal virtual bool isEnabled { get { return true; } }

		/// Brings the lifecycle up to date: Awake the first time the object is active (after the scene
		/// builder when one runs), then OnEnable/OnDisable as "active and enabled" changes. Assets get none.
		internal void Refresh()
		{
			if (destroyed || go.asset) return;
			if (go.ownActive && !awoken)
			{
				if (Engine.building) return;
				awoken = true;
				Hook("Awake");
				if (destroyed) return;
			}
			SetLive(awoken && go.ownActive && isEnabled);
		}

		internal void SetLive(bool value)
		{
			if (live == value) return;
			live = value;
			Hook(value ? "OnEnable" : "OnDisable");
		}

		internal virtual void Hook(string message) { }
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				on = value;
				if (go != null) Refresh();
			}
		}

		internal override bool isEnabled { get { return on; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (methods.TryGetValue(key, out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
			return methods[key] = list.ToArray();
		}

		/// Calls the script's method of that name; a message (not a lifecycle call) may also reach a method
		/// with one parameter, which gets the value.
		internal bool Call(string name, object value, bool message)
		{
			var found = Find(GetType(), name);
			MethodInfo m = Array.Find(found, x => x.GetParameters().Length == (message && value != null ? 1 : 0));
			if (message) m = m ?? (found.Length > 0 ? found[0] : null);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
				object r = m.Invoke(this, ps.Length == 1 ? new[] { value } : null);
				if (r is IEnumerator e) StartCoroutine(e);
			}
			catch (Exception ex)
			{
				Engine.Report(ex is TargetInvocationException ? ex.InnerException : ex);
			}
			return true;
		}

		internal override void Hook(string message) { Call(message, null, false); }

		/// Runs the first step at once; a coroutine stops when its object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.ownActive || go.asset)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
	}
}
