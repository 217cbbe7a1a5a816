// The host: does the engine's part of starting the game. It loads the first scene, then reads one
// command a line from standard input and runs the frames that the command takes.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Seconds of frames run after a tap or an escape, so that fades and tweens started by the
	/// input can finish before the next command is read.
	/// </summary>
	const float Settle = 0.5f;
	const string Usage = "? commands: tap PATH, escape, wait SECONDS, send PATH METHOD [ARG], pause, resume, show [PATH]";

	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			// An optional first argument points the settings at another file; without one, the
			// default playerprefs.txt beside the program is read and written.
			PlayerPrefs.UseFile(args[0]);
		}
		// Builders are registered before Host.Start, which is given "Loading", the name of one of
		// them.
		Scenes.Register();
		Host.Start("Loading");
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped as comments.
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				Console.WriteLine("? " + e.Message);
			}
			catch (IndexOutOfRangeException)
			{
				Console.WriteLine(Usage);
			}
		}
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
		case "tap":
			Host.Tap(Require(words[1]).transform);
			Host.Run(Settle);
			break;
		case "escape":
			Host.Key(KeyCode.Escape);
			Host.Run(Settle);
			break;
		case "wait":
			Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "send":
			// Skip(3).Take(1) passes at most one argument: "send A m" gives an empty array, and
			// "send A m x y" gives only x.
			Host.Send(Require(words[1]), words[2], words.Skip(3).Take(1).ToArray());
			Host.Frame();
			break;
		case "pause":
			Host.Pause(true);
			Host.Frame();
			break;
		case "resume":
			Host.Pause(false);
			Host.Frame();
			break;
		case "show":
			Show(words.Length > 1 ? words[1] : null);
			break;
		default:
			Console.WriteLine(Usage);
			break;
		}
	}

	static GameObject Require(string path) => Host.Find(path) ?? throw new ArgumentException("no active object " + path);

	static void Show(string path)
	{
		Console.WriteLine("scene " + Host.LoadedScene);
		if (path == null)
		{
			// Roots that are inactive or have zero x scale are left out; children are filtered the
			// same way below, except that they test activeSelf.
			foreach (GameObject root in Host.Roots.Where(r => r.activeInHierarchy && r.transform.localScale.x != 0))
			{
				Show(root.transform, root.name);
			}
		}
		else
		{
			Show(Require(path).transform, path);
		}
	}

	static void Show(Transform t, string path)
	{
		TextMesh text = t.GetComponent<TextMesh>();
		// Newlines become " | " so that each object stays on one line, for example
		// "Time/Countdown: 1 | 2". Empty text prints the path alone.
		Console.WriteLine(text != null && text.text.Length > 0 ? path + ": " + text.text.Replace("\n", " | ") : path);
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf && child.localScale.x != 0)
			{
				Show(child, path + "/" + child.name);
			}
		}
	}
}
