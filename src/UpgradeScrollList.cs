/*
 * Keeps the upgrade shop's scroll list in step with the player's coins and purchases. Start copies
 * the list into a static field and hooks every row button to BuyRow. CheckUpgradeList uses that
 * static field, so it only works after Start has run. It walks each row, rewrites its price label,
 * attaches a Hashtable holding that row's price as the button's Data, and enables or greys the
 * button. The premium row also unlocks or locks a line-color sub-panel. CheckStore and CheckStats
 * fire one-time visit achievements, and CheckStore also shows an app-store panel on some builds.
 */
using UnityEngine;
using System.Collections;

public class UpgradeScrollList : MonoBehaviour
{
	/// <summary>
	/// Copied into the static _list in Start so the static CheckUpgradeList can reach it.
	/// </summary>
	public UIScrollList list;
	private static UIScrollList _list;
	public GameObject noNetworkListObj;
	
	void Start()
	{
		_list = list;
		// Each direct child of every scene item needs a UIButton; a child without one makes the
		// delegate call fail on null.
		foreach (GameObject item in list.sceneItems)
			foreach (Transform child in item.transform)
				child.GetComponent<UIButton>().AddValueChangedDelegate(BuyRow);
	}

	/// <summary>
	/// A tapped row hands its price to the confirm dialog, which buys it.
	/// </summary>
	void BuyRow(IUIObject obj)
	{
		// Data is the Hashtable CheckUpgradeList last attached, e.g. {"Point": cost} or
		// {"Premium": 5000}; a button that was never refreshed has null Data, and the cast then
		// yields null.
		Player.UpgradeData = (Hashtable)obj.Data;
		GameObject.Find("PanelConfirm").GetComponent<UIPanel>().BringIn();
	}

	public void CheckUpgrades()
	{
		CheckUpgradeList();
	}

