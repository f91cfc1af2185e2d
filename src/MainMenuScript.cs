/*
 * Builds and pages the main menu's grid of painting thumbnails. Start places 30 items into three
 * page containers of ten, each laid out in rows of 3, 4 and 3. It gives each item a painting index
 * from its slot and Player.Instance.lastParity. Dragging on the scroll collider or a frame moves
 * itemsRoot sideways, and on release the menu either snaps back or calls PerformScroll.
 * PerformScroll slides one page, moves the container that left view to the far end, and shifts its
 * items' indexes by 10. Clicking an item opens its painting through the Loader scene, or shows a
 * popup for locked items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuScript : MonoBehaviour 
{
	[SerializeField] private GameObject itemsRoot;
	[SerializeField] private GameObject itemPrefab;
	[SerializeField] private BoxCollider scrollCollider;

	private Vector3 itemNativeSize = Vector3.zero;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 lastPosition = Vector3.zero;
	private Vector3 firstPressPos;
	private Vector3 secondPressPos;
	private Vector2 currentSwipe;
	private bool isScrollingInProgress = false;
	private bool isPagingStarted = false;
	private Vector3 initialPosition;
	private float offset;

	private int currentPage = 1;
	private int maxItemsCount = 20;

	// Use this for initialization
	void Start () 
	{	
		// Frame styles repeat in this cycle of ten, one entry per item.
		int[] frameTypes = new int[]{0, 1, 2, 3, 2, 0, 3, 1, 3, 1};

		int columnIndex = 0;
		int rowIndex = 0;
		float absoluteOffset = 0.0f;
		int numForOffset = 0;
		int frameTypeIndex = 0;
		int itemsSpawned = 0;
		int pageIndex = 0;

		for (int i=0; i<30;i++) 
		{
			GameObject item = Instantiate(itemPrefab) as GameObject;
			MenuItemScript script = item.GetComponent<MenuItemScript>();
			tk2dSprite itemFrame = script.frame;
			if(itemNativeSize == Vector3.zero)
			{
				itemNativeSize = itemFrame.CurrentSprite.GetUntrimmedBounds().size;
				// startPosition is still zero here, so the first page begins 6.5 item widths left
				// of the root's origin; each page is 6.5 widths wide.
				startPosition = new Vector3(startPosition.x - itemNativeSize.x * 6.5f, 
				                            startPosition.y);
				lastPosition = new Vector3(startPosition.x + itemNativeSize.x / 2.0f, startPosition.y);
			}

			int toSetPortraitIndex = i;
			// itemsSpawned wraps at 20, so the pages get slots 0-9, 10-19, 0-9. With lastParity 1
			// their indexes are 10-19, 0-9, 10-19; with lastParity 0 they are 0-9, 10-19, 0-9.
			if(itemsSpawned < 10)
			{
				item.transform.parent = itemsRoot.transform.GetChild(pageIndex);
				script.index = itemsSpawned + 10 * Player.Instance.lastParity;
				toSetPortraitIndex = script.index;
			}
			else if(itemsSpawned >= 10 && itemsSpawned < 20)
			{
				item.transform.parent = itemsRoot.transform.GetChild(pageIndex);
				script.index = itemsSpawned - 10 * Player.Instance.lastParity;
				toSetPortraitIndex = script.index;
			}	
			itemsSpawned++;
			if(itemsSpawned > maxItemsCount - 1)
			{
				itemsSpawned = 0;
			}

			if((i + 1) % 10 == 0) 
			{
				pageIndex++;
			}

			item.transform.localPosition = new Vector3(lastPosition.x + itemNativeSize.x * 1.1f * columnIndex, 
			                                     lastPosition.y);
			script.frame.SetSprite("main_menu_frame_" + frameTypes[frameTypeIndex]);
			script.frame.GetComponent<tk2dUIItem>().OnClickUIItem += MenuItemClicked;
			// The portrait name ends in a two-digit index, for example index 7 gives
			// "main_menu_item_07"; PerformScroll relies on this.
			script.portrait.SetSprite("main_menu_item_" +  toSetPortraitIndex.ToString("D2"));
			script.CheckLocker();
			columnIndex ++;
			frameTypeIndex++;
			if(frameTypeIndex > 9)
				frameTypeIndex = 0;

			if(rowIndex == 0)
			{
				// The first row ends after 3 items, at i - numForOffset = 2, and the next row
				// starts half a width further left.
				if((i - numForOffset) % 2 == 0 && i - numForOffset != 0)
				{
					lastPosition = new Vector3(startPosition.x + absoluteOffset, lastPosition.y - itemNativeSize.y * 1.1f);
					columnIndex = 0;
					rowIndex ++;
				}
			}
			else if(rowIndex == 1)
			{
				// The second row holds 4 items and ends at i - numForOffset = 6.
				if((i - numForOffset) % 6 == 0)
				{
					lastPosition = new Vector3(startPosition.x + itemNativeSize.x / 2.0f + absoluteOffset, lastPosition.y - itemNativeSize.y * 1.1f);
					columnIndex = 0;
					rowIndex ++;
				}
			}
			else if(rowIndex == 2)
			{
				// The third row ends at i - numForOffset = 9. The layout then moves one page
				// right, and numForOffset advances by 10 so the same row tests hold for the next
				// page.
				if((i - numForOffset) % 9 == 0)
				{
					absoluteOffset += itemNativeSize.x * 6.5f;
					numForOffset += 10;
					lastPosition = new Vector3(startPosition.x + itemNativeSize.x / 2.0f + absoluteOffset, startPosition.y);
					columnIndex = 0;
					rowIndex = 0;
				}
			}
		}

		// The resting position that drags and scrolls measure from.
		initialPosition = itemsRoot.transform.position;
	}

	IEnumerator MoveObject(Vector3 startPosition, Vector3 endPosition, float animationTime)
	{
		isScrollingInProgress = true;		
		float t = 0.0f;
		while(t < 1.0f)
		{
			yield return null;
			t += Time.deltaTime / animationTime;
			itemsRoot.transform.position = Vector3.Lerp(startPosition, endPosition, t);
		}
		itemsRoot.transform.position = endPosition;
		// Updating the resting position here lets the next drag or button scroll start from the
		// settled page.
		initialPosition = itemsRoot.transform.position;
		isScrollingInProgress = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			// New presses are ignored while a slide animates.
			if(isScrollingInProgress)
				return;

			Vector3 touchPoint = Input.mousePosition;
			Ray castPoint = Camera.main.ScreenPointToRay(touchPoint);
			RaycastHit hit;
			if(Physics.Raycast(castPoint, out hit))
			{
				if(hit.collider.name == "ScrollCollider" || hit.collider.name == "Frame")
				{
					firstPressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					isPagingStarted = true;
					initialPosition = itemsRoot.transform.position;
				}
			}
		}

		if (isPagingStarted)
		{
			secondPressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The root follows the pointer's world x change since the last frame.
			itemsRoot.transform.position = new Vector3(itemsRoot.transform.position.x + (secondPressPos.x -firstPressPos.x), itemsRoot.transform.position.y);
			firstPressPos = secondPressPos;
		}
		
		//Mouse finger lifted
		if (Input.GetMouseButtonUp(0) && isPagingStarted)
		{
			isPagingStarted = false;
			// A positive offset means the content was dragged left, which PerformScroll treats as
			// forward. Drags shorter than 0.57 world units snap back in 0.5 seconds.
			offset = initialPosition.x - itemsRoot.transform.position.x;
			Vector3 nextPosition = Vector3.zero;
			if(Mathf.Abs(offset) >= 0.57f)
			{
				PerformScroll(offset);
			}
			else
			{
				nextPosition = new Vector3(initialPosition.x, initialPosition.y);
				StartCoroutine(MoveObject(itemsRoot.transform.position, nextPosition, 0.5f));
			}
		}

	}

	public void HomeButtonPressed()
	{
		Player.Instance.levelToLoadName = "StartPage";
		// The Loader scene reads levelToLoadName to know which scene to load next.
		Application.LoadLevel("Loader");
	}

	public void MenuItemClicked(tk2dUIItem item)
	{
		int index = item.GetComponentInParent<MenuItemScript>().index;
		// In the Free application type, indexes above 9 are locked and open the popup instead.
		if(Singleton<ExtrasKit>.Instance.applicationType == ApplicationType.Free && index > 9)
		{
			Debug.Log("Painting is locked");
			PopupManager.GetWndManager().OnHide += OnPopupHide;
			PopupManager.GetWndManager().ShowWnd("MathExcercises", true, false);
		}
		else
		{
			// The parity is saved so that, when the menu is rebuilt, the middle container holds
			// the group of the clicked painting.
			if(index > 9)
			{
				Player.Instance.lastParity = 0;
			}
			else
			{
				Player.Instance.lastParity = 1;
			}

			Player.Instance.paintingIndex = index;
			Player.Instance.levelToLoadName = "Painting";
			Application.LoadLevel("Loader");
		}
	}

	public void BackwardButtonPressed()
	{
		if(isScrollingInProgress)
			return;
		PerformScroll(-1.0f);
	}

	public void ForwardButtonPressed()
	{
		if(isScrollingInProgress)
			return;
		// The buttons pass only a sign; the amount of the offset is not used.
		PerformScroll(+1.0f);
	}

	public void PerformScroll(float offset)
	{
		bool isForwardScroll = true;
		Vector3 nextPosition = Vector3.zero;
		if(offset > 0)
		{
			//Forward 
			isForwardScroll = true;
			nextPosition = new Vector3(initialPosition.x - itemNativeSize.x * 6.5f, initialPosition.y);
		}
		else
		{
			//Backward
			isForwardScroll = false;
			nextPosition = new Vector3(initialPosition.x + itemNativeSize.x * 6.5f, initialPosition.y);
		}
		
		float distance = Vector3.Distance(itemsRoot.transform.position, nextPosition);
		float pageDistance = Vector3.Distance(initialPosition, nextPosition);
		// Time scales with the distance left, at 0.5 seconds per full page. A drag that already
		// covered 40% of a page leaves about 0.6 of it, or 0.3 seconds; button scrolls start at
		// rest and take 0.5 seconds.
		float animationTime =  distance * 0.5f / pageDistance;
		
		StartCoroutine(MoveObject(itemsRoot.transform.position, nextPosition, animationTime));
		
		int pageIndex;
		int delta;
		if(isForwardScroll)
		{
			pageIndex = 0;
			delta = 1;
		}
		else
		{
			pageIndex = 2;
			delta = -1;
		}
		// Forward moves the leftmost container (child 0) 19.5 widths right, which is three pages,
		// so it lands after the rightmost one. Backward moves child 2 left by the same amount.
		GameObject container = itemsRoot.transform.GetChild(pageIndex).gameObject;
		container.transform.position = new Vector3(container.transform.position.x + delta * itemNativeSize.x * 19.5f, container.transform.position.y); 
		
		int childrenCount = container.transform.childCount;
		for(int i=0; i<childrenCount; ++i)
		{
			GameObject item = container.transform.GetChild(i).gameObject;
			MenuItemScript script = item.GetComponent<MenuItemScript>();
			tk2dSprite itemPortrait = script.portrait;
			// The last two characters of the portrait name are the item's current two-digit index.
			string ending = itemPortrait.CurrentSprite.name.Substring(itemPortrait.CurrentSprite.name.Length - 2, 2);
			// Together with lastParity, currentPage decides the direction of the shift, so the
			// moved page switches between indexes 0-9 and 10-19. For example, with currentPage 1
			// and lastParity 1, a container holding 10-19 becomes 0-9, and the pages keep
			// alternating.
			if((currentPage % 2) == 0)
			{
				if(Player.Instance.lastParity == 1)
				{
					script.index += 10;
				}
				else
				{
					script.index -= 10;
				}
			}
			else
			{
				if(Player.Instance.lastParity == 1)
				{	
					script.index -= 10;
				}
				else
				{
					script.index += 10;
				}
			}
			itemPortrait.SetSprite(itemPortrait.CurrentSprite.name.Replace(ending, script.index.ToString("D2")));
			script.CheckLocker();
		}
		
		// Detaching and reattaching changes the sibling order: the moved container becomes the
		// last child going forward, or the first child going back, so children 0 to 2 stay in
		// left-to-right order.
		if(isForwardScroll)
		{
			currentPage ++;
			container.transform.parent = null;
			container.transform.parent = itemsRoot.transform;
		}
		else
		{
			currentPage --;
			Transform first = itemsRoot.transform.GetChild(0);
			Transform second = itemsRoot.transform.GetChild(1);
			first.parent = null;
			second.parent = null;
			first.parent = itemsRoot.transform;
			second.parent = itemsRoot.transform;
		}
		
		// currentPage only takes the values 0 and 1, so it flips on each scroll.
		if(currentPage > 1)
		{
			currentPage = 0;
		}
		else if(currentPage < 0)
		{
			currentPage = 1;
		}
	}
	
	private void OnPopupHide(bool result)
	{
		// The handler unsubscribes itself, so it runs once per popup.
		PopupManager.GetWndManager().OnHide -= OnPopupHide;
		if(result)
		{
			Singleton<ExtrasKit>.Instance.LogFlurryEvent("BuyButtonPressed");
			Analytics.gua.sendEventHit("ApplicationEvent", "BuyButtonPressed", null, 0);

			// Both application types open the same store page.
			switch(Singleton<ExtrasKit>.Instance.applicationType)
			{
				case ApplicationType.Free:
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanrirex.firstcoloringbook");
				}
				break;
				case ApplicationType.Full:
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.lanrirex.firstcoloringbook");
				}
				break;
			}
		}
	}
}
