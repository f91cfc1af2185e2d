// Stand-in for the engine (UnityEngine): the player loop the host drives. It calls Awake, Start and
// Update as the engine does, runs coroutines, copies prefabs and switches levels through the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double resumeAt;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static int frameCount;
		private static double time;
		private static string levelToLoad;
		private static AsyncOperation loading;
		private static string loadingName;

		/// <summary>The host's part: builds the named level's objects.</summary>
		public static Action<string> SceneBuilder;

		public static string loadedLevelName { get; private set; }

		public static IList<GameObject> Roots { get { return roots; } }

		/// <summary>Takes an object out of the scene so that it serves as a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isAsset = true;
			roots.Remove(go);
			return go;
		}

		/// <summary>Drops every object, level and coroutine, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToList())
			{
				MarkDestroyed(go);
			}
			roots.Clear();
			routines.Clear();
			levelToLoad = null;
			loading = null;
			loadedLevelName = null;
			time = 0;
			Resources.assets.Clear();
			Input.EndFrame();
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList())
			{
				roots.Remove(go);
				MarkDestroyed(go);
			}
			loadedLevelName = name;
			Console.WriteLine("[engine] level loaded: " + name);
			SceneBuilder(name);
		}

		internal static void RequestLevel(string name)
		{
			levelToLoad = name;
		}

		internal static AsyncOperation RequestLevelAsync(string name)
		{
			loading = new AsyncOperation();
			loadingName = name;
			return loading;
		}

		/// <summary>One frame: pending Starts, every Update, then the coroutines that are due.</summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			time += deltaTime;
			Time.deltaTime = deltaTime;

			List<MonoBehaviour> behaviours = ActiveBehaviours();
			// Unity also calls OnEnable before Start and calls LateUpdate after every Update, but
			// this stub calls neither.
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				if (Alive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.started))
			{
				if (Alive(b))
				{
					Call(b, "Update");
				}
			}

			foreach (Routine r in routines.ToList())
			{
				if (r.frame < frameCount && !(r.body.Current is WaitForEndOfFrame) && time + 1e-6 >= r.resumeAt)
				{
					Resume(r);
				}
			}
			foreach (Routine r in routines.Where(r => r.body.Current is WaitForEndOfFrame).ToList())
			{
				Resume(r);
			}

			if (loading != null && loading.allowSceneActivation)
			{
				loading.isDone = true;
				loading.progress = 1f;
				loading = null;
				LoadLevel(loadingName);
			}
			else if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
			Input.EndFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			routines.RemoveAll(r => r.owner == owner);
		}

		/// <summary>Coroutines end with their object, or when it is deactivated, as in the engine.</summary>
		private static void Resume(Routine r)
		{
			if (!routines.Contains(r))
			{
				return;
			}
			if (!Alive(r.owner) || !Run(r.body.MoveNext))
			{
				routines.Remove(r);
				return;
			}
			r.frame = frameCount;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.resumeAt = wait == null ? 0 : time + wait.seconds;
		}

		private static bool Alive(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in roots.ToList())
			{
				Collect(go, found);
			}
			return found;
		}

		private static void Collect(GameObject go, List<MonoBehaviour> found)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (Transform child in go.transform.children.ToList())
			{
				Collect(child.gameObject, found);
			}
		}

		/// <summary>Wakes every behaviour below an object that has become active and not woken yet.</summary>
		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				Awaken(child.gameObject);
			}
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		/// <summary>Calls a magic method, private or virtual, declared anywhere up the class chain.</summary>
		private static void Call(MonoBehaviour b, string method)
		{
			string key = b.GetType().FullName + "." + method;
			MethodInfo found;
			if (!magicMethods.TryGetValue(key, out found))
			{
				for (Type t = b.GetType(); t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				magicMethods[key] = found;
			}
			if (found != null)
			{
				Run(() => found.Invoke(b, null));
			}
		}

		private static readonly Dictionary<string, MethodInfo> magicMethods = new Dictionary<string, MethodInfo>();

		private static T Run<T>(Func<T> call)
		{
			try
			{
				return call();
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown by a script method escapes Step here and skips the rest of
				// the frame, while Unity logs it and goes on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Copies the whole hierarchy with its components; serialized fields that point inside the
		/// original point at the copies.
		/// </summary>
		internal static Object Clone(Object original)
		{
			// Anything other than a GameObject or a Component fails this cast here, while Unity's
			// Instantiate can also copy other objects, such as a ScriptableObject.
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			Awaken(copy);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (!(parent is null))
			{
				copy.transform.parent = parent;
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Skip(1))
			{
				map[c] = copy.AddRaw(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!(obj is null))
			{
				return map.ContainsKey(obj) ? map[obj] : obj;
			}
			IList list = value as IList;
			if (list == null)
			{
				// Instances of plain serializable classes are shared with the original here, not
				// copied as Unity copies them.
				return value;
			}
			IList copy = list is Array ? Array.CreateInstance(list.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(list.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (list is Array)
				{
					copy[i] = CopyValue(list[i], map);
				}
				else
				{
					copy.Add(CopyValue(list[i], map));
				}
			}
			return copy;
		}
	}
}
