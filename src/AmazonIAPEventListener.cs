/*
 * Connects the store's in-app purchase events to the game's buy list and coin balance. When
 * enabled in either of the two store builds, it finds the scroll list and subscribes handlers to
 * the manager's static events; when disabled, it unsubscribes them. When item data arrives, it
 * fills an empty list with rows sorted by price, and each row holds its sku so that a tap starts a
 * purchase. A successful purchase is mapped from its sku to a coin grant, then saved and announced
 * to the player. The list reference and the error flag are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders items by price, ascending, and puts null items before any non-null item; two nulls
/// compare equal.
/// </summary>
public class PriceComparer : IComparer<AmazonItem> {
	public int Compare(AmazonItem x, AmazonItem y) {
		if (x == null){
			if (y == null){
				//both x,y are null, co-equal: return 0
				return 0;
			}
			//x is null here, return -1
			return -1;
		}
		//x not null: if y is null, x>y, so return +ve 1
		if (y == null){
			return 1;
		}
		else{
			// When both items are non-null, the result is whatever the price field's own CompareTo
			// returns.
			return x.price.CompareTo(y.price);
		}
	}
}

public class AmazonIAPEventListener : MonoBehaviour
{
	public GameObject itemObj;
	/// <summary>
	/// Static, so every instance shares it; OnEnable assigns it before any handler is subscribed.
	/// </summary>
	static UIScrollList sl;
	static Dictionary<string, int> i;
	
	void OnEnable()
	{
		// Only the two store builds subscribe; other builds leave the events untouched.
		if(Global._currentVersion==Global.BuildVersion.AmazonDroidFree
				|| Global._currentVersion==Global.BuildVersion.AmazonDroidPaid)
		{
			sl = GameObject.Find("ScrollBuyList").GetComponent<UIScrollList>();
			// Resetting the flag here lets the network error popup appear once more after each
			// enable.
			show_connect_error_once = false;
			// These events are dispatched from AmazonIAPManager.cs -------------------------
			AmazonIAPManager.itemDataRequestFailedEvent		+= itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent	+= itemDataRequestFinishedEvent;
			
			AmazonIAPManager.purchaseFailedEvent			+= purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent		+= purchaseSuccessfulEvent;
			
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent		+= purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent	+= purchaseUpdatesRequestSuccessfulEvent;
			
			AmazonIAPManager.onSdkAvailableEvent			+= onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent		+= onGetUserIdResponseEvent;
		}
	}
	
	
	void OnDisable()
	{
		// Runs for every build; removing a handler that was never added does nothing for C#
		// events, so the non-store builds are unaffected.
		AmazonIAPManager.itemDataRequestFailedEvent		-= itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent	-= itemDataRequestFinishedEvent;
		
		AmazonIAPManager.purchaseFailedEvent			-= purchaseFailedEvent;
		AmazonIAPManager.purchaseSuccessfulEvent		-= purchaseSuccessfulEvent;
		
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent		-= purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent	-= purchaseUpdatesRequestSuccessfulEvent;
		
		AmazonIAPManager.onSdkAvailableEvent			-= onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent		-= onGetUserIdResponseEvent;
	}
	
	/// <summary>
	/// Limits the connection error popup to a single showing until the next OnEnable resets the
	/// flag.
	/// </summary>
	static bool show_connect_error_once = false;
	
	private void itemDataRequestFailedEvent()
	{
		Debug.Log("itemDataRequestFailedEvent");
		if (!show_connect_error_once)
		{
			Popup.Message("Unable to connect to network.  Please check your network connectivity, ID and/or password.");
			show_connect_error_once = true;
		}
	}

	private void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
	{
		Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
			
		// Rows are built only while the list is empty, so repeated item requests (the menu button
		// sends one on each toggle in the store builds) don't add duplicate rows.
		if(sl.Count <= 0)
		{
			if(availableItems.Count>0)
			{
				sl.ClearList(true);
			
				PriceComparer pc = new PriceComparer();
				// Sorts in place with PriceComparer, so rows are created cheapest first.
				availableItems.Sort(pc);
			
				foreach(AmazonItem item in availableItems)
				{
					UIListItem listitem = sl.CreateItem(itemObj, item.title) as UIListItem;
					foreach(Transform child in listitem.transform)
					{
						// Only the child named textStoreBuy gets the price label; the other
						// children keep the prefab's text.
						if (child.name == "textStoreBuy")
						{
							SpriteText buybtn = child.GetComponent<SpriteText>();
							buybtn.Text = Color.green + " " + item.price;
						}
					}
					// BuyItem casts this stored sku back to a string when the row is tapped.
					listitem.Data = item.sku;
					listitem.AddValueChangedDelegate(BuyItem);
					listitem.controlIsEnabled = true;
					Debug.Log("Item added: " + item.title + "   -------------------- " + item.price);
				}
			}
		}
	}
	
	// A tapped row asks the store to buy its sku.
	private void BuyItem(IUIObject obj)
	{
		AmazonIAP.initiatePurchaseRequest((string)obj.Data);
	}
	
	private void purchaseFailedEvent()
	{
		Debug.Log("purchaseFailedEvent");
	}
	  			
	private void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt);
		// This is the only path that grants coins; the purchase updates handler below only logs
		// the receipts it gets.
		PlayerUpdate(receipt);
		
	}
	
	private void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log("purchaseUpdatesRequestFailedEvent");
	}
	
	private void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		Debug.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
			
		foreach(AmazonReceipt r in receipts)
		{
			Debug.Log(r);
		}
	}
	
	private void onSdkAvailableEvent( bool isTestMode )
	{
		Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
	}
	
	private void onGetUserIdResponseEvent( string userId ) // can be null if it fails
	{
		Debug.Log("onGetUserIdResponseEvent: " + userId);
	}
	private void PlayerUpdate(AmazonReceipt transaction)
	{
		Debug.Log ("purchase occurred " + transaction.sku);
		string amt = string.Empty;
		//which item purchased
		switch (transaction.sku){
		case "com.telnorio.vvv.coins1":
			Player.SetMeters(1000, GameBoard.TileTypes.Coins, true, true);
			amt = "1000";
			break;
		case "com.telnorio.vvv.coins2":
			Player.SetMeters(2500, GameBoard.TileTypes.Coins, true, true);
			amt = "2500";
			break;
		case "com.telnorio.vvv.coins3":
			Player.SetMeters(5000, GameBoard.TileTypes.Coins, true, true);
			amt = "5000";
			break;
		case "com.telnorio.vvv.coins4":
			Player.SetMeters(10000, GameBoard.TileTypes.Coins, true, true);
			amt = "10000";
			break;
			
		//free
		case "com.telnorio.vvvfree.coins1":
			Player.SetMeters(1000, GameBoard.TileTypes.Coins, true, true);
			amt = "1000";
			break;
		case "com.telnorio.vvvfree.coins2":
			Player.SetMeters(2500, GameBoard.TileTypes.Coins, true, true);
			amt = "2500";
			break;
		case "com.telnorio.vvvfree.coins3":
			Player.SetMeters(5000, GameBoard.TileTypes.Coins, true, true);
			amt = "5000";
			break;
		case "com.telnorio.vvvfree.coins4":
			Player.SetMeters(10000, GameBoard.TileTypes.Coins, true, true);
			amt = "10000";
			break;
		}
		
		GameObject.Find ("Sound_ching").GetComponent<AudioSource>().Play();
		
		// SaveState is called after SetMeters, so it runs with the coins already added; the
		// upgrade list is then rechecked against the changed balance.
		Player.SaveState();
		EtceteraAndroid.showToast(amt + " Coins have been added to your bank!  Thank you for your purchase!", false);
		UpgradeScrollList.CheckUpgradeList();
	}
	
	void CloseConnectPanel()
	{
		UIPanel pc = GameObject.Find("PanelBuyConnecting").GetComponent<UIPanel>();
		pc.Dismiss();
	}
}
