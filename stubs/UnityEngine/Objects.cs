// Stand-in for the engine (UnityEngine): objects, components and the transform hierarchy. No renderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool keepOnLoad;

		public virtual string name { get; set; }

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			// Destroy takes effect at once here, while Unity waits until the end of the frame. A
			// destroyed component also stays in its object's list, so GetComponent can still
			// return it, and it compares equal to null.
			if (obj is GameObject)
			{
				((GameObject)obj).transform.Detach();
				Engine.MarkDestroyed((GameObject)obj);
			}
			else if (!(obj is null))
			{
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			obj.keepOnLoad = true;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;

		public GameObject(string name)
		{
			this.name = name;
			AddRaw(typeof(Transform));
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active && !destroyed && (parent is null ? !isAsset : parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.Awaken(this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = AddRaw(type);
			Engine.Awaken(this);
			return component;
		}

		internal Component AddRaw(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>()
		{
			// This stub also searches inactive objects, while Unity's GetComponentInParent skips
			// them by default.
			for (Transform t = transform; !(t is null); t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}
	}

	/// <summary>
	/// Positions only: a child's world position is its parent's plus its local position.
	/// </summary>
	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation;

		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and makes this the parent's last child.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Detach();
				parentTransform = value;
				if (value is null)
				{
					Engine.roots.Add(gameObject);
				}
				else
				{
					value.children.Add(this);
				}
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		internal void Detach()
		{
			if (parentTransform is null)
			{
				Engine.roots.Remove(gameObject);
			}
			else
			{
				parentTransform.children.Remove(this);
			}
		}
	}

	/// <summary>
	/// There is no enabled flag here, so unlike Unity's Behaviour, a single script can't be
	/// switched off.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(System.Collections.IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// A level loading in the background: progress holds at 0.9 until allowSceneActivation.
	/// </summary>
	public class AsyncOperation
	{
		public float progress = 0.9f;
		public bool isDone;
		public bool allowSceneActivation = true;
	}
}
