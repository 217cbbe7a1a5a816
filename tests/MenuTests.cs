// Loading, sounds, the menus, their panels and the story screen.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LoadingAsksForAnInterstitialAndContinueOpensTheMenus()
	{
		// At 4.9 seconds the spinner has turned but no interstitial has been asked for; by 5.1
		// seconds it has.
		Host.Run(4.9f);
		Assert.NotEqual(0, Find("Loading/Spinner").transform.rotation.z);
		Assert.DoesNotContain("android ProveriInterstitialStart", Log());
		Host.Run(0.2f);
		Assert.Contains("android ProveriInterstitialStart", Log());
		// The reply ima from the Android side swaps the spinner for a Continue button.
		Host.Send(Find("Loading"), "ProverioInterstitial", "ima");
		Assert.True(Shown("Loading/Continue"));
		Assert.False(Shown("Loading/Spinner"));
		Tap("Loading/Continue");
		// Continue reports that the game has started and then opens the Menus scene.
		Assert.Contains("android FluriGameStarted", Log());
		Assert.Equal("Menus", Host.LoadedScene);
	}

	[Fact]
	public void AnyOtherReplyGoesStraightToTheMenus()
	{
		// Reaching the menus this way sends no game-start event, unlike Continue.
		ToMenus();
		Assert.Equal("Menus", Host.LoadedScene);
		Assert.DoesNotContain("android FluriGameStarted", Log());
	}

	[Fact]
	public void SoundsStartInFrenchAndObeyTheSettings()
	{
		ZvuciIgra sounds = Find("Zvuci").GetComponent<ZvuciIgra>();
		// A fresh start uses the French texts, Localized 1, and data holds those texts by index.
		Assert.Equal(1, PlayerPrefs.GetInt("Localized"));
		Assert.Equal("JOUER", sounds.data[0]);
		Assert.Equal("ATTRAPE LES BONUS\nAVANT QU'ILS DISPARAISSENT !", sounds.data[31]);
		// Background music starts as soon as the sound object is present.
		Assert.Contains("sound pozadinska", Log());
		sounds.clickSound();
		Assert.Contains("sound click", Log());

		// Music, sounds and vibration are switched off before the loading scene is restarted.
		foreach (string key in new[] { "Music", "Sounds", "Vibrate" })
		{
			PlayerPrefs.SetInt(key, 0);
		}
		// These one-shot flags are set here so the test can show that the restart clears all three
		// to 0.
		PlayerPrefs.SetInt("UnlockCampaign", 2);
		PlayerPrefs.SetInt("ShowMagoo", 1);
		PlayerPrefs.SetInt("HomeBtn", 3);
		Host.Start("Loading");
		sounds = Find("Zvuci").GetComponent<ZvuciIgra>();
		sounds.clickSound();
		sounds.explode();
		// With sound off, neither a click nor an explosion reaches the log.
		Assert.DoesNotContain(Log(), l => l.StartsWith("sound"));
		Assert.False(sounds.vibrate);
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockCampaign") + PlayerPrefs.GetInt("ShowMagoo") + PlayerPrefs.GetInt("HomeBtn"));
	}

	[Fact]
	public void VoicesFollowAStreakOfWrongAnswersAndTheLanguageCanChange()
	{
		ZvuciIgra sounds = Find("Zvuci").GetComponent<ZvuciIgra>();
		// Two errors in a row play no voice; the third one in a row does.
		sounds.errorSound();
		sounds.errorSound();
		Assert.DoesNotContain("sound voiceWrong3inARow", Log());
		sounds.errorSound();
		Assert.Contains("sound voiceWrong3inARow", Log());

		// Switching to English stores Localized 0.
		sounds.PromeniJezik("local_en");
		Assert.Equal(0, PlayerPrefs.GetInt("Localized"));
		sounds.data = new[] { "\u0633\u0644\u0627\u0645" };
		// SrediArapski rewrites each entry of data in place; this four-character input comes out
		// as three characters.
		sounds.SrediArapski();
		Assert.Equal("\uFEE1\uFEFC\uFEB3", sounds.data[0]);
	}

	[Fact]
	public void MainMenuWritesTheProgressTableAndOpensItsScreens()
	{
		ToMenus();
		// Opening the menus fills the progress table: a key exists as far as Level-5-8-4,
		// HasCampaign14 is set and HasCampaign24 is not.
		Assert.True(PlayerPrefs.HasKey("Level-5-8-4"));
		Assert.Equal(1, PlayerPrefs.GetInt("HasCampaign14"));
		Assert.Equal(0, PlayerPrefs.GetInt("HasCampaign24"));
		// With HomeBtn unset, the menus open on the difficulty screen.
		Assert.True(Shown("DifficultyMenu"));
		Tap("DifficultyMenu/Back");
		Assert.False(Shown("DifficultyMenu"));
		Assert.Equal("JOUER", Text("MainMenu/PlayText"));
		Tap("MainMenu/Settings");
		Assert.True(Shown("SettingsPanel"));
		Tap("SettingsPanel/Frame/ButtonClose");
		Tap("MainMenu/Play");
		Assert.True(Shown("DifficultyMenu"));
		Assert.False(Shown("MainMenu"));
		Tap("DifficultyMenu/Back");
		// Escape on the main menu quits the application.
		Escape();
		Assert.True(Host.Quit);
	}

	[Fact]
	public void HomeBtnPicksTheOneScreenThatOpens()
	{
		// The index is the HomeBtn value; 0 and 3 both name the difficulty menu, so Distinct
		// leaves three screens, plus the main menu, to check.
		string[] screens = { "DifficultyMenu", "LevelChooser", "CampaignChooser", "DifficultyMenu" };
		for (int home = 1; home < 4; home++)
		{
			Host.Start("Loading");
			PlayerPrefs.SetInt("HomeBtn", home);
			ToMenus();
			// Exactly one of the four screens is shown, the one HomeBtn names: 1 the level
			// chooser, 2 the campaign chooser, 3 the difficulty menu.
			Assert.Equal(new[] { screens[home] }, screens.Distinct().Concat(new[] { "MainMenu" }).Where(Shown));
		}
	}

	[Fact]
	public void PanelsShowTheirTitleAndCloseToTheMainMenu()
	{
		ToMenus();
		Tap("DifficultyMenu/Back");
		Tap("MainMenu/LeaderBoard");
		Assert.Equal("Leader board", Text("LeaderBoardPanel/Frame/Title"));
		Tap("LeaderBoardPanel/Frame/ButtonClose");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("LeaderBoardPanel"));
		Tap("MainMenu/LeaderBoard");
		// The second close button also leads back to the main menu.
		Tap("LeaderBoardPanel/Frame/ButtonClose2");
		Assert.True(Shown("MainMenu"));
		Tap("MainMenu/LeaderBoard");
		// Escape while the panel is open quits the application rather than just closing the panel.
		Escape();
		Assert.True(Host.Quit);
	}

	[Fact]
	public void DifficultyIsSavedAndOpensTheCampaignChooser()
	{
		ToMenus();
		Assert.Equal("FACILE", Text("DifficultyMenu/Difficulty1/Label"));
		Tap("DifficultyMenu/Settings");
		Assert.True(Shown("SettingsPanel"));
		Tap("SettingsPanel/Frame/ButtonClose");
		Tap("MainMenu/Play");
		// Empties the log so that only the difficulty click is checked below.
		Log();
		Tap("DifficultyMenu/Difficulty3/Button");
		Assert.Equal(3, PlayerPrefs.GetInt("Difficulty"));
		Assert.Contains("android ClickDifficulty 3", Log());
		Assert.True(Shown("CampaignChooser"));
		Assert.False(Shown("DifficultyMenu"));
	}

	[Fact]
	public void TheMascotCongratulatesAfterTheLastCampaignAndLeaves()
	{
		foreach (bool tapped in new[] { false, true })
		{
			Host.Start("Loading");
			// ShowMagoo together with HomeBtn 3 brings the mascot onto the difficulty screen, and
			// the flag is cleared at once so it appears only one time.
			PlayerPrefs.SetInt("ShowMagoo", 1);
			PlayerPrefs.SetInt("HomeBtn", 3);
			ToMenus();
			Assert.StartsWith("Congratulations", Text("DifficultyMenu/Cloud/CloudText"));
			Assert.Contains("sound difficulty", Log());
			Assert.Equal(0, PlayerPrefs.GetInt("ShowMagoo"));
			if (tapped)
			{
				Tap("DifficultyMenu/Dark");
			}
			// Left alone, the mascot is still there after 7 seconds; a tap on the dark backdrop
			// sends it off within 1.5 seconds, and 3 seconds later both are hidden.
			Host.Run(tapped ? 1.5f : 7f);
			Assert.Equal(tapped, !Shown("DifficultyMenu/Magoo"));
			Host.Run(3);
			Assert.False(Shown("DifficultyMenu/Magoo"));
			Assert.False(Shown("DifficultyMenu/Dark"));
		}
	}

	[Fact]
	public void CampaignChooserLocksUnlocksAndOpensTheLevels()
	{
		ToMenus();
		Tap("DifficultyMenu/Difficulty2/Button");
		// At difficulty 2 only campaign 1 is open; tapping a locked campaign plays a sound and
		// stays on the chooser.
		Assert.False(Shown("CampaignChooser/Campaign1/Lock"));
		Assert.True(Shown("CampaignChooser/Campaign2/Lock"));
		Tap("CampaignChooser/Campaign2/Button");
		Assert.Contains("sound locked", Log());
		Assert.True(Shown("CampaignChooser"));
		Tap("CampaignChooser/Campaign1/Button");
		Assert.Equal(1, PlayerPrefs.GetInt("Campaign"));
		Assert.True(Shown("LevelChooser"));
		// Two presses of Escape step back from the level chooser, through the campaign chooser, to
		// the difficulty menu.
		Escape();
		Escape();
		Assert.True(Shown("DifficultyMenu"));

		// UnlockCampaign 2 is used up on the next visit: campaign 2 opens, is recorded in
		// HasCampaign22, and the flag drops to 0.
		PlayerPrefs.SetInt("UnlockCampaign", 2);
		Log();
		Tap("DifficultyMenu/Difficulty2/Button");
		Assert.Contains("sound campaignOk", Log());
		Assert.False(Shown("CampaignChooser/Campaign2/Lock"));
		Assert.Equal(1, PlayerPrefs.GetInt("HasCampaign22"));
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockCampaign"));
	}

	[Fact]
	public void LevelChooserShowsLocksAndStarsAndOpensTheStory()
	{
		ToMenus();
		// Star keys for levels 1 and 2 of campaign 1 at difficulty 2, the buttons chosen below.
		PlayerPrefs.SetInt("Level-1-1-2stars", 2);
		PlayerPrefs.SetInt("Level-1-2-2stars", 1);
		Tap("DifficultyMenu/Difficulty2/Button");
		Tap("CampaignChooser/Campaign1/Button");
		// One string per level, holding L for a shown lock and S for each shown star, with -
		// otherwise; level 3 is open with no stars and level 4 is locked.
		string[] shown = Enumerable.Range(1, 4).Select(l => string.Concat(new[] { "Lock", "Star1", "Star2", "Star3" }.Select(c => Shown("LevelChooser/Level" + l + "/" + c) ? c[0] : '-'))).ToArray();
		Assert.Equal(new[] { "-SS-", "-S--", "----", "L---" }, shown);
		Vector2 corner = Find("LevelChooser/Level1/Icon").GetComponent<MeshFilter>().mesh.uv[0];
		Assert.Equal((0.5f, 0.375f), (corner.x, corner.y));

		Tap("LevelChooser/Level4/Button");
		Assert.Contains("sound lockedLevel", Log());
		// More goes back to the campaign chooser.
		Tap("LevelChooser/More");
		Assert.True(Shown("CampaignChooser"));
		Tap("CampaignChooser/Campaign1/Button");
		// Choosing an open level saves its number and loads the story scene.
		Tap("LevelChooser/Level3/Button");
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Intermezzo", Host.LoadedScene);
	}

	[Fact]
	public void StoryTellsTheLevelAndLeadsToTheGame()
	{
		ToMenus();
		PlayerPrefs.SetInt("Campaign", 4);
		PlayerPrefs.SetInt("Level", 3);
		// The Campaign and Level prefs choose the story text and the background, here background4.
		Application.LoadLevel("Intermezzo");
		Host.Run(0.1f);
		Assert.Equal("NIVEAU 4-3\nPARTIE À TEMPS LIMITÉ\nTU AS 30 SECONDES !\nDÉSAMORCE LES BOMBES À TEMPS !\nATTRAPE LES BONUS\nAVANT QU'ILS DISPARAISSENT !\nATTRAPE LE BONBON !", Text("Intermezzo/LocalizedStory"));
		Assert.Equal("background4", Find("Intermezzo/Background").GetComponent<Renderer>().material.mainTexture.name);
		Tap("Intermezzo/Background");
		Assert.Equal("Game", Host.LoadedScene);

		PlayerPrefs.SetInt("Campaign", 1);
		PlayerPrefs.SetInt("Level", 1);
		Application.LoadLevel("Intermezzo");
		Host.Run(0.1f);
		// Campaign 1 is a moves game with 7 moves, and Escape from the story goes back to the
		// level chooser.
		Assert.Contains("PARTIE À COUPS LIMITÉS\nTU AS 7 COUPS !", Text("Intermezzo/LocalizedStory"));
		Escape();
		Assert.Equal("Menus", Host.LoadedScene);
		Assert.True(Shown("LevelChooser"));
	}
}
