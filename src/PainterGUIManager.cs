/*
 * Runs the painting screen. Start picks the magic icon, background and animal prefab from the
 * Player singleton's current painting and magic type, then highlights the starting colour and
 * tool. The click handlers keep two separate highlight groups: one for colours and the eraser, one
 * for the brush and fill tools. Each handler writes the choice back to Player and, for tools,
 * tells the animal's PaintedObject how to prefill its parts. The gallery button captures the
 * centred background area as a PNG. It then hands the PNG to the Android gallery, numbering files
 * with a counter kept in PlayerPrefs.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime;

public class PainterGUIManager : MonoBehaviour
{
	#region Interface
	/// <summary>
	/// Its nativeResolutionHeight is compared with Screen.height to turn sprite texels into real
	/// screen pixels for the capture.
	/// </summary>
	[SerializeField] private tk2dCamera 				mainCamera = null;
    /// <summary>
    /// These objects are hidden for the one render used by the capture, so they are left out of the
    /// saved picture.
    /// </summary>
    [SerializeField] private List<GameObject> 			scotchTapes;
	[SerializeField] private tk2dSprite 				shadowSprite;
	[SerializeField] private tk2dSprite					background;
	[SerializeField] private tk2dSprite					magicTypeIcon;
	[SerializeField] private GameObject					blocker;
	[SerializeField] private tk2dUIItem					defaultClickedItem;
	/// <summary>
	/// Holds the selected tool in the brush/fill group. Its inspector value is the tool shown as
	/// selected at start, and the click handlers then replace it.
	/// </summary>
	[SerializeField] private tk2dUIItem					previousClickedTool;
    #endregion

    [SerializeField] private Transform 					animalRoot;
	[SerializeField] private List<GameObject> 			animals;
	private GameObject									animalObject;

	/// <summary>
	/// Holds the selected button in the colour/eraser group. It starts as defaultClickedItem, and
	/// the highlight moves from this button to the newly clicked one.
	/// </summary>
	private tk2dUIItem 									previousClickedItem;

	private void Start()
	{
		switch(Player.Instance.CurrMagicType)
		{
		case MagicType.kMagic_Stars:
			magicTypeIcon.SetSprite("bt_magic_star");
			break;
		case MagicType.kMagic_Hearts:
			magicTypeIcon.SetSprite("bt_magic_heart");
			break;
		case MagicType.kMagic_Flowers:
			magicTypeIcon.SetSprite("bt_magic_flower");
			break;
		}
		
		string collectionPath = string.Empty;
		string backgroundName = string.Empty;

		// Indexes 0 to 19 map to six backgrounds spread over two atlases, and several paintings
		// share one background. For example, 3, 4, 7 and 8 all use "4_forest".
		switch(Player.Instance.paintingIndex)
		{
		case 0:
		case 11:
		case 12:
			collectionPath = "Painting/Backgrounds/Backrgound_01_Atlas Data/Backrgound_01_Atlas";
			backgroundName = "1_africa";
			break;
		case 1:
		case 10:
		case 15:
			collectionPath = "Painting/Backgrounds/Backrgound_01_Atlas Data/Backrgound_01_Atlas";
			backgroundName = "2_home";
			break;
		case 2:
		case 6:
		case 13:
			collectionPath = "Painting/Backgrounds/Backrgound_01_Atlas Data/Backrgound_01_Atlas";
			backgroundName = "3_farm";
			break;
		case 3:
		case 4:
		case 7:
		case 8:
			collectionPath = "Painting/Backgrounds/Backrgound_01_Atlas Data/Backrgound_01_Atlas";
			backgroundName = "4_forest";
			break;
		case 5:
		case 9:
		case 14:
		case 18:
			collectionPath = "Painting/Backgrounds/Backrgound_02_Atlas Data/Backrgound_02_Atlas";
			backgroundName = "6_insects";
			break;
		case 16:
		case 17:
		case 19:
			collectionPath = "Painting/Backgrounds/Backrgound_02_Atlas Data/Backrgound_02_Atlas";
			backgroundName = "18_sea";
			break;
		}

		// The atlas is loaded from Resources by path, and the sprite is then chosen inside it by
		// name.
		tk2dSpriteCollectionData spriteCollection = (tk2dSpriteCollectionData) Resources.Load (collectionPath, typeof(tk2dSpriteCollectionData)); 
		background.SetSprite (spriteCollection, backgroundName);

		// The animals list is indexed by the same paintingIndex, so it needs an entry for every
		// painting. The copy is parented at the root's origin and receives the shared shadow
		// sprite.
		animalObject = Instantiate(animals[Player.Instance.paintingIndex]) as GameObject;
		animalObject.transform.parent = animalRoot;
		animalObject.transform.localPosition = Vector3.zero;
		animalObject.GetComponent<PaintedObject>().shadowSprite = shadowSprite;

		previousClickedItem = defaultClickedItem;

		// This green tint marks the selected button. Unselected buttons are set back to white.
		previousClickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);

		previousClickedTool.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
	}

	public void OnGallery_Click()
	{
		StartCoroutine(MakeScreenshot());
	}

	IEnumerator MakeScreenshot()
	{
		// ReadPixels needs the frame to be fully rendered, so the capture waits for the end of the
		// frame first.
		yield return new WaitForEndOfFrame();

		tk2dSpriteDefinition def = background.CurrentSprite;
		
		// The second entry of the untrimmed bounds is the sprite's full size in world units, with
		// any trimming ignored.
		Vector3 dims = def.untrimmedBoundsData[1];
		float multiplier = (float)mainCamera.nativeResolutionHeight / Screen.height;
		// Example: a width of 10.24 units with a texel size of 0.01 gives 1024 texels. With a
		// native height of 768 on a 1536-pixel screen, the multiplier is 0.5, so the width becomes
		// 2048 screen pixels.
		Vector2 itemSize = new Vector2( dims.x / def.texelSize.x / multiplier, dims.y / def.texelSize.y / multiplier);
		
		int width = (int)itemSize.x;
		int height = (int)itemSize.y;
		// The background is assumed to be centred on screen. On a 2560-pixel-wide screen, a
		// 2048-pixel area starts at x = 256.
		int startX = (int)((Screen.width - itemSize.x)/2.0f);
		int startY = (int)((Screen.height - itemSize.y)/2.0f);
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		Rect rect = new Rect(startX, startY, width, height);
		
		for (int i=0; i<scotchTapes.Count; ++i)
			scotchTapes[i].SetActive(false);

        // The camera is rendered again after the tapes are hidden, so the pixels read next show
        // the picture without them.
        Camera.main.Render();

		// This copies the centred rect into the texture at its origin, and Apply uploads the copy
		// before EncodeToPNG runs.
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();

		for (int i=0; i<scotchTapes.Count; ++i)
			scotchTapes[i].SetActive(true);

		EtceteraAndroid.showProgressDialog("", "");

		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		
		// GetInt returns 0 when the key is missing. Negative values are clamped to 0.
		int coloredAnimalIndex = PlayerPrefs.GetInt("ColoredAnimalIndex");
		if (coloredAnimalIndex < 0)
			coloredAnimalIndex = 0;

		string filename = "/FirstColoringBook_" + coloredAnimalIndex + ".png";


		File.WriteAllBytes(Application.persistentDataPath + filename, bytes);

		// The file is first written under persistentDataPath and then passed by path to the
		// gallery save.
		bool didSave = EtceteraAndroid.saveImageToGallery(Application.persistentDataPath + filename, "FirstColoringBook_" + coloredAnimalIndex);
		Debug.Log("did save to gallery: "+didSave);

		// The counter only advances on a successful gallery save. After a failure, the next
		// capture reuses and overwrites the same file name.
		if (didSave)
		{
			coloredAnimalIndex++;
			PlayerPrefs.SetInt("ColoredAnimalIndex", coloredAnimalIndex);
		}

		EtceteraAndroid.hideProgressDialog();
	}
	
	/// <summary>
	/// Captures the whole screen at the end of the frame and writes it as a fixed-name PNG under
	/// persistentDataPath. It then passes that path to completionHandler, which must not be null.
	/// </summary>
	IEnumerator saveScreenshotToSDCard(Action<string> completionHandler)
	{
		yield return new WaitForEndOfFrame();
		
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		var path = Path.Combine(Application.persistentDataPath, "myImage.png");
		File.WriteAllBytes(path, bytes);
		
		// Tell the caller the path
		completionHandler(path);
	}
	
	public void OnBack_Click()
	{
		// Tool and colour are reset to fill and white. levelToLoadName is stored before the Loader
		// scene is loaded.
		Player.Instance.SetCurrItemType(ItemType.kItem_Fill);
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_White;
		
		Player.Instance.levelToLoadName = "MainMenu";
		Application.LoadLevel("Loader");
	}
		
	public void OnMagic_Click()
	{
		// Steps through the three magic values as integers: 0 to 1 to 2, then back to 0. The icon
		// is updated before the new value is stored.
		int magicType = (int) Player.Instance.CurrMagicType;
		magicType += 1;

		if (magicType > 2)
			magicType = 0;

		switch(magicType)
		{
		case 0:
			magicTypeIcon.SetSprite("bt_magic_star");
			break;
		case 1:
			magicTypeIcon.SetSprite("bt_magic_heart");
			break;
		case 2:
			magicTypeIcon.SetSprite("bt_magic_flower");
			break;
		}

		Player.Instance.CurrMagicType = (MagicType) magicType;
	}
	
	public void OnBrush_Click(tk2dUIItem clickedTool)
	{
		// Moves the highlight within the tool group only, so the colour selection is left as it
		// is.
		if (previousClickedTool != clickedTool)
		{
			previousClickedTool.GetComponent<tk2dSprite>().color = Color.white;
			clickedTool.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedTool = clickedTool;
		}

		// The eraser sets the magic colour index. Choosing a painting tool while it is active
		// switches to white and moves the colour highlight back to defaultClickedItem.
		if (Player.Instance.BrushColorIndex == (int) BrushColor.kColor_Magic)
			OnColor04_Click(defaultClickedItem);

		Player.Instance.SetCurrItemType(ItemType.kItem_Brush);
		// Passes true for the brush, while the fill handler passes false. PaintedObject uses this
		// flag to prefill the animal's parts differently per tool.
		animalObject.GetComponent<PaintedObject>().PrefillAnimalParts(true);
	}
	
	public void OnFill_Click(tk2dUIItem clickedTool)
	{
		if (previousClickedTool != clickedTool)
		{
			previousClickedTool.GetComponent<tk2dSprite>().color = Color.white;
			clickedTool.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedTool = clickedTool;
		}

		if (Player.Instance.BrushColorIndex == (int) BrushColor.kColor_Magic)
			OnColor04_Click(defaultClickedItem);

        Player.Instance.SetCurrItemType(ItemType.kItem_Fill);
		animalObject.GetComponent<PaintedObject>().PrefillAnimalParts(false);
	}
	
	/// <summary>
	/// The eraser shares the colour highlight group, so choosing it removes the highlight from the
	/// current colour.
	/// </summary>
	public void OnEraser_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

        Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Magic;
	}

	public void OnHelp_Click()
	{
		StartCoroutine(ShowFullPicture());
	}

	/// <summary>
	/// The blocker is shown together with the full picture for two seconds, then both are hidden
	/// again.
	/// </summary>
	IEnumerator ShowFullPicture()
	{
		blocker.SetActive(true);
		animalObject.GetComponent<PaintedObject>().fullPicture.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		blocker.SetActive(false);
		animalObject.GetComponent<PaintedObject>().fullPicture.SetActive(false);
	}
	
	/// <summary>
	/// The twelve colour handlers all follow the same steps. Each moves the colour-group highlight
	/// to its button and stores one BrushColor value in Player.
	/// </summary>
	public void OnColor01_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Pink;
	}

	public void OnColor02_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_SkyBlue;
	}

	public void OnColor03_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Yellow;
	}

	public void OnColor04_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_White;
	}

	public void OnColor05_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Purple;
	}

	public void OnColor06_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Blue;
	}

	public void OnColor07_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_GreenBlue;
	}
	
	public void OnColor08_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}		

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_GrayBlue;
	}
	
	public void OnColor09_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Orange;
	}
	
	public void OnColor10_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}

		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Green;
	}
	
	public void OnColor11_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Brown;
	}
	
	public void OnColor12_Click(tk2dUIItem clickedItem)
	{
		if (previousClickedItem != clickedItem)
		{
			previousClickedItem.GetComponent<tk2dSprite>().color = Color.white;
			clickedItem.GetComponent<tk2dSprite>().color = new Color(133/255.0f, 215/255.0f, 51/255.0f, 1.0f);
			previousClickedItem = clickedItem;
		}
		
		Player.Instance.BrushColorIndex = (int) BrushColor.kColor_Irish;
	}
}
