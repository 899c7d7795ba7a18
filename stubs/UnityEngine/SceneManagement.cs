// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the scenes made in the editor
// are built by the builders that the host registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public class Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get; internal set; }
		internal readonly List<GameObject> roots = new List<GameObject>();
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
		static readonly List<Scene> _scenes = new List<Scene>();
		static Scene _activeScene;
		static readonly List<Action> _pending = new List<Action>();
		internal static Scene building;
		internal static readonly Scene dontDestroyOnLoad = new Scene { name = "DontDestroyOnLoad", isLoaded = true };

		/// <summary>The host registers how each scene is built.</summary>
		public static void RegisterScene(string name, Action builder) => _builders[name] = builder;

		public static Scene GetActiveScene() => _activeScene;

		/// <summary>As in Unity, the scene is in place at the start of the next frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			// An unregistered name throws here at once, where Unity logs an error that the scene
			// cannot be loaded.
			var builder = _builders[sceneName];
			_pending.Add(() => Load(sceneName, builder, mode));
		}

		public static void UnloadSceneAsync(string sceneName)
		{
			var scene = _scenes.First(s => s.name == sceneName);
			_pending.Add(() => Unload(scene));
		}

		internal static void ApplyPending()
		{
			var pending = _pending.ToArray();
			_pending.Clear();
			foreach (var action in pending)
				action();
		}

		static void Load(string sceneName, Action builder, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var loaded in _scenes.ToArray())
					Unload(loaded);
			}
			var scene = new Scene { name = sceneName };
			building = scene;
			builder();
			building = null;
			_scenes.Add(scene);
			scene.isLoaded = true;
			if (_activeScene == null)
				_activeScene = scene;
			foreach (var root in scene.roots.ToArray())
			{
				if (root.activeSelf)
					root.SendActivation(true);
			}
			sceneLoaded?.Invoke(scene, mode);
		}

		static void Unload(Scene scene)
		{
			foreach (var root in scene.roots.ToArray())
				root.DestroyTree();
			scene.isLoaded = false;
			_scenes.Remove(scene);
			if (_activeScene == scene)
				_activeScene = _scenes.FirstOrDefault();
			sceneUnloaded?.Invoke(scene);
		}

		/// <summary>Every object in the loaded scenes, including those kept across loads.</summary>
		internal static List<GameObject> LiveObjects()
		{
			var all = new List<GameObject>();
			var pending = new Stack<GameObject>(_scenes.Append(dontDestroyOnLoad).SelectMany(s => s.roots).Reverse());
			while (pending.Count > 0)
			{
				var go = pending.Pop();
				all.Add(go);
				foreach (var child in Enumerable.Reverse(go.children))
					pending.Push(child);
			}
			return all;
		}
	}
}