	public static void CheckUpgradeList ()
	{
		// The point upgrade sells out once the three bonus counters plus totalBonusPoints reach 9,
		// e.g. 3+2+2+1 = 8 is still buyable, and one more purchase gives 9 and "Sold!".
		int totalUpgradesBought = Player.bonusCoins + Player.bonusDefense + Player.bonusHealth + Player.totalBonusPoints;
		UIButton btnObj;
		foreach (GameObject item in _list.sceneItems)
		{
			foreach (Transform child in item.transform)
			{
				if (child != null)
				{
					btnObj = child.GetComponent<UIButton>();
					// The Data and enable block below runs once for every child of this button,
					// not only for the label, and each pass gives the same result.
					if (btnObj.name == "ListItemPoint")
					{
						foreach (Transform child2 in btnObj.transform)
						{
							if (child2.name == "textUpgradeBuy")
							{
								SpriteText textObj = child2.GetComponent<SpriteText>();
								if (totalUpgradesBought >= 9)
								{
									textObj.Text = Color.green + @"Sold!";
								}
								else
								{
									// The empty string turns the whole expression into string
									// concatenation, so the integer cost is appended as text after
									// the color.
									textObj.Text = Color.white + string.Empty + Player.GetUpgradeCost();
								}
							}
							Hashtable default_dat = new Hashtable();
							// Stored under "Point"; BuyRow passes this table on as
							// Player.UpgradeData.
							default_dat.Add("Point", Player.GetUpgradeCost());
							btnObj.Data = default_dat;
							if (totalUpgradesBought < 9)
							{
								// The button is enabled only when coins cover the cost, e.g. 120
								// coins against a cost of 150 greys and disables it.
								if (Player.curCoins < Player.GetUpgradeCost())
								{
									foreach (Transform child3 in btnObj.transform){
										if (child3.name == "textUpgradeBuy"){
											SpriteText textObj = child3.GetComponent<SpriteText>();
											textObj.SetColor(Color.gray);
										}
									}
									btnObj.controlIsEnabled = false;
									btnObj.SetColor(Color.gray);
									btnObj.spriteText.SetColor(Color.gray);
								}
								else
								{
									foreach (Transform child3 in btnObj.transform)
									{
										if (child3.name == "textUpgradeBuy")
										{
											SpriteText textObj = child3.GetComponent<SpriteText>();
											textObj.SetColor(Color.white);
										}
									}
									btnObj.controlIsEnabled = true;
									btnObj.SetColor(Color.white);
									btnObj.spriteText.SetColor(Color.white);
								}
							}
							else
							{
								// When sold out, the button stays disabled whatever the coin
								// count.
								btnObj.controlIsEnabled = false;
								btnObj.SetColor(Color.gray);
								btnObj.spriteText.SetColor(Color.gray);
							}
						}
					}
					if (btnObj.name == "ListItemPremium")
					{
						foreach (Transform child2 in btnObj.transform)
						{
							if (child2.name == "textUpgradeBuy")
							{
								SpriteText textObj = child2.GetComponent<SpriteText>();
								// The premium row has a fixed price of 5000, written into its
								// label and its Data.
								textObj.Text = Color.white + "5000";
							}
							Hashtable default_dat = new Hashtable();
							default_dat.Add("Premium", 5000);
							btnObj.Data = default_dat;
							// The button is locked when the player can't afford it or already owns
							// Upgrade_1; the label shows "Sold!" for ownership ahead of the
							// unaffordable case.
							if (Player.curCoins < 5000 || Player._premiumLvl ==Player.PremiumContent.Upgrade_1)
							{
								foreach (Transform child3 in btnObj.transform){
									if (child3.name == "textUpgradeBuy")
									{
										SpriteText textObj = child3.GetComponent<SpriteText>();
										if (Player._premiumLvl == Player.PremiumContent.Upgrade_1)
											textObj.Text = Color.green + @"Sold!";
										else if (Player.curCoins < 5000)
											textObj.Text = Color.grey + textObj.Text;
									}
								}
								btnObj.controlIsEnabled = false;
								btnObj.SetColor(Color.gray);
								btnObj.spriteText.SetColor(Color.gray);
							}
							else if (Player.curCoins >= 5000 && Player._premiumLvl!= Player.PremiumContent.Upgrade_1)
							{
								foreach (Transform child3 in btnObj.transform)
								{
									if (child3.name == "textUpgradeBuy")
									{
										SpriteText textObj = child3.GetComponent<SpriteText>();
										textObj.SetColor(Color.white);
									}
								}
								btnObj.controlIsEnabled = true;
								btnObj.SetColor(Color.white);
								btnObj.spriteText.SetColor(Color.white);
							}
							GameObject pLineColor = GameObject.Find("SubPanelLineColor");
							UIPanel subPanel = new UIPanel();
							if (pLineColor != null)
							{
								subPanel = pLineColor.GetComponent<UIPanel>();
							}
							// Owning Upgrade_1 enables the line-color sub-panel and its radio
							// buttons and whitens its text and sprites; otherwise they are
							// disabled and greyed. Because of the else-if chain, a child with a
							// radio button gets no recolor. LineColorScript children refresh in
							// both cases.
							if (Player._premiumLvl == Player.PremiumContent.Upgrade_1 && subPanel != null)
							{
								subPanel.controlIsEnabled = true;
								foreach (Transform child4 in subPanel.transform)
								{
									if (child4.GetComponent<UIRadioBtn>() != null)
									{
										child4.GetComponent<UIRadioBtn>().controlIsEnabled = true;
									}
									else if (child4.GetComponent<SpriteText>() != null){
										child4.GetComponent<SpriteText>().SetColor(Color.white);
									}
									else if (child4.GetComponent<PackedSprite>() != null)
									{
										child4.GetComponent<PackedSprite>().SetColor(Color.white);
									}
									if (child4.GetComponent<LineColorScript>() != null)
									{
										child4.GetComponent<LineColorScript>().SetColorSelection();
									}
								}
							}
							else if (subPanel != null)
							{
								subPanel.controlIsEnabled = false;
								foreach (Transform child4 in subPanel.transform)
								{
									if (child4.GetComponent<UIRadioBtn>() != null)
									{
										child4.GetComponent<UIRadioBtn>().controlIsEnabled = false;
									}
									else if (child4.GetComponent<SpriteText>() != null)
									{
										child4.GetComponent<SpriteText>().SetColor(Color.grey);
									}
									else if (child4.GetComponent<PackedSprite>() != null)
									{
										child4.GetComponent<PackedSprite>().SetColor(Color.grey);
									}
									if (child4.GetComponent<LineColorScript>() != null)
									{
										child4.GetComponent<LineColorScript>().SetColorSelection();
									}
								}
							}
							
						}

					}
					// iTween.Hash builds a Hashtable from alternating key/value pairs: three bonus
					// items at 100 coins each, keyed by button name.
					Hashtable prices = iTween.Hash("ListItemXCoffins",100,"ListItemXVeggies",100,"ListItemXMinions",100);
					// This is tested for every button; only rows whose names match a key take this
					// path.
					if (prices.ContainsKey(btnObj.name))
					{
						foreach (Transform child3 in btnObj.transform)
						{
							if (child3.name == "textUpgradeBuy")
							{
								SpriteText textObj = child3.GetComponent<SpriteText>();
								textObj.Text = (prices[btnObj.name]).ToString();
							}
						}
						Hashtable default_dat2 = new Hashtable();
						// The values are boxed ints, so the direct cast succeeds.
						default_dat2.Add(btnObj.name, (int)prices[btnObj.name]);
						btnObj.Data = default_dat2;
						// The button is disabled when coins are under 100 or while GetActiveBonus
						// reports anything above zero.
						if (Player.curCoins < int.Parse(prices[btnObj.name].ToString()) || Player.GetActiveBonus() > 0)
						{
							foreach (Transform child3 in btnObj.transform)
							{
								if (child3.name == "textUpgradeBuy")
								{
									SpriteText textObj = child3.GetComponent<SpriteText>();
									textObj.SetColor(Color.gray);
								}
							}
							btnObj.controlIsEnabled = false;
							btnObj.SetColor(Color.gray);
							btnObj.spriteText.SetColor(Color.gray);
						}
						else
						{
							foreach (Transform child3 in btnObj.transform)
							{
								if (child3.name == "textUpgradeBuy")
								{
									SpriteText textObj = child3.GetComponent<SpriteText>();
									textObj.SetColor(Color.white);
								}
							}
							btnObj.controlIsEnabled = true;
							btnObj.SetColor(Color.white);
							btnObj.spriteText.SetColor(Color.white);
						}
					}
				}
			}
		}
	}

