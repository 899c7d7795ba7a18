// Stand-in for the Unity engine (UnityEngine), which is the host of this code and is not to be had
// here: objects, components, the MonoBehaviour messages, coroutines and the frame loop that the host
// runs. Only what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which overloads == so that a destroyed object compares equal to null, this
	/// stub keeps reference equality, so a destroyed object still tests non-null.
	/// </summary>
	public class Object
	{
		public string name;
		static readonly List<Object> _pendingDestroy = new List<Object>();

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) => _pendingDestroy.Add(obj);

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go)
				go.DestroyTree();
			else if (obj is Component c && c.gameObject.components.Contains(c))
				c.DestroyComponent();
		}

		internal static void FlushDestroy()
		{
			var pending = _pendingDestroy.ToArray();
			_pendingDestroy.Clear();
			foreach (var obj in pending)
				DestroyImmediate(obj);
		}

		/// <summary>
		/// A fresh copy of a prefab (or of a live object) in the active scene: public fields are
		/// copied, references inside the copied hierarchy point at the copies, the rest is new.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = source.CloneTree(map);
			foreach (var pair in map)
			{
				if (pair.Key is Component component)
				{
					// Unity copies serialized fields, including private ones marked
					// SerializeField, and deep-copies lists and arrays; this stub copies every
					// public field, delegates included, and the original and the copy share the
					// same list or array.
					foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						object value = field.GetValue(component);
						field.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
					}
				}
			}
			copy.scene = SceneManager.GetActiveScene();
			copy.scene.roots.Add(copy);
			if (copy.activeSelf)
				copy.SendActivation(true);
			return (T)map[original];
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.scene.roots.Remove(go);
			go.scene = SceneManager.dontDestroyOnLoad;
			go.scene.roots.Add(go);
		}

		/// <summary>Active objects (and enabled components of them) in the loaded scenes.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return SceneManager.LiveObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>()
				.Where(o => !(o is Behaviour b) || b.isActiveAndEnabled).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		internal Scene scene;
		internal bool destroyed;

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);
		public Transform transform => (Transform)components[0];

		GameObject() { }

		/// <summary>Made while a scene is built it belongs to that scene; otherwise it is a prefab.</summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			// Unity puts an object made at runtime into the active scene and wakes it at once;
			// here one made outside a scene build has no scene and gets no messages until it is
			// instantiated.
			scene = SceneManager.building;
			scene?.roots.Add(this);
		}

		internal bool IsLive
		{
			get
			{
				var root = this;
				while (root.parent != null)
					root = root.parent;
				return !destroyed && root.scene != null && root.scene.isLoaded;
			}
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is Behaviour behaviour && IsLive && activeInHierarchy)
				behaviour.Activate();
			return component;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (IsLive && wasActive != activeInHierarchy)
				SendActivation(activeInHierarchy);
		}

		internal void SendActivation(bool active)
		{
			foreach (var behaviour in components.OfType<Behaviour>().ToArray())
			{
				if (active)
					behaviour.Activate();
				else
					behaviour.Deactivate(true);
			}
			foreach (var child in children.ToArray())
			{
				if (child.activeSelf)
					child.SendActivation(active);
			}
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject { name = name, activeSelf = activeSelf };
			map[this] = copy;
			foreach (var component in components)
			{
				var clone = (Component)Activator.CreateInstance(component.GetType());
				clone.gameObject = copy;
				if (component is Behaviour behaviour)
					((Behaviour)clone).enabledFlag = behaviour.enabledFlag;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (var child in children)
			{
				var childCopy = child.CloneTree(map);
				childCopy.parent = copy;
				copy.children.Add(childCopy);
			}
			return copy;
		}

		internal void DestroyTree()
		{
			if (destroyed)
				return;
			foreach (var child in children.ToArray())
				child.DestroyTree();
			foreach (var component in components.ToArray())
				component.DestroyComponent();
			destroyed = true;
			if (parent != null)
				parent.children.Remove(this);
			else
				scene?.roots.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual void DestroyComponent() => gameObject.components.Remove(this);
	}

	public class Transform : Component
	{
		public Vector3 localScale = Vector3.one;

		public void SetParent(Transform parent)
		{
			// A null parent, which Unity takes as a move to the scene root, is not handled by this
			// stub.
			var go = gameObject;
			if (go.parent != null)
				go.parent.children.Remove(go);
			else
				go.scene?.roots.Remove(go);
			go.scene = null;
			go.parent = parent.gameObject;
			parent.gameObject.children.Add(go);
		}

		/// <summary>
		/// Unity's Find also follows a path such as "a/b"; this stub only matches the name of a
		/// direct child.
		/// </summary>
		public Transform Find(string name) => gameObject.children.FirstOrDefault(c => c.name == name)?.transform;
	}

	/// <summary>Sends Unity's messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy).</summary>
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, started;
		public bool isActiveAndEnabled { get; private set; }

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				enabledFlag = value;
				if (gameObject.IsLive && gameObject.activeInHierarchy)
				{
					if (value)
						Activate();
					else
						Deactivate(false);
				}
			}
		}

		internal void Send(string message)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				// A Start that returns IEnumerator, which Unity runs as a coroutine, is only
				// invoked here, so its body never runs.
				method?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabledFlag && !isActiveAndEnabled && gameObject.components.Contains(this))
			{
				isActiveAndEnabled = true;
				Send("OnEnable");
			}
		}

		internal virtual void Deactivate(bool objectDeactivated)
		{
			if (isActiveAndEnabled)
			{
				isActiveAndEnabled = false;
				Send("OnDisable");
			}
		}

		internal override void DestroyComponent()
		{
			Deactivate(true);
			if (awoken)
				Send("OnDestroy");
			base.DestroyComponent();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public static void print(object message) => Debug.Log(message);

		/// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses to start a coroutine on an inactive object; this stub does not check.
			var coroutine = new Coroutine();
			coroutine.stack.Push(routine);
			_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine == null)
				return;
			coroutine.done = true;
			_coroutines.Remove(coroutine);
		}

		internal override void Deactivate(bool objectDeactivated)
		{
			base.Deactivate(objectDeactivated);
			// Coroutines stop with their object, not when only the component is disabled.
			if (objectDeactivated)
			{
				foreach (var coroutine in _coroutines.ToArray())
					StopCoroutine(coroutine);
			}
		}

		internal void RunCoroutines()
		{
			foreach (var coroutine in _coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.IsReady())
					Step(coroutine);
			}
		}

		void Step(Coroutine coroutine)
		{
			while (coroutine.stack.Count > 0 && !coroutine.done)
			{
				var top = coroutine.stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.Wait(top.Current);
				return;
			}
			StopCoroutine(coroutine);
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object _waitFor;
		int _frame;
		double _resumeAt;

		internal void Wait(object instruction)
		{
			_waitFor = instruction;
			_frame = Time.frameCount;
			_resumeAt = Time.timeAsDouble + (instruction is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal bool IsReady()
		{
			if (_waitFor is Coroutine other)
				return other.done;
			return Time.frameCount > _frame && Time.timeAsDouble + 1e-6 >= _resumeAt;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static double timeAsDouble { get; private set; }
		public static float time => (float)timeAsDouble;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			frameCount++;
			deltaTime = delta;
			timeAsDouble += delta;
		}
	}

	/// <summary>The host's entry point: one frame of the player loop.</summary>
	public static class PlayerLoop
	{
		/// <summary>
		/// Only Start and Update are sent; Unity's FixedUpdate and LateUpdate are never called
		/// here.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			SceneManager.ApplyPending();
			var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (var behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.isActiveAndEnabled)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (var behaviour in behaviours)
			{
				if (behaviour.isActiveAndEnabled)
					behaviour.Send("Update");
			}
			foreach (var behaviour in behaviours)
			{
				if (behaviour.gameObject.IsLive && behaviour.gameObject.activeInHierarchy)
					behaviour.RunCoroutines();
			}
			Input.EndFrame();
			Object.FlushDestroy();
		}
	}
}
