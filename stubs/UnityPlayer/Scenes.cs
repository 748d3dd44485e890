// Part of the player program, the stand-in for the engine's player: builds the game's two scenes
// (0: title, 1: game) and its prefabs in code, out of the game's own classes. Every object is a
// blank placeholder that carries the components, tags and inspector fields that the code reads.
using UnityEngine;

namespace UnityPlayer {
	public static class Scenes {
		static readonly string[] Minions = { "Bat", "Rat", "Spider", "Wraith", "Zombie", "Skeleton", "Wolf" };
		static GameObject lockPrefab, statRowPrefab, storeRowPrefab;

		/// <summary>
		/// Scenes come from this code rather than from scene files. Level 0 builds the title and
		/// any other number builds the game, and each gets a fresh camera and Global object first.
		/// </summary>
		public static void Build(int level) {
			GameObject cam = Obj("Main Camera", null, 0, 0);
			cam.AddComponent<Camera>();
			Obj("Global", null, 0, 0).AddComponent<Global>();
			cam.AddComponent<CameraScript>();
			if (level == 0)
				Title();
			else
				Game();
		}

		static GameObject Obj(string name, GameObject parent, float x, float y) {
			GameObject go = new GameObject(name);
			// Every object gets a bare Renderer, so Show can report any of them as hidden. Unity's
			// Renderer class is abstract and cannot be added this way.
			go.AddComponent<Renderer>();
			if (parent != null) {
				go.transform.position = parent.transform.position + new Vector3(x, y, 0);
				go.transform.parent = parent.transform;
			} else {
				go.transform.position = new Vector3(x, y, 0);
			}
			return go;
		}

		static SpriteText Text(string name, string text, GameObject parent, float x, float y) {
			SpriteText t = Obj(name, parent, x, y).AddComponent<SpriteText>();
			t.Text = text;
			return t;
		}

		static UIPanel Panel(string name, GameObject parent, float x, float y, bool shown) {
			UIPanel p = Obj(name, parent, x, y).AddComponent<UIPanel>();
			if (shown)
				p.BringIn();
			else
				p.Dismiss();
			return p;
		}

		static T Control<T>(string name, GameObject parent, float x, float y, MonoBehaviour script, string method) where T : UIControl, new() {
			T c = Obj(name, parent, x, y).AddComponent<T>();
			c.scriptWithMethodToInvoke = script;
			c.methodToInvoke = method;
			return c;
		}

		static UIStateToggleBtn Toggle(string name, GameObject parent, float x, float y, string[] states, MonoBehaviour script, string method) {
			UIStateToggleBtn t = Control<UIStateToggleBtn>(name, parent, x, y, script, method);
			t.states = states;
			return t;
		}

		static GameObject Prefab(string name, string tag) {
			GameObject go = Obj(name, null, 0, 0);
			go.tag = tag;
			return go;
		}

		static void Resource(GameObject go) {
			Engine.MakePrefab(go);
			Engine.resources[go.name] = go;
		}

