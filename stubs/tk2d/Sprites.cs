// Stand-in for 2D Toolkit (tk2d): sprites, text, camera and UI items. Art is a blank placeholder: a
// sprite takes any name it is given and is one world unit square at 100 texels a unit.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	/// <summary>Centre, then size, in world units.</summary>
	public Vector3[] untrimmedBoundsData = { Vector3.zero, new Vector3(1f, 1f, 0f) };
	public Vector2 texelSize = new Vector2(0.01f, 0.01f);

	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(untrimmedBoundsData[0], untrimmedBoundsData[1]);
	}
}

public class tk2dSpriteCollectionData : UnityEngine.Object
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private string spriteName;
	[SerializeField] private tk2dSpriteCollectionData collection;

	public Color color = Color.white;

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
	{
		collection = newCollection;
		spriteName = name;
	}

	public Bounds GetUntrimmedBounds()
	{
		return CurrentSprite.GetUntrimmedBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	/// <summary>Rebuilds the text's mesh; there is none to build here.</summary>
	public void Commit()
	{
	}
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionHeight = 768;
}

/// <summary>A button: the host presses and releases it; a release is a click.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnClickUIItem;

	public void Press()
	{
		if (OnDown != null)
		{
			OnDown();
		}
	}

	public void Release()
	{
		if (OnRelease != null)
		{
			OnRelease();
		}
		if (OnClickUIItem != null)
		{
			OnClickUIItem(this);
		}
	}
}

/// <summary>A slider from 0 to 1; OnScroll is raised when Value changes.</summary>
public class tk2dUIScrollbar : MonoBehaviour
{
	[SerializeField] private float value;

	public event Action<tk2dUIScrollbar> OnScroll;

	public float Value
	{
		get { return value; }
		set
		{
			float clamped = Math.Clamp(value, 0f, 1f);
			if (clamped != this.value)
			{
				this.value = clamped;
				if (OnScroll != null)
				{
					OnScroll(this);
				}
			}
		}
	}
}

namespace tk2dRuntime
{
	/// <summary>The scripts import this namespace and use nothing from it.</summary>
	public static class tk2dRuntimeNamespace
	{
	}
}
