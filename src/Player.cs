using UnityEngine;

/// <summary>
/// The session's state shared by every screen. The sleep timer and the two volumes are saved when
/// set and read back by Load.
/// </summary>
public class Player
{
	private static Player instance;

	public static Player Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new Player();
			}
			return instance;
		}
	}

	public string levelToLoadName;
	public int paintingIndex;
	/// <summary>
	/// 1 makes the menu's middle page show paintings 0-9, 0 shows 10-19.
	/// </summary>
	public int lastParity = 1;
	public float currentIdleTime;
	public bool isSleeping;

	public MagicType CurrMagicType { get; set; }
	public ItemType CurrItemType { get; private set; }
	public int BrushColorIndex { get; set; }

	/// <summary>
	/// Each setting's value until one is saved: the longest timer, full volume.
	/// </summary>
	private const float DefaultSetting = 1f;

	private float maxIdleTime = DefaultSetting;
	private float musicVolume = DefaultSetting;
	private float soundVolume = DefaultSetting;

	private Player()
	{
		CurrItemType = ItemType.kItem_Fill;
		BrushColorIndex = (int) BrushColor.kColor_White;
	}

	public void SetCurrItemType(ItemType itemType)
	{
		CurrItemType = itemType;
	}

	/// <summary>
	/// Hours of idle time before the hare falls asleep; 0 turns sleep off.
	/// </summary>
	public float MaxIdleTime
	{
		get { return maxIdleTime; }
		set
		{
			maxIdleTime = value;
			PlayerPrefs.SetFloat("MaxIdleTime", value);
		}
	}

	public float MusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			PlayerPrefs.SetFloat("MusicVolume", value);
		}
	}

	public float SoundVolume
	{
		get { return soundVolume; }
		set
		{
			soundVolume = value;
			PlayerPrefs.SetFloat("SoundVolume", value);
		}
	}

	public void Load()
	{
		maxIdleTime = PlayerPrefs.GetFloat("MaxIdleTime", DefaultSetting);
		musicVolume = PlayerPrefs.GetFloat("MusicVolume", DefaultSetting);
		soundVolume = PlayerPrefs.GetFloat("SoundVolume", DefaultSetting);
	}
}
