// The game, its limits, helpers, bonus, pause and dialogs.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	[Fact]
	public void RightAnswersWalkTheClawToThePrizeAndWinTheLevel()
	{
		ToMenus();
		Tap("DifficultyMenu/Difficulty1/Button");
		Tap("CampaignChooser/Campaign1/Button");
		Tap("LevelChooser/Level1/Button");
		// Tapping the story background leads into the Game scene, and RunUntil waits up to 5
		// seconds for it to load.
		Host.Tap(Find("Intermezzo/Background").transform);
		RunUntil(() => Host.LoadedScene == "Game", 5);
		// The scoring effect's spot, set away from the origin before the game reads it.
		Transform emitter = Find("Emitter").transform;
		emitter.position = new Vector3(2, 9, 0);
		Host.Frame();
		Assert.True(WaitForEquation());
		Assert.Contains("android levelStarted 1 1", Log());
		// The claw's height before any answer, compared after the first right answer to show that
		// the claw moved.
		float start = Find("Claw").transform.position.y;
		Assert.True(Answer(true));
		// A right answer adds 10 points, which the score shows as four digits.
		Assert.Equal("0010", Text("Score"));
		Assert.Equal(new Vector3(2, 9, 0), emitter.position);
		Assert.NotEqual(start, Find("Claw").transform.position.y);
		Assert.True(Answer(true));
		// On level 1-1 two right answers reach the prize, so no third equation comes and Answer
		// returns false.
		Assert.False(Answer(true));
		Assert.True(Shown("Dialogs/Win"));
		Assert.True(Shown("Dialogs/NewBest"));
		Assert.Contains("android levelWon 1 1", Log());
		// The best score of 50 is saved under the Level-1-1-1 key, and its 3 stars under the same
		// key with stars appended.
		Assert.Equal(50, PlayerPrefs.GetInt("Level-1-1-1"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level-1-1-1stars"));
		Assert.True(RunUntil(() => Text("Dialogs/Win/Score") == "50", 5));
		Host.Run(1);
		// Once the dialog has counted up to 50, one more second lets the third star grow to a
		// scale of 8.
		Assert.Equal(8, Find("Dialogs/Win/Star3").transform.localScale.x, 3);
	}

	[Fact]
	public void RunningOutOfMovesEndsTheLevelOnce()
	{
		StartLevel(1, 1, 1);
		// Level 1-1 gives 7 moves, and each wrong answer spends one, so four of them take the
		// counter from 07 to 03.
		Assert.Equal("07", Text("Moves/Counter"));
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Answer(false));
		}
		// After three moves the counter is still white; after the fourth it shows 03 and turns
		// red.
		Assert.Equal(Color.white, Find("Moves/Counter").GetComponent<MeshRenderer>().material.color);
		Assert.True(Answer(false));
		Assert.Equal("03", Text("Moves/Counter"));
		Assert.Equal(Color.red, Find("Moves/Counter").GetComponent<MeshRenderer>().material.color);
		Assert.True(Answer(false));
		Assert.True(Answer(false));
		// The seventh wrong answer uses the last move, so the level ends and no further equation
		// follows.
		Assert.False(Answer(false));
		Assert.Equal("00", Text("Moves/Counter"));
		Assert.True(Shown("Dialogs/Lose"));
		Assert.Equal("NIVEAU ÉCHOUÉ", Text("Dialogs/Lose/Title"));
		Host.Run(2);
		// Even two seconds after the end, the failure has been reported only once.
		Assert.Single(Log(), l => l == "android levelFailed 1 1");
		// Escape on the lose dialog goes back to the level chooser in the Menus scene.
		Escape();
		Assert.Equal("Menus", Host.LoadedScene);
		Assert.True(Shown("LevelChooser"));
	}

	[Fact]
	public void HelpersAddMovesTimeAndAnswerUntilTheirCountIsZero()
	{
		StartLevel(1, 1, 1);
		// The time helper does nothing on a moves level, so HelpTime stays at 50.
		Host.Tap(Find("MathPanel").GetComponent<MathPanelScript>().timeButton.transform);
		Assert.Equal(50, PlayerPrefs.GetInt("HelpTime"));
		Tap("Moves/MoveButton");
		// The move helper adds 2 moves, taking the counter from 07 to 09, and spends one of the 50
		// move helpers.
		Assert.Equal("09", Text("Moves/Counter"));
		Assert.Equal("49", Text("Moves/MoveCount"));
		// The bulb answers for the player and scores 10, just like a right answer.
		Tap("MathPanel/BulbButton");
		Assert.True(WaitForNext());
		Assert.Equal("0010", Text("Score"));
		Assert.Equal(49, PlayerPrefs.GetInt("HelpBulb"));

		StartLevel(2, 1, 1);
		Tap("Time/TimeButton");
		// On the timed level 2-1 the helper adds 5 seconds at once and spends one of the time
		// helpers.
		Assert.Equal("23", Text("Time/Countdown"));
		Assert.Equal(49, PlayerPrefs.GetInt("HelpTime"));

		// With no move helpers left, the button changes neither the counter nor the stored count.
		PlayerPrefs.SetInt("HelpMoves", 0);
		StartLevel(1, 1, 1);
		Tap("Moves/MoveButton");
		Assert.Equal("07", Text("Moves/Counter"));
		Assert.Equal(0, PlayerPrefs.GetInt("HelpMoves"));
	}

	/// <summary>
	/// Counts the live bonus objects among the scene's root objects.
	/// </summary>
	static int Bonuses() => Host.Roots.Count(r => r.name == "Bonus");

	[Fact]
	public void ABonusOnASkippedCellIsCaughtByTheNextRightAnswerOrDisappears()
	{
		StartLevel(4, 2, 1);
		// Level 4-2 starts with one bonus, and the first right answer brings a second one.
		Assert.Equal(1, Bonuses());
		Assert.True(Answer(true));
		Assert.Equal(2, Bonuses());
		GameObject bonus = Host.Roots.Last(r => r.name == "Bonus");
		// The next right answer catches the newest bonus within 0.3 seconds and shows one of two
		// labels.
		TapAnswer(true);
		Host.Run(0.3f);
		Assert.Contains("sound bonusActivated", Log());
		string label = Host.Roots.Where(r => r.name == "BonusText").Select(r => r.GetComponent<TextMesh>().text).Last();
		Assert.Contains(label, new[] { "+POINTS", "+TEMPS" });
		Host.Run(1);
		// Unity's overloaded == reports a destroyed object as null, so this shows the caught bonus
		// is gone after a second.
		Assert.True(bonus == null);

		StartLevel(4, 2, 1);
		Assert.True(Answer(true));
		// Left alone, the second bonus is still there 2.5 seconds after the answer and is gone 3
		// seconds later.
		Host.Run(2.5f);
		Assert.Equal(2, Bonuses());
		Host.Run(3);
		Assert.Equal(1, Bonuses());
	}

	[Fact]
	public void PauseStopsTheClockAndResumesWithANewEquation()
	{
		StartLevel(2, 1, 1);
		// The same checks run twice: first pausing and resuming with the button, then with Escape.
		foreach (bool byKey in new[] { false, true })
		{
			string equation = Text("MathPanel/Equation/Text");
			if (byKey)
			{
				Escape();
			}
			else
			{
				Tap("PauseButton");
			}
			Assert.True(Shown("Dialogs/Pause"));
			Assert.Equal("PAUSE", Text("Dialogs/Pause/Title"));
			string left = Text("Time/Countdown");
			// Three seconds spent in pause leave the countdown unchanged.
			Host.Run(3);
			Assert.Equal(left, Text("Time/Countdown"));
			if (byKey)
			{
				Escape();
			}
			else
			{
				Tap("Dialogs/Background");
			}
			Assert.True(WaitForEquation());
			// Resuming deals a fresh equation, and the clock is running again within 1.1 seconds.
			Assert.NotEqual(equation, Text("MathPanel/Equation/Text"));
			Host.Run(1.1f);
			Assert.NotEqual(left, Text("Time/Countdown"));
		}
	}

	[Fact]
	public void WinDialogSharesAndGoesOnToTheNextLevel()
	{
		StartLevel(1, 1, 1);
		Assert.True(Win());
		// Sharing from the win dialog is passed on to the Android side.
		Tap("Dialogs/Facebook");
		Assert.Contains("android shareFacebook", Log());
		Tap("Dialogs/Buttons/Next");
		// Next raises the saved level to 2 and opens that level's story.
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Intermezzo", Host.LoadedScene);
	}

	[Fact]
	public void PauseDialogButtonsLeadToSettingsTheMenusAndTheStory()
	{
		StartLevel(1, 1, 1);
		Tap("PauseButton");
		Tap("Dialogs/Buttons/Settings");
		Assert.True(Shown("Dialogs/SettingsScreen"));
		Tap("Dialogs/Buttons/List");
		Assert.True(Shown("LevelChooser"));
		// Each pause-dialog button leaves the game, so every one is tried from a freshly started
		// level.
		StartLevel(1, 1, 1);
		Tap("PauseButton");
		Tap("Dialogs/Buttons/Home");
		Assert.True(Shown("DifficultyMenu"));
		StartLevel(1, 1, 1);
		Tap("PauseButton");
		// Repeat replays the level by way of its story screen.
		Tap("Dialogs/Buttons/Repeat");
		Assert.Equal("Intermezzo", Host.LoadedScene);
	}
}