		/// <summary>
		/// The prefabs and materials that the code loads by name, and the ones that scenes hand on.
		/// </summary>
		public static void Prefabs() {
			string[][] tiles = {
				new[] { "TileHealth", "TileHealth" }, new[] { "TileCoin", "TileCoin" }, new[] { "TileDefense", "TileDefense" },
				new[] { "TileStone", "TileStone" }, new[] { "TileMinion", "TileMinion" },
				new[] { "TileEnemyFork", "TileEnemy" }, new[] { "TileEnemyTorch", "TileEnemy" }, new[] { "TileEnemySword", "TileEnemy" },
				new[] { "TileEnemyBow", "TileEnemy" }, new[] { "TileEnemyHolyWater", "TileEnemy" }, new[] { "TileEnemyHammer", "TileEnemy" },
				new[] { "TileEnemyStake", "TileEnemy" } };
			foreach (string[] t in tiles)
				Resource(Tile(t[0], t[1]));
			foreach (string m in Minions) {
				Resource(Tile("TileMinion" + m, "TileMinion"));
				GameObject icon = Prefab("icon" + m, "Untagged");
				icon.AddComponent<PackedSprite>();
				Resource(icon);
				GameObject ally = Prefab(m.ToLower(), "Minion");
				ally.AddComponent<PackedSprite>();
				ally.AddComponent<TileCollector>();
				Resource(ally);
				// Materials here are blank and are found only by name. Unity's Material needs a
				// shader or another material to be constructed.
				Material mat = new Material();
				mat.name = "btnMinion_" + m.ToLower();
				Engine.resources[mat.name] = mat;
			}
			foreach (string name in new[] { "Health", "Coin", "Defense" }) {
				GameObject icon = Prefab(name, "Untagged");
				icon.AddComponent<PackedSprite>();
				icon.AddComponent<TileCollector>();
				Resource(icon);
			}
			foreach (string name in new[] { "farmer", "villager", "swordsman", "archer", "priest", "paladin", "hunter" }) {
				GameObject v = Prefab(name, "Villager");
				v.AddComponent<PackedSprite>();
				v.AddComponent<Villager>();
				Resource(v);
			}
			GameObject dmg = Prefab("TextDamage", "Untagged");
			dmg.AddComponent<SpriteText>();
			dmg.AddComponent<TxtDmg>();
			Resource(dmg);

			lockPrefab = Engine.MakePrefab(Prefab("padlock", "Untagged"));
			GameObject stat = Prefab("StatRow", "Untagged");
			stat.AddComponent<UIListItem>();
			Text("TextStatName", string.Empty, stat, -100, 0);
			Text("TextStatValue", string.Empty, stat, 100, 0);
			statRowPrefab = Engine.MakePrefab(stat);
			GameObject store = Prefab("StoreRow", "Untagged");
			store.AddComponent<UIListItem>();
			Text("textStoreBuy", string.Empty, store, 100, 0);
			storeRowPrefab = Engine.MakePrefab(store);
		}

		static GameObject Tile(string name, string tag) {
			GameObject t = Prefab(name, tag);
			// Only tiles get a size, 118 by 118. Unity's Renderer has no settable size and takes
			// its bounds from what it draws.
			t.GetComponent<Renderer>().size = new Vector3(118f, 118f, 1f);
			t.AddComponent<PackedSprite>();
			t.AddComponent<Tile>();
			return t;
		}

		static void Title() {
			Title title = Obj("titlescript", null, 0, 0).AddComponent<Title>();
			Text("TxtNew", "New Game", Control<UIButton>("btnNewGame", null, 0, 100, title, "NewGameConfirm").gameObject, 0, 0);
			Control<UIButton>("btnContinue", null, 0, 0, title, "Continue");
			Control<UIButton>("btnLevelSelect", null, 0, -100, title, "OpenLvlPanel");
			Control<UIButton>("btnDifficultyOpen", null, 0, -200, title, "OpenDifficultyPanel");
			Control<UIButton>("btnOptions", null, 0, -300, title, "OpenOptionsPanel");
			Panel("PanelAppStore", null, 0, 400, false);
			Panel("PanelLoading", null, 0, 0, false);

			UIPanel confirm = Panel("PanelConfirm", null, 0, 0, false);
			DialogYesNoTitle dialog = confirm.gameObject.AddComponent<DialogYesNoTitle>();
			dialog.panel = confirm;
			dialog.btnNewGame = Control<UIButton>("btnConfirmNewGame", confirm.gameObject, -100, 0, null, null);
			dialog.btnLvl1 = Control<UIButton>("btnConfirmLvl1", confirm.gameObject, 100, 0, null, null);
			Control<UIButton>("btnConfirmClose", confirm.gameObject, 0, -100, title, "CloseConfirmPanel");

			UIPanel levels = Panel("PanelLvlSelect", null, 0, 0, false);
			title.panelLevelSelect = levels;
			UIListItemContainer[] groups = new UIListItemContainer[7];
			for (int i = 0; i < 7; i++) {
				// Group names run Lvl1, Lvl10, Lvl20 and on to Lvl60: i 0 gives 1 and i 3 gives
				// 30. Each row sits 80 units below the last, starting from y 300.
				string lvl = "Lvl" + (i == 0 ? 1 : i * 10);
				groups[i] = Obj("Container" + lvl, levels.gameObject, 0, 300 - 80 * i).AddComponent<UIListItemContainer>();
				LevelRadio(lvl, groups[i].gameObject, "Level " + (i == 0 ? 1 : i * 10));
			}
			title.lvl1 = groups[0];
			title.lvl10 = groups[1];
			title.lvl20 = groups[2];
			title.lvl30 = groups[3];
			title.lvl40 = groups[4];
			title.lvl50 = groups[5];
			title.lvl60 = groups[6];
			title.highlvlbutton = LevelRadio("LvlHighest", levels.gameObject, string.Empty);
			title.locksprite = lockPrefab;
			Control<UIButton>("btnStart", levels.gameObject, 0, -300, title, "StartJump");
			Control<UIButton>("btnLvlClose", levels.gameObject, 0, -400, title, "CloseLvlPanel");

			UIPanel difficulty = Panel("PanelDifficulty", null, 0, 0, false);
			title.panelDifficulty = difficulty;
			title.diffbutton = Toggle("btnDifficulty", difficulty.gameObject, 0, 100, new[] { "Normal", "Tough" }, null, null);
			title.diffdesc = Text("TextDiffDesc", string.Empty, difficulty.gameObject, 0, 0);
			Control<UIButton>("btnDifficultyOK", difficulty.gameObject, 0, -100, title, "SetDiffAndText");
			Control<UIButton>("btnDifficultyClose", difficulty.gameObject, 0, -200, title, "CloseDifficultyPanel");

			UIPanel options = Panel("PanelOptions", null, 0, 0, false);
			title.panelOptions = options;
			Toggle("btnToggleSound", options.gameObject, 0, 100, new[] { "On", "Off" }, title, "ToggleSound");
			Control<UIButton>("btnOptionsClose", options.gameObject, 0, -100, title, "CloseOptionsPanel");
		}

