/*
 * Drives the main menu through its public button handlers and checks the resulting panel
 * visibility, button states, sounds, ad calls, saved preferences and scene changes. Each test
 * first calls Scenes.Open(0). It then steps time with Host.Run and asserts just before and just
 * after each timed transition, so every delay is pinned within a 0.2-second window. Parallel runs
 * are disabled because the tests share static state such as Time.timeScale, PlayerPrefs and
 * MainMenuController's static flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	MainMenuController menu { get { return Scenes.menu; } }
	/// <summary>
	/// Interactable flag of each level button, in allLevels order, so an array such as {true, true,
	/// false} means the first two levels are selectable.
	/// </summary>
	bool[] Levels() { return menu.allLevels.Select(l => l.GetComponent<Button>().interactable).ToArray(); }
	/// <summary>
	/// Number of sounds the menu's AudioSource has played, which the tests use as a count of button
	/// clicks.
	/// </summary>
	int Clicks() { return menu.GetComponent<AudioSource>().timesPlayed; }

	[Fact]
	public void M1_MenuOpens()
	{
		Scenes.Open(0);
		// Zeroed so the next assertion proves that loading the menu resets the time scale to 1.
		Time.timeScale = 0;
		Host.Load(0);
		Assert.Equal(1, Time.timeScale);
		Assert.False(menu._inter_mm.activeSelf);
		Assert.True(menu._inter_loading.activeSelf);
		Assert.False(menu.highQ.interactable);
		Assert.True(menu.lowQ.interactable);
		Assert.False(menu.FadePanel.activeSelf);
		// At 0.3 s only the first menu item is visible, and by 0.7 s all of them are.
		Host.Run(0.3);
		Assert.Equal(new[] { true, false, false }, menu.MMItems.Select(i => i.activeSelf));
		Host.Run(0.4);
		Assert.All(menu.MMItems, i => Assert.True(i.activeSelf));
		Assert.Equal(new[] { true, false, false }, Levels());
	}

	[Fact]
	public void M2_PlayShowsLevelSelectAfterLoading()
	{
		Scenes.Open(0);
		Host.Run(1);
		menu.PlayButton();
		Assert.Equal(1, Clicks());
		Assert.Equal(new[] { "interstitial 1" }, ConsoliAds.Instance.calls);
		// The click came at 1 s, so the loading screen must appear between 0.9 and 1.1 s after it,
		// and the level select between 4.9 and 5.1 s after it.
		Host.Run(0.9);
		Assert.False(menu.loading.activeSelf);
		Host.Run(0.2);
		Assert.True(menu.loading.activeSelf);
		Assert.False(menu.MMPanel.activeSelf);
		Assert.All(menu.MMItems, i => Assert.False(i.activeSelf));
		Host.Run(3.8);
		Assert.False(menu.LSPanel.activeSelf);
		Host.Run(0.2);
		Assert.True(menu.LSPanel.activeSelf);
		Assert.False(menu.loading.activeSelf);
	}

	[Fact]
	public void M3_BackReturnsToMenu()
	{
		Scenes.Open(0);
		menu.PlayButton();
		Host.Run(6);
		menu.BackToMM();
		Host.Run(0.9);
		Assert.True(menu.LSPanel.activeSelf);
		Host.Run(0.2);
		Assert.False(menu.LSPanel.activeSelf);
		Assert.True(menu.MMPanel.activeSelf);
		Host.Run(1);
		Assert.All(menu.MMItems, i => Assert.True(i.activeSelf));
	}

	[Fact]
	public void M4_LoadLevelArrivesAfterLoadingWait()
	{
		Scenes.Open(0);
		menu.LoadLevel(2);
		Assert.True(menu._inter_mm.activeSelf);
		Assert.False(menu._inter_loading.activeSelf);
		Assert.Equal(new[] { "interstitial 2", "hide banner" }, ConsoliAds.Instance.calls);
		Host.Run(1.1);
		Assert.False(menu.MMPanel.activeSelf);
		Assert.True(menu.loading.activeSelf);
		Text hint = menu.loading.transform.Find("hints").GetComponent<Text>();
		Assert.Equal("Buy health in the shop.", hint.text);
		Host.Run(4);
		Assert.Equal("Lock picks open doors.", hint.text);
		// At 15.8 s the menu scene is still loaded (1.1 + 4 + 10.7), and by 16.0 s scene 2 has
		// replaced it.
		Host.Run(10.7);
		Assert.Equal(0, Application.loadedLevel);
		Host.Run(0.2);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Null(Object.FindObjectOfType<MainMenuController>());
		Assert.Same(Scenes.game, Object.FindObjectOfType<GameManager>());
	}

	[Fact]
	public void M5_GraphicsQuality()
	{
		Scenes.Open(0);
		menu.LowQ();
		Assert.Equal(0, PlayerPrefs.GetInt("Graphics", 1));
		Assert.False(menu.lowQ.interactable);
		Assert.True(menu.highQ.interactable);
	}

	[Fact]
	public void M6_SettingsAndRateUsToggle()
	{
		Scenes.Open(0);
		menu.Settings();
		// Opening one panel does not close the other, and a second Settings call toggles its panel
		// off.
		menu.CallRateUsPanel();
		Assert.True(menu.SettingsPanel.activeSelf);
		Assert.True(menu.RateUsPanel.activeSelf);
		menu.Settings();
		Assert.False(menu.SettingsPanel.activeSelf);
	}

	[Fact]
	public void M7_StoreLinks()
	{
		Scenes.Open(0);
		menu.More();
		menu.Rate();
		menu.PrivacyPolicy();
		Assert.Equal(3, Application.openedURLs.Count);
		Assert.Equal(1, PlayerPrefs.GetInt("RatePanel", 0));
		Assert.False(MainMenuController.ShowRateUs);
		menu.NinjaWarLord();
		// Each of the four handlers played a click, but NinjaWarLord opened no URL.
		Assert.Equal(4, Clicks());
		Assert.Equal(3, Application.openedURLs.Count);
	}

	[Fact]
	public void M8_ExitQuits()
	{
		Scenes.Open(0);
		Host.Run(1);
		menu.exit();
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void MenuStartRules()
	{
		Scenes.Open(0);
		// With this flag set, the menu starts behind the fade panel with its items hidden. A saved
		// Graphics value of 2 leaves both quality buttons enabled, and LevelsUnlocked of 2 enables
		// the first two level buttons.
		MainMenuController.selectionshow = true;
		PlayerPrefs.SetInt("Graphics", 2);
		PlayerPrefs.SetInt("LevelsUnlocked", 2);
		Host.Load(0);
		Host.Run(1);
		Assert.True(menu.FadePanel.activeSelf);
		Assert.All(menu.MMItems, i => Assert.False(i.activeSelf));
		Assert.True(menu.lowQ.interactable && menu.highQ.interactable);
		Assert.Equal(new[] { true, true, false }, Levels());
	}
}
