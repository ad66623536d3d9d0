/*
 * Builds each scene's objects by hand and then plays one session, printing what the scripts leave
 * behind. Open resets Host and the ads record, then loads a build index. Host.Load calls Build,
 * which wires the menu for index 0 and the level for any other index, and then starts the new
 * MonoBehaviours. Main drives the menu and lets Host.Run pass time so that coroutines and Invoke
 * calls fire. It then drives the level through the dialogue zone, the shop and the enemy count.
 * The static fields hold the latest scene's objects, and LevelTests reads them too.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Invector.CharacterController;

/// <summary>
/// Does the engine's part: builds the main menu (build index 0) and the level scene (1 and up) as
/// the Unity scenes hold them, and plays a short session through the scripts' own public calls.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Menu and Level each reassign only their own fields; the rest keep pointing at objects that
	/// the next Load drops from Host.scene.
	/// </summary>
	public static MainMenuController menu;
	public static GameManager game;
	public static TriggerActionScript_Old zone;
	public static vHealthItem[] items;
	public static TrainingButtonManager training;

	/// <summary>Starts the game afresh with the scene of that build index loaded.</summary>
	public static void Open(int buildIndex)
	{
		// Reset must come before Load: it clears PlayerPrefs, time and time scale, so no run sees
		// state left by an earlier one, while Load alone keeps prefs across scene changes.
		Host.Reset();
		ConsoliAds.Instance.calls.Clear();
		// These statics belong to MainMenuController and survive Host.Reset, so they are set back
		// by hand here.
		MainMenuController.selectionshow = false;
		MainMenuController.ShowRateUs = true;
		// Host.Load builds every scene through this delegate, including loads that scripts request
		// through SceneManager.LoadScene during Host.Run.
		Host.BuildScene = Build;
		Host.Load(buildIndex);
	}
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root, where its own activeSelf alone decides
		// activeInHierarchy.
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}
	static void Build(int buildIndex)
	{
		if(buildIndex == 0) Menu(); else Level();
	}
	static void Menu()
	{
		menu = Add<MainMenuController>("MainMenu");
		menu.gameObject.AddComponent<AudioSource>();
		menu.Button_Sound = new AudioClip();
		menu.MMPanel = Make("MMPanel");
		// The three items start hidden under the shown panel; the EasyTween toggle is what shows
		// them.
		menu.MMItems = new[] { "Play", "Settings", "Exit" }.Select((n, i) => Make(n, menu.MMPanel, false)).ToArray();
		for(int i = 0; i < menu.MMItems.Length; i++)
		{
			// Delays of 0.2, 0.4 and 0.6 s for Play, Settings and Exit.
			menu.MMItems[i].AddComponent<PlayUIAnim>().delay = 0.2f * (i + 1);
			menu.MMItems[i].AddComponent<EasyTween>();
		}
		menu.MMItems[2].AddComponent<exit>();
		menu.LSPanel = Make("LSPanel", null, false);
		menu.allLevels = new[] { 1, 2, 3 }.Select(n => Add<Button>("Level" + n, menu.LSPanel).gameObject).ToArray();
		// All level buttons start locked; Main prints which ones the menu has opened by the time
		// it has started.
		foreach(GameObject level in menu.allLevels) level.GetComponent<Button>().interactable = false;
		menu.LSItems = menu.allLevels;
		menu.FadePanel = Add<EasyTween>("Fade").gameObject;
		menu.loading = Make("Loading", null, false);
		Add<Text>("hints", menu.loading).gameObject.AddComponent<hintLoading>().hints = new[] { "Buy health in the shop.", "Lock picks open doors." };
		menu.SettingsPanel = Add<EasyTween>("Settings", null, false).gameObject;
		menu.RateUsPanel = Add<EasyTween>("RateUs", null, false).gameObject;
		menu.lowQ = Add<Button>("LowQ");
		menu.highQ = Add<Button>("HighQ");
		menu._inter_mm = Make("inter_mm");
		menu._inter_loading = Make("inter_loading", null, false);
	}
	static void Level()
	{
		game = Add<GameManager>("GameManager");
		game.audioManager = new[] { game.gameObject.AddComponent<AudioSource>() };
		game.levelEnemies = 3;
		game.allKilledComplete = true;
		game.directional_Light = Add<Light>("Directional Light").gameObject;
		// Hard is only the starting value; LevelTests expects a level-1 load to change it and a
		// level-4 load to leave it.
		game.directional_Light.GetComponent<Light>().shadows = LightShadows.Hard;
		game.player = Make("Player");
		game.player.tag = "Player";
		vTopDownController motor = game.player.AddComponent<vTopDownController>();
		// Half health, so the health item's value of 25 takes it to 75 without reaching maxHealth.
		motor.currentHealth = 50;
		motor.maxHealth = 100;
		game.player.AddComponent<Collider>();
		PlayerScript weapons = game.player.AddComponent<PlayerScript>();
		weapons.MeleeWeaponMeshes = new[] { new PlayerScript.Weapon() };
		// maxRounds 5 and 30 are the counts that ShopRulesByType expects a throwable and a ranged
		// purchase to fill roundLeft to.
		weapons.ThrowWeaponPrefabs = new[] { new PlayerScript.Weapon { maxRounds = 5 } };
		weapons.RangedWeaponMeshes = new[] { new PlayerScript.Weapon { maxRounds = 30 } };
		UIController ui = game.uicontroller = Add<UIController>("UIController");
		ui.cash_text_UI = Add<Text>("Cash", ui.gameObject).gameObject;
		ui.lockPick_Count_UI = Add<Text>("LockPicks", ui.gameObject).gameObject;
		ui.people_text_UI = Add<Text>("Enemies", ui.gameObject).gameObject;
		ui.levelComplete_UI = Make("LevelComplete", ui.gameObject, false);
		ui.levelFailed_UI = Make("LevelFailed", ui.gameObject, false);
		// With lastLevel 3, UIController.LevelComplete raises LevelsUnlocked to at most 3; in
		// level 3, next is 4 and nothing changes.
		ui.lastLevel = 3;

		// The dialogue zone is made before its panel so that the zone's Start sets the first line
		// before the panel's AutoType starts typing.
		zone = game.currentAreaOfBreak = Add<TriggerActionScript_Old>("DialogueZone");
		zone.gameObject.AddComponent<AudioSource>();
		zone.activatorTags = new System.Collections.Generic.List<string> { "Player" };
		zone.PointText = new[] { "Find the shop.", "Buy what you need.", "Then clear the street." };
		zone.PointUI = Make("Dialogue", ui.gameObject);
		Add<Text>("Line", zone.PointUI).gameObject.AddComponent<AutoType>();
		Add<Button>("OK", zone.PointUI);
		Add<Button>("Next", zone.PointUI);
		zone.TriggerEnter_Events = new TriggerActionScript_Old.TriggerEvents();
		// Entering the zone locks movement and starts GameManager's Thunder coroutine by name;
		// leaving unlocks movement, and OK hides the dialogue.
		zone.TriggerEnter_Events.AddListener(() => game.LockUnlockPlayerMovement(true));
		zone.TriggerEnter_Events.AddListener(() => game.StartCoroutine("Thunder"));
		zone.TriggerExit_Events = new TriggerActionScript_Old.TriggerEvents();
		zone.TriggerExit_Events.AddListener(() => game.LockUnlockPlayerMovement(false));
		zone.Trigger_ConversationDone_OK = new TriggerActionScript_Old.TriggerEvents();
		zone.Trigger_ConversationDone_OK.AddListener(() => zone.PointUI.SetActive(false));

		GameObject hud = Add<vHUDController>("HUD").gameObject;
		GameObject buyButton = Make("BuyButton", ui.gameObject, false);
		Text buyText = Add<Text>("BuyText", ui.gameObject);
		// The index picks the ItemType in enum order, so health is HealthUp and pistol is
		// RangedWeapon. Costs run 40, 80, 120, 160 and 200; value is 25 for health and 5 for the
		// rest.
		items = new[] { "health", "lockpick", "melee knife", "throwable grenade", "ranged pistol" }.Select((n, i) =>
		{
			vHealthItem item = Add<vHealthItem>(n);
			item.gameObject.AddComponent<AudioSource>();
			item.gameObject.AddComponent<Collider>();
			item.Item_Type = (vHealthItem.ItemType)i;
			item.value = i == 0 ? 25 : 5;
			item.item_cost = 40 * (i + 1);
			// All items share one HUD, buy button and price Text, so leaving any item clears the
			// button and price for all of them.
			item.hud = hud;
			item.buyButton = buyButton;
			item.buyText = buyText;
			// With 2, NoOfBought fires on the second health purchase, as G6_ShopSellsHealth
			// checks.
			item.noOfBought = 2;
			item.NoOfBought = new UnityEvent();
			item.ThisBought = new UnityEvent();
			return item;
		}).ToArray();

		training = Add<TrainingButtonManager>("Training", ui.gameObject);
		training.crouch = Make("CrouchHint", training.gameObject, false);
	}

	/// <summary>
	/// Uses activeInHierarchy, so an object under a hidden parent prints as hidden.
	/// </summary>
	static string Shown(GameObject go) { return go.activeInHierarchy ? "shown" : "hidden"; }
	static string Text(GameObject go) { return "\"" + go.GetComponent<Text>().text + "\""; }

	public static void Main()
	{
		Open(0);
		Console.WriteLine("Menu: level buttons " + string.Join(" ", menu.allLevels.Select(l => l.GetComponent<Button>().interactable ? "open" : "locked")));
		menu.LowQ();
		Console.WriteLine("Low quality: Graphics " + PlayerPrefs.GetInt("Graphics", 1));
		menu.PlayButton();
		// 5.5 s is 352 frames of 1/64 s; every coroutine or Invoke whose wait ends inside them
		// runs.
		Host.Run(5.5);
		Console.WriteLine("Play: level select " + Shown(menu.LSPanel) + ", ads: " + string.Join(", ", ConsoliAds.Instance.calls));
		menu.LoadLevel(1);
		Host.Run(2);
		Console.WriteLine("Load level 1: loading " + Shown(menu.loading) + ", hint " + Text(menu.loading.transform.Find("hints").gameObject));
		// The level's objects are read only after this wait, since Scenes.game points at the
		// level's GameManager only once Host.Load has built the level.
		Host.Run(15);
		UIController ui = game.uicontroller;
		vTopDownController motor = game.player.GetComponent<vTopDownController>();
		Console.WriteLine("Level " + Application.loadedLevel + ": cash " + Text(ui.cash_text_UI) + ", shadows " + game.directional_Light.GetComponent<Light>().shadows);
		Collider player = game.player.GetComponent<Collider>();
		// Touch calls OnTriggerEnter directly on each MonoBehaviour of the zone, with no physics,
		// so the player's position plays no part.
		Host.Touch(zone.gameObject, player, true);
		Host.Run(1);
		Console.WriteLine("Zone entered: dialogue " + Text(zone.PointUI.transform.Find("Line").gameObject) + ", movement locked " + motor.LockMovement);
		// ConversationUpdate pages to the next line; the 2 s run gives the typing time to finish.
		game.ConversationUpdate();
		Host.Run(2);
		Console.WriteLine("Next: " + Text(zone.PointUI.transform.Find("Line").gameObject));
		game.ConversationComplete();
		Host.Touch(zone.gameObject, player, false);
		Console.WriteLine("OK, zone left: dialogue " + Shown(zone.PointUI) + ", movement locked " + motor.LockMovement);
		Host.Touch(items[0].gameObject, player, true);
		Console.WriteLine("At the health item: buy button " + Shown(items[0].buyButton) + ", price " + items[0].buyText.text);
		game.UseItem();
		Console.WriteLine("Bought: health " + motor.currentHealth + ", cash " + Text(ui.cash_text_UI));
		game.AddCash(100);
		// One kill per enemy in levelEnemies; the 1.5 s run covers the delay that
		// G5_LastKillCompletesLevel measures between the last kill and the level-complete screen.
		for(int i = 0; i < game.levelEnemies; i++) game.EnemyKilled();
		Host.Run(1.5);
		Console.WriteLine("Cash found, enemies " + Text(ui.people_text_UI) + ": level complete " + Shown(ui.levelComplete_UI) + ", LevelsUnlocked " + PlayerPrefs.GetInt("LevelsUnlocked", 1));
	}
}