		static UIRadioBtn LevelRadio(string name, GameObject parent, string text) {
			UIRadioBtn r = Control<UIRadioBtn>(name, parent, 0, 0, null, null);
			r.radioGroup = 1;
			r.Text = text;
			r.gameObject.AddComponent<LevelSelect>().lvlselect = r;
			return r;
		}

		static void Game() {
			// The head-up display.
			Text("TextLvl", string.Empty, null, 0, 450);
			Text("CoinText", string.Empty, null, -226, -425);
			UIStateToggleBtn coin = Toggle("Coin", null, -270, -425, new[] { "Closed", "Open" }, null, null);
			Text("TextHealthPer", string.Empty, null, -171, 281);
			Text("TextHealthBack", string.Empty, null, -171, 281);
			Text("TextDefensePer", string.Empty, null, 55, 281);
			Text("TextDefenseBack", string.Empty, null, 55, 281);
			// Value starts at 1 for BarHealth and BarHealthGhost and at 0 for the rest. x is -171
			// for the three bars whose names contain Health, BarAntiHealth included, and 55 for
			// the defense bars.
			foreach (string bar in new[] { "BarHealth", "BarDefense", "BarAntiHealth", "BarHealthGhost", "BarDefenseGhost" })
				Obj(bar, null, bar.Contains("Health") ? -171 : 55, 270).AddComponent<UIProgressBar>().Value = bar.StartsWith("BarHealth") ? 1f : 0f;
			Text("TextVillager", string.Empty, null, -200, 380);
			Text("TextMatches", string.Empty, null, 150, -380);
			Text("TextScareLvl", string.Empty, null, 150, -400);
			GameObject minion = Toggle("btnMinion", null, 217, -413, new[] { "Enabled", "Disabled" }, null, null).gameObject;
			UIStateToggleBtn menuClose = Toggle("MenuTab_close", null, 270, 450, new[] { "Closed", "Open" }, null, "CloseMenu");
			Toggle("btnMenu", null, 270, 400, new[] { "Closed", "Open" }, null, null).controlIsEnabled = false;
			GameObject top = Obj("TopPanel", null, 0, 320);
			PackedSprite topSprite = top.AddComponent<PackedSprite>();
			UIPanel evilTrees = Panel("PanelEvilTrees", null, 0, 320, false);
			Obj("TutLine", null, 1000, 0);
			Text("txtNoMatch", "No more matches!  New board!", null, 1000, 13);
			foreach (string s in new[] { "attack", "bead1", "ching", "fireworks", "bats", "rats", "spider", "wraith", "zombie", "skeleton", "wolf" })
				Obj("Sound_" + s, null, 0, 0).AddComponent<AudioSource>();
			foreach (string c in new[] { "blue", "red", "green", "white" })
				foreach (string f in new[] { "fireworks" + c, "endfireworks" + c, "endfireworks" + c + "2" })
					Obj(f, null, 0, 0).AddComponent<ParticleSystem>();
			iTweenPath hop = Obj("RatHop", null, 0, 0).AddComponent<iTweenPath>();
			hop.pathName = "RatHop";
			hop.nodes.AddRange(new[] { new Vector3(300, 360, -7), new Vector3(0, 400, -7), new Vector3(-300, 330, -7), new Vector3(-900, 330, -7) });

			// The pop-ups and panels.
			UIPanel tips = Panel("PopupTips", null, -100, -270, false);
			SpriteText tipText = Text("TextTipPopup", string.Empty, tips.gameObject, 0, 0);
			UIPanel intro = Panel("PanelIntro", null, 0, 0, false);
			Text("TextIntro", "The villagers are coming for the castle.  Draw paths across the board to defend it!", intro.gameObject, 0, 50);
			UIPanel tutorial = Panel("PanelTutorial", null, 0, 0, false);
			UIPanel bonus = Panel("PanelBonus", null, 250, 200, false);
			UIPanel victory = Panel("PanelVictory", null, 0, 0, false);
			Obj("UpgradeSelect", victory.gameObject, -182, 100);
			UIPanel noBonus = Panel("PanelVictoryNoBonus", null, 0, 0, false);
			UIPanel end = Panel("PanelEnd", null, 0, 0, false);
			UIPanel lose = Panel("PanelLose", null, 0, 0, false);
			Text("txtCoinLoss", string.Empty, lose.gameObject, 0, 100);
			UIPanel newEnemy = Panel("PanelNewEnemy", null, 0, 0, false);
			Text("txtNewDmg", string.Empty, newEnemy.gameObject, 0, -30);
			Text("txtNewEnemy", string.Empty, newEnemy.gameObject, 0, 100);
			Text("txtNewMinion", string.Empty, newEnemy.gameObject, 0, -230);
			UIPanel confirm = Panel("PanelConfirm", null, 0, 0, false);
			Panel("PanelAppStore", null, 0, 400, false);
			Panel("PanelBuyConnecting", null, 0, 0, false);
			GameObject stats = Obj("PopupStats", null, 1000, 0);
			stats.AddComponent<UIPanel>();
			UIScrollList statList = Obj("ScrollStats", stats, 0, 250).AddComponent<UIScrollList>();
			GameObject instructions = Obj("PopupInstructions", null, 1000, 0);
			instructions.AddComponent<UIPanel>();
			Text("TextInstructions", "Match 3 or more tiles of a kind by drawing a path across them.", instructions, 0, 0);
			GameObject tipList = Obj("PopupTipsList", null, 1000, 0);
			tipList.AddComponent<UIPanel>();
			Text("TextTips", "Veggies restore health, Coffins provide defense.  Allies scare villagers away.", tipList, 0, 0);

			// The menu: its tabs and the panels that they bring in.
			UIPanel tabs = Panel("MenuTabs", null, 0, -450, false);
			GameObject manager = Obj("Menu_UIPanelManager", null, 0, 0);
			manager.AddComponent<UIPanelManager>();
			string[] panelNames = { "PanelUpgrade", "PanelStats", "PanelStore", "PanelMain" };
			UIPanel[] menuPanels = new UIPanel[4];
			for (int i = 0; i < 4; i++) {
				menuPanels[i] = Panel(panelNames[i], manager, 0, 0, false);
				menuPanels[i].index = i;
			}
			GameObject upgrade = menuPanels[0].gameObject;
			UIScrollList shopList = Obj("ScrollUpgrades", upgrade, 0, 300).AddComponent<UIScrollList>();
			string[][] rows = { new[] { "ListItemPoint", "Upgrade Point" }, new[] { "ListItemPremium", "Premium" }, new[] { "ListItemXCoffins", "Coffin Bonus" }, new[] { "ListItemXVeggies", "Veggie Bonus" }, new[] { "ListItemXMinions", "Ally Bonus" } };
			for (int i = 0; i < rows.Length; i++) {
				GameObject row = Obj("Row" + rows[i][0], shopList.gameObject, 0, -60 * i);
				UIButton buy = Control<UIButton>(rows[i][0], row, 0, 0, null, null);
				buy.controlIsEnabled = false;
				buy.spriteText = Text("textUpgradeName", rows[i][1], buy.gameObject, -100, 0);
				Text("textUpgradeBuy", string.Empty, buy.gameObject, 100, 0);
				shopList.sceneItems.Add(row);
			}
			string[] bonuses = { "Farm", "Bank", "Crypt" };
			for (int i = 0; i < 3; i++) {
				Text("Text" + bonuses[i], string.Empty, upgrade, -100 + 100 * i, -50);
				Text("Text" + bonuses[i] + "Desc", string.Empty, upgrade, -100 + 100 * i, -80);
				foreach (string way in new[] { "Up", "Down" }) {
					UIButton b = Control<UIButton>("btn" + bonuses[i] + way, upgrade, -100 + 100 * i, way == "Up" ? -110 : -140, null, null);
					b.gameObject.AddComponent<UpgradeScript>().upgrade_button = b.gameObject;
				}
			}
			Text("TextPoints", string.Empty, upgrade, 0, -170);
			GameObject lineColor = Panel("SubPanelLineColor", upgrade, 0, -250, true).gameObject;
			Text("TextLineColor", "Line Color", lineColor, 0, 40);
			GameObject selector = Obj("ColorSelector", lineColor, -250, 0);
			selector.AddComponent<PackedSprite>();
			string[] colours = { "Purple", "Blue", "Green", "Gold", "Red", "White" };
			for (int i = 0; i < colours.Length; i++) {
				UIRadioBtn r = Control<UIRadioBtn>("btnColor" + colours[i], lineColor, -250 + 100 * i, 0, null, null);
				r.radioGroup = 3;
				LineColorScript script = r.gameObject.AddComponent<LineColorScript>();
				script.color_button = r;
				script.selector = selector;
			}
			UIScrollList buyList = Obj("ScrollBuyList", menuPanels[2].gameObject, 0, 300).AddComponent<UIScrollList>();
			GameObject main = menuPanels[3].gameObject;
			UIScrollList credits = Obj("ScrollCredits", main, 0, 300).AddComponent<UIScrollList>();
			// Each credit line goes 30 units below the last, because the list's count rises as
			// lines are added: the third line lands at y -60.
			foreach (string line in new[] { "Credits", "Design and code", "Art", "Music and sound", "Thank you for playing!" })
				credits.sceneItems.Add(Text("TextCredits", line, credits.gameObject, 0, -30 * credits.sceneItems.Count).gameObject);

			// The game's own scripts, in the order in which their Start methods find what they need.
			GameObject.Find("CoinText").AddComponent<Coins>();
			GameObject.Find("BarHealth").AddComponent<Bars>();
			GameObject.Find("BarDefense").AddComponent<Bars>();
			Player player = Obj("Player", null, 0, 0).AddComponent<Player>();
			player.bonuspanel = bonus;
			player.statsPanel = stats;
			player.instructPanel = instructions;
			player.tipsPanel = tipList;
			player.scrollstats = statList;
			player.listitemprefab = statRowPrefab;
			Top_Panel topPanel = top.AddComponent<Top_Panel>();
			topPanel.eviltrees = evilTrees;
			topPanel.top_panel = topSprite;
			GameBoard board = Obj("GameBoard", null, 0, 0).AddComponent<GameBoard>();
			board.linemat = new Texture();
			board.pointmat = new Texture();
			GameObject.Find("TextVillager").AddComponent<VillagerText>();
			minion.AddComponent<ButtonMinion>();
			coin.gameObject.AddComponent<ButtonMenu>().menubtn = coin;
			menuClose.gameObject.AddComponent<ButtonMenu>().menubtn = menuClose;
			MenuTabScript menuTabs = manager.AddComponent<MenuTabScript>();
			menuTabs.coinmenu = coin;
			menuClose.scriptWithMethodToInvoke = menuTabs;
			Tips tipScript = tips.gameObject.AddComponent<Tips>();
			tipScript.popupPanel = tips;
			tipScript.txtMessage = tipText;
			Control<UIButton>("btnTipOK", tips.gameObject, 0, -60, tipScript, "OKGoAway");
			Control<UIButton>("btnIntroClose", intro.gameObject, 0, -100, player, "CloseIntro");
			Control<UIButton>("btnTutorialPlay", tutorial.gameObject, 0, -100, tutorial.gameObject.AddComponent<Tutorial>(), "StartGame");
			Control<UIButton>("btnTutorialClose", tutorial.gameObject, 0, -200, player, "CloseTutorial");
			Victory victoryScript = victory.gameObject.AddComponent<Victory>();
			foreach (string option in new[] { "Health", "Defense", "Coins" }) {
				UIButton b = Control<UIButton>("btnUpgrade" + option, victory.gameObject, 0, option == "Health" ? 100 : option == "Defense" ? 0 : -100, null, null);
				b.gameObject.AddComponent<UpgradeOption>().option = b.gameObject;
			}
			Toggle("BtnNextLevel", victory.gameObject, 0, -200, new[] { "Enabled", "Disabled" }, victoryScript, "NextLevel");
			Toggle("BtnNextLevelNoBonus", noBonus.gameObject, 0, -200, new[] { "Enabled", "Disabled" }, victoryScript, "NextLevelNoBonus");
			Toggle("BtnTitle", end.gameObject, 0, -200, new[] { "Enabled", "Disabled" }, victoryScript, "TitleScreen");
			Loss loss = lose.gameObject.AddComponent<Loss>();
			Toggle("BtnRestartLevel", lose.gameObject, 0, -200, new[] { "Enabled", "Disabled" }, loss, "NextLevel");
			NewEnemy newEnemyScript = newEnemy.gameObject.AddComponent<NewEnemy>();
			Control<UIButton>("btnNewEnemyClose", newEnemy.gameObject, 0, -350, newEnemyScript, "ClosePanel");
			DialogYesNo dialog = confirm.gameObject.AddComponent<DialogYesNo>();
			dialog.btnYes = Control<UIButton>("btnYes", confirm.gameObject, -100, 0, null, null);
			dialog.btnNo = Control<UIButton>("btnNo", confirm.gameObject, 100, 0, null, null);
			UpgradeScrollList shop = upgrade.AddComponent<UpgradeScrollList>();
			shop.list = shopList;
			AmazonIAPEventListener listener = menuPanels[2].gameObject.AddComponent<AmazonIAPEventListener>();
			listener.itemObj = storeRowPrefab;
			MonoBehaviour[] tabScripts = { shop, shop, shop, menuTabs };
			string[] tabMethods = { "CheckUpgrades", "CheckStats", "CheckStore", "ScrollCredits" };
			string[] tabNames = { "MenuTab_Upgrade", "MenuTab_Stats", "MenuTab_Store", "MenuTab_Main" };
			for (int i = 0; i < 4; i++) {
				UIPanelTab tab = Control<UIPanelTab>(tabNames[i], tabs.gameObject, -240 + 120 * i, 0, tabScripts[i], tabMethods[i]);
				tab.radioGroup = 2;
				tab.panel = menuPanels[i];
			}
			GameObject.Find("MenuTab_Upgrade").GetComponent<UIPanelTab>().Value = true;
			Control<UIButton>("btnPopupStats", menuPanels[1].gameObject, 0, 0, player, "PopupStats");
			Control<UIButton>("btnStatsClose", stats, 0, -300, player, "PopupStatsClose");
			Control<UIButton>("btnInstructionsClose", instructions, 0, -300, player, "PopupInstructionsClose");
			Control<UIButton>("btnTipsClose", tipList, 0, -300, player, "PopupTipsClose");
			Toggle("btnToggleSound", main, 0, 100, new[] { "On", "Off" }, player, "ToggleSound");
			Control<UIButton>("btnInstructions", main, 0, 0, player, "PopupInstructions");
			Control<UIButton>("btnTips", main, 0, -50, player, "PopupTips");
			Control<UIButton>("btnAchievements", main, 0, -100, player, "PopupAchievements");
			Control<UIButton>("btnClearSave", main, 0, -150, player, "ClearState");
			Control<UIButton>("btnTitle", main, 0, -200, player, "TitleScreen");
			Control<UIButton>("btnExit", main, 0, -250, player, "ExitGame");
		}
	}
}
