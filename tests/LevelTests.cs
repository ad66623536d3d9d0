/*
 * Checks GameManager, UIController and the shop, dialogue and training scripts against the level
 * scene that Scenes builds. Each test calls Scenes.Open first, which resets Host and PlayerPrefs,
 * so tests share no state. Time passes only through Host.Run, so each asserted delay is a count of
 * 1/64 s frames. A check just before and one just after an expected moment bracket it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// A property, not a field, because every Open or Load builds a new GameManager.
	/// </summary>
	GameManager game { get { return Scenes.game; } }
	UIController ui { get { return game.uicontroller; } }
	vTopDownController motor { get { return game.player.GetComponent<vTopDownController>(); } }
	PlayerScript weapons { get { return game.player.GetComponent<PlayerScript>(); } }
	string TextOf(GameObject textObject) { return textObject.GetComponent<Text>().text; }
	string Line() { return Scenes.zone.PointUI.transform.Find("Line").GetComponent<Text>().text; }
	void Enter(GameObject zone, bool enter = true) { Host.Touch(zone, game.player.GetComponent<Collider>(), enter); }
	/// <summary>
	/// Enters the item, buys it and runs 1.1 s, so ActivateItemUse's one-second re-enable has
	/// happened before the next purchase. Returns the cash spent, 0 when the purchase is refused.
	/// </summary>
	float Buy(int item)
	{
		float cash = game.cashEarned;
		Enter(Scenes.items[item].gameObject);
		game.UseItem();
		Host.Run(1.1);
		return cash - game.cashEarned;
	}

	[Fact]
	public void G1_LevelStart()
	{
		Scenes.Open(1);
		Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.Equal(LightShadows.Soft, game.directional_Light.GetComponent<Light>().shadows);
		Assert.Equal("500$", TextOf(ui.cash_text_UI));
		PlayerPrefs.SetInt("Graphics", 0);
		// Load keeps PlayerPrefs, so Graphics 0 reaches the rebuilt level.
		Host.Load(1);
		Assert.Equal(LightShadows.None, game.directional_Light.GetComponent<Light>().shadows);
		// Build index 4 also builds a level; there, the test expects Hard to stay.
		Host.Load(4);
		Assert.Equal(LightShadows.Hard, game.directional_Light.GetComponent<Light>().shadows);
	}

	[Fact]
	public void G2_ThunderFlashesAndRepeatsWhilePaused()
	{
		Scenes.Open(1);
		Enter(Scenes.zone.gameObject);
		// With scaled time stopped, the flashes have to come from realtime waits; each change of
		// ambient light is logged with its realtime.
		Time.timeScale = 0;
		List<(double, Color)> flashes = new List<(double, Color)>();
		for(int i = 0; i < 1000 && flashes.Count < 5; i++)
		{
			Host.Run(Host.frame);
			if(flashes.Count == 0 ? RenderSettings.ambientLight != default : flashes[^1].Item2 != RenderSettings.ambientLight) flashes.Add((Host.realtime, RenderSettings.ambientLight));
		}
		Assert.Equal(new[] { Color.white, Color.grey, Color.white, Color.grey, Color.white }, flashes.ConvertAll(f => f.Item2));
		// The first white flash comes about 5 s after entering, the white-grey-white-grey run
		// takes 0.3 to 0.35 s, and the next white follows 5 s later.
		Assert.InRange(flashes[0].Item1, 5, 5.05);
		Assert.InRange(flashes[3].Item1 - flashes[0].Item1, 0.3, 0.35);
		Assert.InRange(flashes[4].Item1 - flashes[3].Item1, 5, 5.05);
	}

	[Fact]
	public void G3_Cash()
	{
		Scenes.Open(1);
		game.AddCash(100);
		Assert.Equal("600$", TextOf(ui.cash_text_UI));
		Assert.Equal(600, PlayerPrefs.GetFloat("CashEarned", 0));
		Assert.Equal(1, game.audioManager[0].timesPlayed);
		game.RemoveCash(50);
		Assert.Equal("550$", TextOf(ui.cash_text_UI));
		Host.Load(1);
		Assert.Equal("550$", TextOf(ui.cash_text_UI));
	}

	[Fact]
	public void G4_LockPicks()
	{
		Scenes.Open(1);
		game.AddLockPick(5);
		game.RemoveLockPick(2);
		Assert.Equal("3", TextOf(ui.lockPick_Count_UI));
	}

	[Fact]
	public void CashAndLockPickBounds()
	{
		Scenes.Open(1);
		// 500 + 490 = 990 and 990 + 50 = 1040 are accepted; the test expects a further 50 to be
		// refused at 1040.
		game.AddCash(490);
		game.AddCash(50);
		Assert.Equal(1040, game.cashEarned);
		game.AddCash(50);
		Assert.Equal(1040, game.cashEarned);
		game.cashEarned = 30;
		// 30 - 50 = -20 is allowed once; the second removal, from a negative balance, is expected
		// to change nothing.
		game.RemoveCash(50);
		game.RemoveCash(50);
		Assert.Equal("-20$", TextOf(ui.cash_text_UI));
		// 98 + 5 = 103 goes through, the next + 5 does not, and removing from 0 leaves 0.
		game.lockpickCount = 98;
		game.AddLockPick(5);
		game.AddLockPick(5);
		Assert.Equal(103, game.lockpickCount);
		game.lockpickCount = 0;
		game.RemoveLockPick(1);
		Assert.Equal(0, game.lockpickCount);
	}

	[Fact]
	public void G5_LastKillCompletesLevel()
	{
		Scenes.Open(1);
		game.EnemyKilled();
		game.EnemyKilled();
		Host.Run(2);
		Assert.False(ui.levelComplete_UI.activeSelf);
		game.EnemyKilled();
		// The counter reads kills over levelEnemies; the screen is expected between 0.9 and 1.1 s
		// after the last kill.
		Assert.Equal("3 / 3", TextOf(ui.people_text_UI));
		Host.Run(0.9);
		Assert.False(ui.levelComplete_UI.activeSelf);
		Host.Run(0.2);
		Assert.True(ui.levelComplete_UI.activeSelf);
	}

	[Fact]
	public void G6_ShopSellsHealth()
	{
		Scenes.Open(1);
		vHealthItem health = Scenes.items[0];
		int thisBought = 0, noOfBought = 0;
		health.ThisBought.AddListener(() => thisBought++);
		health.NoOfBought.AddListener(() => noOfBought++);
		Enter(health.gameObject);
		Assert.Same(health, game.currentItem);
		Assert.True(health.buyButton.activeSelf);
		Assert.Equal("40$", health.buyText.text);
		game.UseItem();
		// 50 + 25 = 75 health, and 500 - 40 = 460 cash.
		Assert.Equal(75, motor.currentHealth);
		Assert.Equal(75, health.hud.GetComponent<vHUDController>().health);
		Assert.Equal("460$", TextOf(ui.cash_text_UI));
		Assert.Equal(1, health.GetComponent<AudioSource>().timesPlayed);
		Assert.False(health.GetComponent<Collider>().enabled);
		Assert.False(health.buyButton.activeSelf);
		Assert.Equal("", health.buyText.text);
		Assert.Equal((1, 0), (thisBought, noOfBought));
		Host.Run(1.1);
		Assert.True(health.GetComponent<Collider>().enabled);
		game.UseItem();
		// The second health purchase reaches noOfBought = 2, so NoOfBought fires once.
		Assert.Equal((2, 1), (thisBought, noOfBought));
		Enter(health.gameObject, false);
		Assert.Null(game.currentItem);
	}

	[Fact]
	public void ShopRulesByType()
	{
		Scenes.Open(1);
		motor.currentHealth = 100;
		game.cashEarned = 1000;
		// At full health, nothing is charged and no sound plays.
		Assert.Equal(0, Buy(0));
		Assert.Equal(0, Scenes.items[0].GetComponent<AudioSource>().timesPlayed);
		Assert.Equal(80, Buy(1));
		Assert.Equal(5, game.lockpickCount);
		Assert.Equal(120, Buy(2));
		Assert.True(weapons.MeleeWeaponMeshes[0].isAvailable);
		Assert.Equal(160, Buy(3));
		Assert.Equal(5, weapons.ThrowWeaponPrefabs[0].roundLeft);
		weapons.ThrowWeaponPrefabs[0].roundLeft = 0;
		// Refilling an owned throwable costs half of 160, that is 80, and fills roundLeft back to
		// maxRounds 5.
		Assert.Equal(80, Buy(3));
		Assert.Equal(5, weapons.ThrowWeaponPrefabs[0].roundLeft);
		Assert.Equal(200, Buy(4));
		weapons.RangedWeaponMeshes[0].roundLeft = 1;
		Assert.Equal(100, Buy(4));
		Assert.Equal(30, weapons.RangedWeaponMeshes[0].roundLeft);
		// After the rename, the pistol purchase is expected to be refused, while its AudioSource
		// counts three plays across the three pistol attempts.
		Scenes.items[4].name = "pistol";
		weapons.RangedWeaponMeshes[0].roundLeft = 1;
		Assert.Equal(0, Buy(4));
		Assert.Equal(1, weapons.RangedWeaponMeshes[0].roundLeft);
		Assert.Equal(3, Scenes.items[4].GetComponent<AudioSource>().timesPlayed);
	}

	[Fact]
	public void G7_LevelCompleteUnlocksNextLevel()
	{
		Scenes.Open(1);
		game.LevelComplete_Direct(2);
		// The screen is expected about 2 s after the call, with the motor's time scale at 0.
		Host.Run(1.9);
		Assert.False(ui.levelComplete_UI.activeSelf);
		Host.Run(0.2);
		Assert.True(ui.levelComplete_UI.activeSelf);
		Assert.Equal(0, motor.timeScale);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked", 1));
	}

	[Fact]
	public void LevelCompleteRules()
	{
		Scenes.Open(1);
		// With the count already at levelEnemies, a further kill is expected not to complete the
		// level.
		game.enemiesDefeated = 3;
		game.EnemyKilled();
		Host.Run(1.5);
		Assert.False(ui.levelComplete_UI.activeSelf);
		// The completion wait runs on scaled time, so at time scale 0 the screen never shows.
		Time.timeScale = 0;
		game.LevelComplete_Direct(1);
		Host.Run(3);
		Assert.False(ui.levelComplete_UI.activeSelf);
		// In level 3, next is 4, above lastLevel 3, so LevelsUnlocked keeps its default of 1.
		Host.Load(3);
		Time.timeScale = 1;
		game.LevelComplete_Direct(0);
		Host.Run(0.1);
		Assert.True(ui.levelComplete_UI.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked", 1));
	}

	[Fact]
	public void G8_LevelFailed()
	{
		Scenes.Open(1);
		// Failure shows after about 1 s and pauses both the engine and the motor.
		game.LevelFailed_Direct(1);
		Host.Run(1.1);
		Assert.True(ui.levelFailed_UI.activeSelf);
		Assert.Equal((0f, 0f), (Time.timeScale, motor.timeScale));
	}

	[Fact]
	public void G9_PauseAndResume()
	{
		Scenes.Open(1);
		game.PauseGame(0);
		Assert.Equal((0f, 0f), (Time.timeScale, motor.timeScale));
		game.PauseGame(1);
		Assert.Equal((1f, 1f), (Time.timeScale, motor.timeScale));
	}

	[Fact]
	public void G10_LockAndUnlockMovement()
	{
		Scenes.Open(1);
		game.LockUnlockPlayerMovement(true);
		Assert.True(motor.LockMovement);
		game.LockUnlockPlayerMovement(false);
		Assert.False(motor.LockMovement);
	}

	[Fact]
	public void G11_TriggerZoneFiresForActivatorTagsOnly()
	{
		Scenes.Open(1);
		AudioSource sound = Scenes.zone.GetComponent<AudioSource>();
		game.player.tag = "Enemy";
		Enter(Scenes.zone.gameObject);
		Assert.False(motor.LockMovement);
		game.player.tag = "Player";
		Enter(Scenes.zone.gameObject);
		Assert.True(motor.LockMovement);
		Assert.Equal(1, sound.timesPlayed);
		Enter(Scenes.zone.gameObject, false);
		Assert.False(motor.LockMovement);
	}

	[Fact]
	public void G12_DialoguePagesToTheLastLine()
	{
		Scenes.Open(1);
		Host.Run(0.2);
		Assert.StartsWith("Find", Line());
		game.ConversationUpdate();
		Host.Run(1.5);
		Assert.Equal("Buy what you need.", Line());
		Assert.True(Scenes.zone.PointUI.transform.Find("Next").gameObject.activeSelf);
		game.ConversationUpdate();
		Host.Run(1.5);
		Assert.False(Scenes.zone.PointUI.transform.Find("Next").gameObject.activeSelf);
		game.ConversationUpdate();
		Assert.Equal("Then clear the street.", Line());
		game.ConversationComplete();
		Assert.False(Scenes.zone.PointUI.activeSelf);
	}

	[Fact]
	public void T1_TrainingHintShowsOnce()
	{
		Scenes.Open(1);
		TrainingButtonManager training = Scenes.training;
		// The hint is expected after 4 s; a second call for the same hint is expected to show
		// nothing.
		training.WaitForSecondCustom(training.crouch);
		Host.Run(3.9);
		Assert.False(training.crouch.activeSelf);
		Host.Run(0.2);
		Assert.True(training.crouch.activeSelf);
		training.crouch.SetActive(false);
		training.WaitForSecondCustom(training.crouch);
		Host.Run(4.2);
		Assert.False(training.crouch.activeSelf);
	}
}
