// The rules that the game's jobs rest on: equations, stars and scores, the counters, bombs, the
// claw's way back, the end of a campaign, the interstitial's deferral and the level data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	/// <summary>
	/// Looked up on each use, so it reads the dialogs of whichever level is running.
	/// </summary>
	static DialogsScript Dialogs => Find("Dialogs").GetComponent<DialogsScript>();

	static Vector3 Claw => Find("Claw").transform.position;

	[Fact]
	public void EquationsOfEachDifficultyHaveOneRightAnswer()
	{
		// The operators each difficulty must produce, in the order of the full set used at
		// difficulty 4.
		string[] operators = { "+", "+-x", "+-x", "+-x÷" };
		MathScript math = new MathScript();
		for (int difficulty = 1; difficulty < 5; difficulty++)
		{
			HashSet<string> seen = new HashSet<string>();
			for (int i = 0; i < 400; i++)
			{
				// Generate returns the equation, its right answer and at least two other choices;
				// the operator is the equation's second space-separated token.
				ArrayList list = math.Generate(difficulty, 1);
				string equation = (string)list[0];
				seen.Add(equation.Split(' ')[1]);
				// Value evaluates the equation, the right answer must match that result, and
				// neither other choice may equal it.
				Assert.Equal(Value(equation).ToString(), list[1]);
				Assert.NotEqual(list[1], list[2]);
				Assert.NotEqual(list[1], list[3]);
			}
			// 400 draws per difficulty are enough to see every operator, and filtering the full
			// set makes the comparison independent of draw order.
			Assert.Equal(operators[difficulty - 1], string.Concat(operators[3].Where(o => seen.Contains(o.ToString()))));
		}
	}

	[Fact]
	public void MoveStarsWeighTheMistakesAgainstTheSpareMoves()
	{
		// On level 1-1 with 7 moves, no mistakes give 3 stars, two mistakes give 2 and three give
		// 1.
		foreach ((int mistakes, int stars) in new[] { (0, 3), (2, 2), (3, 1) })
		{
			StartLevel(1, 1, 1);
			for (int i = 0; i < mistakes; i++)
			{
				Assert.True(Answer(false));
			}
			Assert.True(Win());
			Assert.Equal(stars, Dialogs.stars);
		}
	}

	[Fact]
	public void TimeStarsCompareTheWholeTimeWithTheTimeLeft()
	{
		// On the timed level, winning at once gives 3 stars, after 7 seconds 2 and after 13
		// seconds 1.
		foreach ((float wait, int stars) in new[] { (0f, 3), (7f, 2), (13f, 1) })
		{
			StartLevel(2, 1, 1);
			Host.Run(wait);
			Assert.True(Win());
			Assert.Equal(stars, Dialogs.stars);
		}
	}

	[Fact]
	public void OnlyABetterScoreIsSavedWithItsStars()
	{
		// A stored best of 1000 is kept over the new score, its 1 star stays, and no new-best
		// badge is shown.
		PlayerPrefs.SetInt("Level-1-1-1", 1000);
		PlayerPrefs.SetInt("Level-1-1-1stars", 1);
		StartLevel(1, 1, 1);
		Assert.True(Win());
		Assert.Equal(1000, PlayerPrefs.GetInt("Level-1-1-1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level-1-1-1stars"));
		Assert.False(Shown("Dialogs/NewBest"));
	}

	[Fact]
	public void CountdownStopsWhilePausedTurnsRedAndEndsTheLevelOnce()
	{
		StartLevel(2, 1, 1);
		Host.Run(1.1f);
		Assert.Equal("17", Text("Time/Countdown"));
		Tap("PauseButton");
		// addTime during a pause does not show until play resumes, then adds 5: 17 becomes 22.
		Find("Game").GetComponent<MainGameLogicScript>().cntdwnScript.addTime();
		Host.Run(3);
		Assert.Equal("17", Text("Time/Countdown"));
		Tap("Dialogs/Background");
		Assert.True(WaitForEquation());
		Host.Frame();
		Assert.Equal("22", Text("Time/Countdown"));
		Assert.True(RunUntil(() => Text("Time/Countdown") == "03", 30));
		// At 03 the countdown turns red, and the tick sound plays only once.
		Assert.Equal(Color.red, Find("Time/Countdown").GetComponent<MeshRenderer>().material.color);
		Assert.True(RunUntil(() => Shown("Dialogs/Lose"), 5));
		// Two more seconds after losing keep the counter at 00 and add no second report.
		Host.Run(2);
		Assert.Equal("00", Text("Time/Countdown"));
		string[] log = Log();
		Assert.Single(log, l => l == "sound tiktak");
		Assert.Single(log, l => l == "android levelFailed 9 1");
	}

	[Fact]
	public void ABombIsDisarmedOnItsCellAndExplodesWhenItsMovesRunOut()
	{
		StartLevel(3, 1, 1);
		// Level 3-1's bomb starts at 4; a right answer on its cell disarms it, and later wrong
		// answers set nothing off.
		Assert.Equal("4", Text("Bomb/Count"));
		Assert.True(Answer(true));
		Assert.Contains("sound bombNeutralized", Log());
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Answer(false));
		}
		Assert.DoesNotContain("sound Explosion", Log());

		StartLevel(3, 1, 1);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Answer(false));
		}
		// Three wrong answers bring the bomb to 1; the fourth makes it explode and loses the
		// level.
		Assert.Equal("1", Text("Bomb/Count"));
		Assert.False(Answer(false));
		Assert.Contains("sound Explosion", Log());
		Assert.True(Shown("Bomb/Explosion"));
		Assert.True(Shown("Dialogs/Lose"));
		// After the explosion, taps on answers win nothing and save no score, and the pause button
		// stays hidden.
		for (int i = 0; i < 4; i++)
		{
			Host.Run(2);
			Assert.False(Shown("PauseButton"));
			TapAnswer(true);
		}
		Host.Run(5);
		Assert.False(Shown("Dialogs/Win"));
		Assert.False(PlayerPrefs.HasKey("Level-3-1-1"));
	}

	[Fact]
	public void AWrongAnswerPullsTheClawBackOneMoveFromCampaignTwoOn()
	{
		// In campaign 1 a wrong answer leaves the claw where the last right answer put it.
		StartLevel(1, 1, 1);
		Assert.True(Answer(true));
		Vector3 pin = Claw;
		Assert.True(Answer(false));
		Assert.Equal(pin.y, Claw.y, 2);

		StartLevel(2, 1, 1);
		Vector3 start = Claw;
		// In campaign 2 a wrong answer at the start has no earlier move to undo, so the claw stays
		// put.
		Assert.True(Answer(false));
		Assert.Equal((start.x, start.y), (Claw.x, Claw.y));
		Assert.True(Answer(true));
		pin = Claw;
		Assert.True(Answer(true));
		Assert.NotEqual(pin.x, Claw.x, 2);
		// Here a wrong answer returns the claw to the pin it has just left.
		Assert.True(Answer(false));
		Assert.Equal(pin.x, Claw.x, 2);
		Assert.Equal(pin.y, Claw.y, 2);
		Assert.True(Win());
	}

	[Fact]
	public void NextAfterTheLastLevelUnlocksTheNextCampaignOrCallsTheMascot()
	{
		// Next after the eighth level of campaign 1 opens the campaign chooser with campaign 2
		// unlocked.
		StartLevel(1, 8, 1);
		Assert.True(Win());
		Tap("Dialogs/Buttons/Next");
		Assert.Equal("Menus", Host.LoadedScene);
		Assert.True(Shown("CampaignChooser"));
		Assert.False(Shown("CampaignChooser/Campaign2/Lock"));
		Assert.Contains("sound campaignOk", Log());

		// After the last level of campaign 4, Next brings the mascot onto the difficulty screen.
		StartLevel(4, 8, 1);
		Assert.True(Win());
		Tap("Dialogs/Buttons/Next");
		Host.Run(1);
		Assert.True(Shown("DifficultyMenu/Magoo"));
		Assert.Contains("sound difficulty", Log());
	}

	[Fact]
	public void WithAnInterstitialPendingTheChoiceWaitsForTheAppToComeBack()
	{
		StartLevel(1, 1, 1);
		Tap("PauseButton");
		// The reply ima marks an interstitial as pending.
		Host.Send(Find("Dialogs"), "ProverioInterstitial", "ima");
		Tap("Dialogs/Buttons/List");
		Assert.Contains("android EndInterstitial", Log());
		// The chosen scene loads only after the app pauses and resumes; while the app is paused
		// the Game scene stays.
		Host.Pause(true);
		Host.Run(0.5f);
		Assert.Equal("Game", Host.LoadedScene);
		Host.Pause(false);
		Host.Run(0.5f);
		Assert.Equal("Menus", Host.LoadedScene);
		Assert.True(Shown("LevelChooser"));
	}

	[Fact]
	public void CampaignManagerReadsEachLevelsPathBombsAndObstacles()
	{
		for (int c = 1; c < 5; c++)
		{
			// Each campaign is loaded and compared field by field with its JSON file.
			CampaignManager campaign = new CampaignManager();
			campaign.loadCampaign(c);
			JsonElement[] levels = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "json", "campaign" + c + ".json"))).RootElement.GetProperty("levels").EnumerateArray().ToArray();
			Assert.Equal(8, campaign.levels.Length);
			for (int l = 0; l < 8; l++)
			{
				Level level = campaign.levels[l];
				JsonElement data = levels[l];
				int[][] path = data.GetProperty("clawPath").EnumerateArray().Select(p => p.EnumerateArray().Select(v => v.GetInt32()).ToArray()).ToArray();
				Assert.Equal(c + "-" + (l + 1), level.levelID);
				Assert.Equal(data.GetProperty("maxMoves").GetInt32(), level.maxMoves);
				Assert.Equal(path.Length, level.clawPathCount);
				// A level's time is 5 seconds per path point beyond the first two, so a 6-point
				// path gives 20.
				Assert.Equal((path.Length - 2) * 5, level.time);
				// clawPath has one row per point and two columns; index i reads row i / 2 and
				// column i % 2, matching the JSON flattened in order.
				Assert.Equal(path.SelectMany(p => p), Enumerable.Range(0, path.Length * 2).Select(i => level.clawPath[i / 2, i % 2]));
				Assert.Equal(Triples(data, "bombs", "moves"), level.bombs.Select(b => (b.moves, b.x, b.y)));
				Assert.Equal(Triples(data, "obstacles", "width"), level.obstacles.Select(o => (o.width, o.x, o.y)));
			}
			// setLevel takes a 1-based number, so 3 selects levels[2].
			campaign.setLevel(3);
			Assert.Same(campaign.levels[2], campaign.currentLevel);
		}
	}

	/// <summary>
	/// Reads the named first field, then x and y, of each entry as a triple, in file order.
	/// </summary>
	static IEnumerable<(int, int, int)> Triples(JsonElement level, string name, string first) => level.GetProperty(name).EnumerateArray().Select(e => (e.GetProperty(first).GetInt32(), e.GetProperty("x").GetInt32(), e.GetProperty("y").GetInt32())).ToArray();
}
