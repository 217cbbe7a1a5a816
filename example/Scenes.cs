// The game's scenes, built in code for the engine stand-in in stubs/: each builder makes the objects
// that the scripts look up, with every public field set. Art is a blank placeholder: a renderer with
// a plain material, a four-corner mesh, and a TextMesh wherever text shows.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Child order matters as well as names, because scripts reach parts by index.
/// CampaignChooserScript, for example, takes GetChild(c-1).GetChild(0) as the button and
/// GetChild(1) as the lock.
/// </summary>
public static class Scenes
{
	/// <summary>Registers a builder for each scene the game loads.</summary>
	public static void Register()
	{
		// "Loading" is the scene Program starts with; the others are reached by name from the
		// game's scripts.
		Host.Scene("Loading", Loading);
		Host.Scene("Menus", Menus);
		Host.Scene("Intermezzo", Intermezzo);
		Host.Scene("Game", Game);
	}

	/// <summary>
	/// The parent is set before SetActive. Objects that a script shows later are made with active
	/// false.
	/// </summary>
	static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// MeshFilter and MeshRenderer give each visible object a mesh and a renderer whose material
	/// scripts can color or texture.
	/// </summary>
	static GameObject Quad(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = Node(name, parent, active);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// The TextMesh is what Program.Show prints next to the object's path.
	/// </summary>
	static GameObject Label(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = Quad(name, parent, active);
		go.AddComponent<TextMesh>();
		return go;
	}

	/// <summary>
	/// A texture carries only its name, so swapped backgrounds and boards can be told apart in the
	/// output.
	/// </summary>
	static Texture Art(string name) => new Texture { name = name };

	/// <summary>
	/// Makes Magoo with Head, LeftHand and RightHand as children 0 to 2. The out parameters let
	/// callers assign the parts straight to their fields.
	/// </summary>
	static GameObject Mascot(GameObject parent, out GameObject head, out GameObject leftHand, out GameObject rightHand)
	{
		GameObject magoo = Quad("Magoo", parent);
		head = Quad("Head", magoo);
		leftHand = Quad("LeftHand", magoo);
		rightHand = Quad("RightHand", magoo);
		return magoo;
	}

	static void Loading()
	{
		GameObject screen = Node("Loading");
		Loading loading = screen.AddComponent<Loading>();
		loading.spinner = Quad("Spinner", screen);
		// Continue starts hidden, while Spinner shows.
		loading.continueDugme = Quad("Continue", screen, false);

		// "Zvuci" is the name CampaignChooserScript finds with GameObject.Find when its
		// soundScript field is unset.
		GameObject zvuci = Node("Zvuci");
		ZvuciIgra sounds = zvuci.AddComponent<ZvuciIgra>();
		// Each public AudioSource field gets its own child named after the field. AudioSource.Play
		// then logs "sound " followed by that field name, so the output shows which sound played.
		foreach (FieldInfo field in typeof(ZvuciIgra).GetFields())
		{
			if (field.FieldType == typeof(AudioSource))
			{
				field.SetValue(sounds, Node(field.Name, zvuci).AddComponent<AudioSource>());
			}
		}

		// ReklameScript keeps "Reklame" across scene loads from its OnEnable.
		Node("Reklame").AddComponent<ReklameScript>();
	}

	/// <summary>
	/// The panel itself starts hidden. Frame holds both close buttons and the title.
	/// </summary>
	static BackToMainMenu Panel(string name, DarknessScript fader, GameObject mainMenu)
	{
		GameObject panel = Node(name, null, false);
		BackToMainMenu script = panel.AddComponent<BackToMainMenu>();
		GameObject frame = Quad("Frame", panel);
		Quad("ButtonClose", frame);
		Quad("ButtonClose2", frame);
		Label("Title", frame);
		script.fader = fader;
		script.MainMenu = mainMenu;
		return script;
	}

	/// <summary>
	/// Children in order: Button at 0, Label at 1, Art at 2.
	/// </summary>
	static GameObject Choice(string name, GameObject parent)
	{
		GameObject choice = Node(name, parent);
		Quad("Button", choice);
		Label("Label", choice);
		Quad("Art", choice);
		return choice;
	}

	static void Menus()
	{
		GameObject faderObject = Node("Fader");
		DarknessScript fader = faderObject.AddComponent<DarknessScript>();
		// The fader darkens through the Dark quad it holds.
		fader.obj = Quad("Dark", faderObject).transform;

		GameObject mainMenuObject = Node("MainMenu");
		MainMenuScript mainMenu = mainMenuObject.AddComponent<MainMenuScript>();
		// Both panels share the one fader and are given the main menu to return to.
		BackToMainMenu leader = Panel("LeaderBoardPanel", fader, mainMenuObject);
		BackToMainMenu settings = Panel("SettingsPanel", fader, mainMenuObject);

		// The difficulty menu and the two choosers start hidden, so the main menu is the only
		// screen showing when Menus loads.
		GameObject difficultyObject = Node("DifficultyMenu", null, false);
		DifficultyMenuScript difficulty = difficultyObject.AddComponent<DifficultyMenuScript>();
		GameObject campaignObject = Node("CampaignChooser", null, false);
		CampaignChooserScript campaigns = campaignObject.AddComponent<CampaignChooserScript>();
		GameObject levelObject = Node("LevelChooser", null, false);
		LevelsChooserScript levels = levelObject.AddComponent<LevelsChooserScript>();

		mainMenu.ButtonPlay = Quad("Play", mainMenuObject).transform;
		mainMenu.ButtonSettings = Quad("Settings", mainMenuObject).transform;
		mainMenu.ButtonLeader = Quad("LeaderBoard", mainMenuObject).transform;
		mainMenu.playtext = Label("PlayText", mainMenuObject, false).transform;
		mainMenu.playobject = Quad("PlayArt", mainMenuObject);
		mainMenu.CampaignChooser = campaignObject;
		mainMenu.fader = fader;
		mainMenu.MainMenu = mainMenuObject;
		mainMenu.Leader = leader.gameObject;
		mainMenu.Settings = settings.gameObject;
		mainMenu.Difficulty = difficultyObject;
		mainMenu.LevelChooser = levelObject;

		difficulty.fader = fader;
		difficulty.MainMenu = mainMenuObject;
		difficulty.CampaignChooser = campaignObject;
		difficulty.Settings = settings.gameObject;
		difficulty.LevelScript = levels;
		difficulty.diff1 = Choice("Difficulty1", difficultyObject);
		difficulty.diff2 = Choice("Difficulty2", difficultyObject);
		difficulty.diff3 = Choice("Difficulty3", difficultyObject);
		difficulty.diff4 = Choice("Difficulty4", difficultyObject);
		difficulty.btnBack = Quad("Back", difficultyObject);
		difficulty.btnSettings = Quad("Settings", difficultyObject);
		difficulty.title = Quad("Title", difficultyObject);
		difficulty.textTitle = Label("TitleText", difficultyObject).transform;
		difficulty.dark = Quad("Dark", difficultyObject);
		difficulty.magoo = Mascot(difficultyObject, out difficulty.head, out difficulty.leftHand, out difficulty.rightHand);
		difficulty.oblacic = Quad("Cloud", difficultyObject);
		difficulty.txt = Label("CloudText", difficulty.oblacic);

		// For c from 1 to 5 this makes Campaign1 to Campaign5 as children 0 to 4, each with Button
		// at 0 and Lock at 1. Locks start shown; CampaignChooserScript's OnEnable sets them from
		// the settings.
		for (int c = 1; c < 6; c++)
		{
			GameObject campaign = Node("Campaign" + c, campaignObject);
			Quad("Button", campaign);
			Quad("Lock", campaign);
		}
		campaigns.fader = fader;
		campaigns.DifficultyMenu = difficultyObject;
		campaigns.LevelChooser = levelObject;

		// For l from 1 to 8 this makes Level1 to Level8 as children 0 to 7. Each has Button,
		// Number, Lock, Icon (with Atlas2) and Star1 to Star3 in that order.
		for (int l = 1; l < 9; l++)
		{
			GameObject level = Node("Level" + l, levelObject);
			Quad("Button", level);
			Label("Number", level);
			Quad("Lock", level);
			Quad("Icon", level).AddComponent<Atlas2>();
			Quad("Star1", level);
			Quad("Star2", level);
			Quad("Star3", level);
		}
		// More comes after the eight levels, so it is child 8 of LevelChooser.
		GameObject more = Quad("More", levelObject);
		levels.more = Quad("MoreArt", more);
		levels.moreText = Label("MoreText", more);
		levels.title = Quad("Title", levelObject);
		levels.textTitle = Label("TitleText", levelObject).transform;
		levels.fader = fader;
		levels.campaignMenu = campaignObject;
	}

	static void Intermezzo()
	{
		GameObject screen = Node("Intermezzo");
		IntermezzoScript story = screen.AddComponent<IntermezzoScript>();
		story.backgroundHolder = Quad("Background", screen);
		story.txt = Label("Story", screen);
		story.localizedText = Label("LocalizedStory", screen).transform;
		story.tap = Quad("Tap", screen);
		story.tapText = Label("TapText", screen).transform;
		// Only the mascot's parts are kept in fields; Magoo itself is reached as a child of the
		// screen.
		Mascot(screen, out story.head, out story.leftHand, out story.rightHand);
		story.backTexture1 = Art("background1");
		story.backTexture2 = Art("background2");
		story.backTexture3 = Art("background3");
		story.backTexture4 = Art("background4");
		story.backTexture5 = Art("background5");
	}

	/// <summary>
	/// Children in order: Art, Label, then the Text label.
	/// </summary>
	static GameObject Badge(string name, GameObject parent, bool active = true)
	{
		GameObject badge = Quad(name, parent, active);
		Quad("Art", badge);
		Quad("Label", badge);
		Label("Text", badge);
		return badge;
	}

	/// <summary>
	/// A hidden screen with Title, Subtitle and Art as children 0 to 2, used for both the lose and
	/// the pause dialogs.
	/// </summary>
	static GameObject Screen(string name, GameObject parent)
	{
		GameObject screen = Node(name, parent, false);
		Label("Title", screen);
		Label("Subtitle", screen);
		Quad("Art", screen);
		return screen;
	}

	static void Game()
	{
		GameObject gameObject = Node("Game");
		MainGameLogicScript main = gameObject.AddComponent<MainGameLogicScript>();
		GameObject panelObject = Node("MathPanel");
		MathPanelScript panel = panelObject.AddComponent<MathPanelScript>();
		main.timePanel = Node("Time");
		// The Countdown label carries both the text and the CountdownScript. The script and main
		// are wired to each other below, and likewise for the move counter.
		main.cntdwnScript = Label("Countdown", main.timePanel).AddComponent<CountdownScript>();
		main.movePanel = Node("Moves");
		main.movesScript = Label("Counter", main.movePanel).AddComponent<CountMovesScript>();
		main.cntdwnScript.mainScript = main;
		main.movesScript.mainScript = main;
		main.mathPanel = panel;
		// Red, Score and Background are scene roots, so "show" with no path lists them.
		main.red = Quad("Red");
		main.scorepanel = Label("Score");
		main.backgroundHolder = Quad("Background");
		main.backTexture1 = Art("background1");
		main.backTexture2 = Art("background2");
		main.backTexture3 = Art("background3");
		main.backTexture4 = Art("background4");
		main.backTexture5 = Art("background5");

		main.pauseBtn = Quad("PauseButton");
		// InterfaceScript sits on the pause button itself, and its pauseButton field points back
		// to that same object.
		InterfaceScript pause = main.pauseBtn.AddComponent<InterfaceScript>();
		pause.pauseButton = main.pauseBtn;
		pause.mainScript = main;

		main.pathContainer = Node("Cable");
		// Cable and Obstacles each get a single sample child.
		Quad("Piece", main.pathContainer);
		main.obstacleHolder = Node("Obstacles");
		Quad("Obstacle", main.obstacleHolder);
		main.pins = Node("Pins");
		PinBehavior pin = Quad("Pin", main.pins).AddComponent<PinBehavior>();
		pin.tabla1 = Art("pins1");
		pin.tabla2 = Art("pins2");
		pin.tabla3 = Art("pins3");
		main.claw = Node("Claw");
		// Frame0 to Frame4 under Claw.
		for (int i = 0; i < 5; i++)
		{
			Quad("Frame" + i, main.claw);
		}
		main.hole = Quad("Hole");
		main.emiter = Quad("Emitter");
		main.emiter2 = Quad("Emitter2");

		main.prize = Node("Prize");
		PrizeScript prize = main.prize.AddComponent<PrizeScript>();
		// Board1 to Board8 are children 0 to 7 of Prize, and Winner is child 8.
		for (int i = 1; i < 9; i++)
		{
			Quad("Board" + i, main.prize);
		}
		prize.winnerPlane = Quad("Winner", main.prize).transform;
		prize.tabla1 = Art("prizes1");
		prize.tabla2 = Art("prizes2");
		prize.tabla3 = Art("prizes3");

		main.bomb = Node("Bomb");
		BombBehaviour bomb = main.bomb.AddComponent<BombBehaviour>();
		bomb.basic = Quad("Body", main.bomb);
		bomb.plava = Quad("Blue", main.bomb);
		bomb.crvena = Quad("Red", main.bomb);
		bomb.text = Label("Count", main.bomb);
		// Each explosion has its own Stars and Bubbles particle systems.
		bomb.explozija = Explosion("Explosion", main.bomb);
		bomb.explozija2 = Explosion("Explosion2", main.bomb);

		main.bonus = Node("Bonus");
		BonusBehavior bonus = main.bonus.AddComponent<BonusBehavior>();
		bonus.clock = Quad("Clock", main.bonus);
		bonus.clockArrow = Quad("Arrow", bonus.clock);
		bonus.countdownPlane = Quad("CountdownPlane", main.bonus);
		// The bonus particles start hidden.
		bonus.particles = Quad("Particles", main.bonus, false);
		bonus.mainScript = main;
		// The bonus emits through the same two emitters that main holds.
		bonus.emiter1 = main.emiter;
		bonus.emiter2 = main.emiter2;
		main.bonusText = Label("BonusText");
		main.bonusText.AddComponent<BonusText>();

		GameObject dialogsObject = Node("Dialogs");
		DialogsScript dialogs = dialogsObject.AddComponent<DialogsScript>();
		main.dialogs = dialogs;
		dialogs.main = main;
		dialogs.pauseBtn = main.pauseBtn;
		dialogs.pozadina = Quad("Background", dialogsObject);
		dialogs.darknessPlane = Quad("Dark", dialogsObject);
		// Win, Lose, Pause, Announcement, SettingsScreen, NewBest and Buttons all start hidden;
		// the Facebook badge starts shown.
		dialogs.winScreen = Node("Win", dialogsObject, false);
		dialogs.scoreText = Label("Score", dialogs.winScreen).transform;
		dialogs.star1 = Quad("Star1", dialogs.winScreen);
		dialogs.star2 = Quad("Star2", dialogs.winScreen);
		dialogs.star3 = Quad("Star3", dialogs.winScreen);
		dialogs.looseScreen = Screen("Lose", dialogsObject);
		dialogs.pauseScreen = Screen("Pause", dialogsObject);
		dialogs.announcementScreen = Node("Announcement", dialogsObject, false);
		dialogs.settingsScreen = Node("SettingsScreen", dialogsObject, false);
		dialogs.NewBestBadge = Badge("NewBest", dialogsObject, false);
		dialogs.facebookShare = Badge("Facebook", dialogsObject);
		dialogs.mainButtons = Node("Buttons", dialogsObject, false);
		dialogs.btnHome = Quad("Home", dialogs.mainButtons);
		dialogs.btnList = Quad("List", dialogs.mainButtons);
		dialogs.btnSettings = Quad("Settings", dialogs.mainButtons);
		dialogs.btnRepeat = Quad("Repeat", dialogs.mainButtons);
		dialogs.btnNext = Quad("Next", dialogs.mainButtons);

		panel.mainLogic = main;
		// Answers 1 to 3 each have Tile at 0 and Text at 1. The equation is a bare node with one
		// Text label, and t5 is the board.
		panel.t1 = Answer("Answer1", panelObject);
		panel.t2 = Answer("Answer2", panelObject);
		panel.t3 = Answer("Answer3", panelObject);
		panel.t4 = Node("Equation", panelObject).transform;
		Label("Text", panel.t4.gameObject);
		panel.t5 = Quad("Board", panelObject).transform;
		panel.tabla1 = Art("board1");
		panel.tabla2 = Art("board2");
		// The time and move buttons and counters sit under the Time and Moves nodes, beside the
		// counters that main uses, and not under MathPanel.
		panel.timeButton = Quad("TimeButton", main.timePanel);
		panel.timeCounter = Label("TimeCount", main.timePanel);
		panel.moveButton = Quad("MoveButton", main.movePanel);
		panel.moveCounter = Label("MoveCount", main.movePanel);
		panel.bulbButton = Quad("BulbButton", panelObject);
		panel.bulbCounter = Label("BulbCount", panelObject);
	}

	static GameObject Explosion(string name, GameObject parent)
	{
		GameObject explosion = Node(name, parent);
		BombaScriptDule script = explosion.AddComponent<BombaScriptDule>();
		script.Zvezda = Node("Stars", explosion).AddComponent<ParticleSystem>();
		script.Bubble = Node("Bubbles", explosion).AddComponent<ParticleSystem>();
		return explosion;
	}

	static Transform Answer(string name, GameObject parent)
	{
		GameObject answer = Node(name, parent);
		Quad("Tile", answer);
		Label("Text", answer);
		return answer.transform;
	}
}
