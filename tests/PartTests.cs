// The ad bridge, transitions, and the parts that scenes place.
using System;
using System.Linq;
using System.Threading;
using RalreVia.EasyTimer;
using UnityEngine;
using Xunit;

public class PartTests : GameTest
{
	[Fact]
	public void TheAdBridgeHandsEachCallToTheAndroidActivity()
	{
		ToMenus();
		// Empties earlier entries so that the exact list below holds only these eight calls, in
		// the order they were made.
		Log();
		ReklameScript ads = Find("Reklame").GetComponent<ReklameScript>();
		ads.levelStarted(9, 2);
		ads.levelWon(9, 2);
		ads.levelFailed(9, 2);
		ads.ClickDifficulty(2);
		ads.ProveriInterstitialKraj();
		ads.EndInterstitial();
		ads.ObustaviReklame();
		ads.shareFacebook();
		Assert.Equal(new[] { "android levelStarted 9 2", "android levelWon 9 2", "android levelFailed 9 2", "android ClickDifficulty 2", "android ProveriInterstitialKraj", "android EndInterstitial", "android ObustaviReklame", "android shareFacebook" }, Log());
	}

	[Fact]
	public void TransitionsSwapTwoScreensAndLoadTheStory()
	{
		ToMenus();
		DarknessScript fader = Find("Fader").GetComponent<DarknessScript>();
		DifficultyMenuScript menu = Find("DifficultyMenu").GetComponent<DifficultyMenuScript>();
		// transition hides the first object and shows the second, and leaves the fader's dark
		// plane hidden.
		fader.transition(menu.gameObject, menu.MainMenu);
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("DifficultyMenu"));
		Assert.False(Shown("Fader/Dark"));
		PlayerPrefs.SetInt("Campaign", 1);
		PlayerPrefs.SetInt("Level", 1);
		// Asking for the Game scene loads the Intermezzo story scene first.
		fader.transitToScene("Game");
		Host.Frame();
		Assert.Equal("Intermezzo", Host.LoadedScene);
	}

	/// <summary>
	/// Returns the first and fourth UV of a mesh, the two corners that the checks compare.
	/// </summary>
	static (float, float, float, float) Corners(string path)
	{
		Vector2[] uv = Find(path).GetComponent<MeshFilter>().mesh.uv;
		return (uv[0].x, uv[0].y, uv[3].x, uv[3].y);
	}

	[Fact]
	public void AtlasesCoverTheChosenTiles()
	{
		GameObject tile = new GameObject("Tile");
		tile.AddComponent<MeshFilter>();
		Atlas atlas = tile.AddComponent<Atlas>();
		// With tiles an eighth wide, row 2 and column 3 give u from 3/8 = 0.375 to 0.5 and v from
		// 2/8 = 0.25 to 0.375.
		atlas.red = 2;
		atlas.kolona = 3;
		Host.Frame();
		Assert.Equal((0.375f, 0.25f, 0.5f, 0.375f), Corners("Tile"));
		// The Atlas component removes itself once it has set the UVs.
		Assert.Null(tile.GetComponent<Atlas>());

		StartLevel(1, 3, 1);
		Assert.Equal((0.625f, 0f, 0.875f, 0.25f), Corners("Prize/Board1"));
		Assert.Equal((0.375f, 0f, 0.625f, 0.25f), Corners("Prize/Board2"));
		// The winner board copies board 1's tile and is scaled to 6.
		Assert.Equal(Corners("Prize/Board1"), Corners("Prize/Winner"));
		Assert.Equal(6, Find("Prize/Winner").transform.localScale.x);
		Assert.Equal((0.75f, 0.875f, 0.875f, 1f), Corners("Pins/Pin"));
		Assert.Equal((0f, 0.25f, 0.625f, 0.625f), Corners("MathPanel/Board"));
		Assert.True(Answer(true));
		// The cable piece is checked after a right answer, once the claw has moved.
		Assert.Equal((0.375f, 0.5f, 0.5f, 0.625f), Corners("Cable/Piece"));
	}

	[Fact]
	public void TheMascotOverlaySlidesInAndATapOnItsBackdropStartsTheGame()
	{
		StartLevel(1, 1, 1);
		GameObject overlay = new GameObject("Overlay");
		MrMagoo magoo = overlay.AddComponent<MrMagoo>();
		// Builds a child with a renderer and a text mesh for each part that the overlay drives.
		GameObject Part(string name)
		{
			GameObject part = new GameObject(name);
			part.AddComponent<MeshRenderer>();
			part.AddComponent<TextMesh>();
			part.transform.parent = overlay.transform;
			return part;
		}
		magoo.darknessPlane = Part("Backdrop");
		magoo.head = Part("Head");
		magoo.leftHand = Part("LeftHand");
		magoo.rightHand = Part("RightHand");
		magoo.tekst = Part("Text");
		magoo.mainScript = Find("Game").GetComponent<MainGameLogicScript>();
		Host.Frame();
		// After one frame the overlay waits off screen at x = -30.
		Assert.Equal(-30, overlay.transform.position.x, 3);
		magoo.showMe("BRAVO");
		Assert.Equal("BRAVO", Text("Overlay/Text"));
		// showMe sets the text and slides the overlay to x = 0 within 2.6 seconds.
		Host.Run(2.6f);
		Assert.Equal(0, overlay.transform.position.x, 3);
		// The hand's angle when fully shown, compared after the overlay is shown a second time.
		float raised = magoo.rightHand.transform.rotation.eulerAngles.z;
		string equation = Text("MathPanel/Equation/Text");
		// A tap on the backdrop slides the overlay back out and deals a new equation.
		Tap("Overlay/Backdrop");
		Host.Run(0.5f);
		Assert.Equal(-30, overlay.transform.position.x, 3);
		Assert.NotEqual(equation, Text("MathPanel/Equation/Text"));

		// A second tap on the hidden overlay does nothing, and showing it again raises the hand
		// as far as the first time.
		equation = Text("MathPanel/Equation/Text");
		Tap("Overlay/Backdrop");
		Host.Run(0.5f);
		Assert.Equal(-30, overlay.transform.position.x, 3);
		Assert.Equal(equation, Text("MathPanel/Equation/Text"));
		magoo.showMe("BRAVO");
		Host.Run(2.6f);
		Assert.Equal(0, overlay.transform.position.x, 3);
		Assert.Equal(raised, magoo.rightHand.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void ArabicTextIsShownJoinedAndRightToLeft()
	{
		const string salam = "\u0633\u064E\u0644\u0627\u0645 12";
		GameObject mesh = new GameObject("Mesh");
		TextMesh meshText = mesh.AddComponent<TextMesh>();
		// With the default options the digits are replaced and moved to the front, and the second
		// character of the word is kept.
		mesh.AddComponent<Fix3dTextCS>().text = salam;
		GameObject gui = new GameObject("Gui");
		GUIText guiText = gui.AddComponent<GUIText>();
		FixGUITextCS fixGui = gui.AddComponent<FixGUITextCS>();
		fixGui.text = "(\u0633\u064E\u0644\u0627\u0645) 3.5";
		// With tashkeel and hinduNumbers off, that second character is dropped and 3.5 stays as
		// typed, moved in front with the brackets still around the word.
		fixGui.tashkeel = false;
		fixGui.hinduNumbers = false;
		GameObject example = new GameObject("Example");
		GUIText exampleText = example.AddComponent<GUIText>();
		// The example component writes the given text after a fixed explanation.
		example.AddComponent<SetArabicTextExample>().text = "Hello";
		Host.Frame();
		Assert.Equal("\u0661\u0662 \uFEE1\uFEFC\uFEB3\u064E", meshText.text);
		Assert.Equal("3.5 (\uFEE1\uFEFC\uFEB3)", guiText.text);
		Assert.EndsWith("Will appear correctly as:\nHello", exampleText.text);
	}

	[Fact]
	public void TimersRepeatRunOnceAndStopWhenDisposed()
	{
		int ticks = 0;
		int once = 0;
		// The counters are read and written through Interlocked and Volatile, since the callbacks
		// may run off the test thread.
		IDisposable interval = EasyTimer.SetInterval(() => Interlocked.Increment(ref ticks), 20);
		using (EasyTimer.SetTimeout(() => Interlocked.Increment(ref once), 20))
		{
			Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref ticks) >= 3 && Volatile.Read(ref once) == 1, 5000));
			interval.Dispose();
			// The first wait lets a tick already under way finish; the second shows that no more
			// ticks follow.
			Thread.Sleep(300);
			int stopped = Volatile.Read(ref ticks);
			Thread.Sleep(300);
			Assert.Equal(stopped, Volatile.Read(ref ticks));
			// The timeout has run exactly once, while the interval has run at least three times.
			Assert.Equal(1, once);
		}
	}
}