	public void CheckStore()
	{
		// Fires once: the achievement is granted while the stat is 0, then the stat is set to 1 so
		// later visits skip it. The stored value must unbox as int.
		if ((int)Player.StatsData["visitstore"] == 0)
		{
			Achievements.Achievement("visitstore");
			Player.StatsData["visitstore"] = 1;
		}

		UIScrollList _listinApp = GameObject.Find("ScrollBuyList").GetComponent<UIScrollList>();
		// The app-store panel appears only on AndroidFree, AndroidPaid and Web builds, and only if
		// it exists in the scene.
		if (Global._currentVersion == Global.BuildVersion.AndroidFree || Global._currentVersion == Global.BuildVersion.AndroidPaid || Global._currentVersion == Global.BuildVersion.Web)
		{
			GameObject appstore = GameObject.Find("PanelAppStore");
			if (appstore != null)
			{
				UIPanel appstorepanel = appstore.GetComponent<UIPanel>();
				appstorepanel.BringIn();
			}
		}
	}


	public void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	public void CheckStats()
	{
		// Fires once: achievement "visitupgrade" is granted while stat "visitupgrades" is 0, then
		// the stat is set to 1.
		if ((int)Player.StatsData["visitupgrades"] == 0)
		{
			Achievements.Achievement("visitupgrade");
			Player.StatsData["visitupgrades"] = 1;
		}
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
