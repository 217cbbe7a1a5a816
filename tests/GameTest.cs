// Shared start for the tests: a clean PlayerPrefs file, the log captured, and the scenes that the
// host in example/ builds, loaded from the first one.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		PlayerPrefs.UseFile(prefs);
		Console.SetOut(log);
		Scenes.Register();
		Host.Start("Loading");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>The log lines written since the last call.</summary>
	protected string[] Log()
	{
		string[] lines = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
		log.GetStringBuilder().Clear();
		return lines;
	}

	protected static GameObject Find(string path) => Host.Find(path);

	protected static bool Shown(string path) => Host.Find(path) != null;

	protected static string Text(string path) => Host.Find(path).GetComponent<TextMesh>().text;

	protected static void Tap(string path)
	{
		Host.Tap(Host.Find(path).transform);
		Host.Run(0.5f);
	}

	protected static void Escape()
	{
		Host.Key(KeyCode.Escape);
		Host.Run(0.5f);
	}

	protected static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds; t += Time.deltaTime)
		{
			if (done())
			{
				return true;
			}
			Host.Frame();
		}
		return done();
	}

	/// <summary>From the Loading scene through the menus' first-run table to the difficulty menu.</summary>
	protected static void ToMenus()
	{
		Host.Run(5.1f);
		Host.Send(Find("Loading"), "ProverioInterstitial", "ne");
		Host.Run(0.5f);
	}

	/// <summary>Loads the game for a level straight from the prefs, as the story screen's tap does.</summary>
	protected static void StartLevel(int campaign, int level, int difficulty)
	{
		PlayerPrefs.SetInt("Campaign", campaign);
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("Difficulty", difficulty);
		Application.LoadLevel("Game");
		Host.Frame();
		Host.Frame();
		WaitForEquation();
	}

	static float PanelY => Find("MathPanel").transform.position.y;

	/// <summary>Waits for the math panel to show an equation; false when the level ends instead.</summary>
	protected static bool WaitForEquation()
	{
		RunUntil(() => PanelY > -0.001f || Shown("Dialogs/Win") || Shown("Dialogs/Lose"), 30);
		return PanelY > -0.001f;
	}

	/// <summary>The value of an equation as the math panel shows it, worked out as a player does.</summary>
	protected static int Value(string equation)
	{
		string[] parts = equation.Split(' ');
		int a = int.Parse(parts[0]);
		int b = int.Parse(parts[2]);
		return parts[1] switch { "+" => a + b, "-" => a - b, "x" => a * b, _ => a / b };
	}

	/// <summary>Taps the tile of the right or of a wrong answer.</summary>
	protected static void TapAnswer(bool right)
	{
		string value = Value(Text("MathPanel/Equation/Text")).ToString();
		string tile = new[] { "Answer1", "Answer2", "Answer3" }.First(a => (Text("MathPanel/" + a + "/Text") == value) == right);
		Host.Tap(Find("MathPanel/" + tile + "/Tile").transform);
	}

	/// <summary>Answers, then waits for the next equation; false when none comes.</summary>
	protected static bool Answer(bool right)
	{
		TapAnswer(right);
		return WaitForNext();
	}

	protected static bool WaitForNext()
	{
		RunUntil(() => PanelY < -13.9f, 5);
		return WaitForEquation();
	}

	/// <summary>Answers right until the level ends; true when it was won.</summary>
	protected static bool Win()
	{
		while (Answer(true))
		{
		}
		return Shown("Dialogs/Win");
	}
}
