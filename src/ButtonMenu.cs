/*
 * Handles the menu toggle button. Closing dismisses the menu and resumes play. Opening pauses play
 * and brings in the panel of the last active tab, or the upgrade panel when the button is a coin.
 * In the store builds, each accepted toggle of a menu or coin button also asks the store for item
 * data. A button with NextLevel in its name instead opens or dismisses the victory panel according
 * to the same toggle state.
 */
using UnityEngine;

public class ButtonMenu : MonoBehaviour {
	
	public UIStateToggleBtn menubtn;
	
	void Start(){
		menubtn.AddValueChangedDelegate(MyDelegate);
		menubtn.SetToggleState("Closed");
	}
	
	void MyDelegate(IUIObject obj){
		// Acts only on this script's own button, and only while that button is enabled.
		if(obj == menubtn && obj.gameObject == menubtn.gameObject && menubtn.controlIsEnabled){
			//if the toggle button is pressed
			if(obj.name.Contains("MenuTab_close") || obj.name.Contains("Coin")){
				//within the menu! use this one
				UIPanelManager menu = GameObject.Find("Menu_UIPanelManager").GetComponent<UIPanelManager>();
				UIPanel menuTabs = GameObject.Find("MenuTabs").GetComponent<UIPanel>();
				
				if(menubtn.StateName == "Closed")
				{
					//close the menu
					menu.Dismiss();
					menuTabs.Dismiss();
					//return control to playing state
					Player._pState = Player.PlayerState.Playing;
				}
				else if(menubtn.StateName == "Open")
				{
					//open the menu
					Player.StatsView();
					// Defaults to panel 0 when no tab reports Value true; otherwise the first
					// selected tab in this list wins.
					int curPanel = 0;
					string[] allpanels = {"MenuTab_Upgrade", "MenuTab_Stats", "MenuTab_Store", "MenuTab_Main"};
					foreach (string p in allpanels){
						UIPanelTab tab = GameObject.Find(p).GetComponent<UIPanelTab>();
						if(tab.Value==true){
							curPanel = tab.panel.index;
							break;
						}
					}
					Player._pState = Player.PlayerState.Pause;
					if (obj.name.Contains("Coin"))
					{
						// A coin press stops the coin's own tween and forces the upgrade panel,
						// then selects only the MenuTab_Upgrade tab so the tabs match the panel
						// shown.
						iTween.Stop (obj.gameObject);
						curPanel = 0;
						menu.BringInImmediate("PanelUpgrade");
						foreach(Transform child in menuTabs.transform)
						{
							if (child.GetComponent<UIPanelTab>() != null){
								if (child.name == "MenuTab_Upgrade")
									child.GetComponent<UIPanelTab>().Value = true;
								else
									child.GetComponent<UIPanelTab>().Value = false;
							}
						}
					}
					else
						menu.BringInImmediate(curPanel);
					menuTabs.BringIn();
					
					// Panel 0 is refreshed on open, including after a coin press, since that
					// forces curPanel to 0. The refresh covers the line colour buttons for players
					// at premium level Upgrade_1 or above, and the upgrade list.
					if(curPanel == 0)
					{
						if(Player._premiumLvl >= Player.PremiumContent.Upgrade_1)
						{
							UIPanel lineColorButtons = GameObject.Find("SubPanelLineColor").GetComponent<UIPanel>();
							foreach(Transform child in lineColorButtons.transform)
							{
								if (child.GetComponent<LineColorScript>() != null){
									child.GetComponent<LineColorScript>().SetColorSelection();
								}
							}
						}
						UpgradeScrollList.CheckUpgradeList();
					}
				}
				
				// Runs on both open and close; the listener builds rows only while its list is
				// empty, so repeated requests don't duplicate items.
				if(Global._currentVersion==Global.BuildVersion.AmazonDroidFree)
				{
					string[] skus = { "com.telnorio.vvvfree.coins1", "com.telnorio.vvvfree.coins2", "com.telnorio.vvvfree.coins3", "com.telnorio.vvvfree.coins4" };
					AmazonIAP.initiateItemDataRequest(skus);
				}
				else if(Global._currentVersion==Global.BuildVersion.AmazonDroidPaid)
				{
					string[] skus = { "com.telnorio.vvv.coins1", "com.telnorio.vvv.coins2", "com.telnorio.vvv.coins3", "com.telnorio.vvv.coins4" };
					AmazonIAP.initiateItemDataRequest(skus);
				}
				else if(Global._currentVersion==Global.BuildVersion.AndroidSamsung)
				{
					IAPSamsung.initIAP("YOUR_SAMSUNG_ITEM_GROUP_ID", 0, true);
					IAPSamsung.requestProductData(10);
				}
					
			}
			// Checked independently of the branch above, so a button whose name matched both
			// checks would run both.
			if(menubtn.name.Contains("NextLevel"))
			{
				//button to go to the next level
				//only appears after victory menu
				UIPanel victorypanel = GameObject.Find ("PanelVictory").GetComponent<UIPanel>();
				if(menubtn.StateName == "Closed")
				{
					//close the menu
					victorypanel.Dismiss();
				}
				else if(menubtn.StateName == "Open")
				{
					//open the menu
					victorypanel.BringIn();
				}	
			}
		} 
	}
}
