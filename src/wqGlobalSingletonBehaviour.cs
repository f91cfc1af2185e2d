using UnityEngine;

/// <summary>
/// One instance kept across scenes; Instance makes its object when none has woken yet.
/// </summary>
public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : wqGlobalSingletonBehaviour<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}

	public virtual void Awake()
	{
		instance = (T)this;
		DontDestroyOnLoad(gameObject);
	}
}
