/*
 * Drives a single dialog panel (this object), which starts 25 units left of its shown place and is
 * slid in or out with relative HOTween moves of +25 or -25 on x. The pause, win and lose screens
 * are children that get switched on before the slide, while a darkness plane fades between col2
 * (clear) and col1 (alpha 0.8). Taps are raycast on mouse release; when hasInterstitial is set, a
 * navigation button only stores a flag and calls reklame.EndInterstitial, and the stored action
 * runs in OnApplicationPause once the app resumes. The flags gameActive, pauza, announcement and
 * animating gate what Escape and background taps may do.
 */
using UnityEngine;
using Holoville.HOTween;

public class DialogsScript : MonoBehaviour {

	public MainGameLogicScript main;

	public GameObject winScreen;
	public GameObject looseScreen;
	public GameObject pozadina;
	public GameObject announcementScreen;
	public GameObject settingsScreen;
	public GameObject pauseScreen;
	public GameObject NewBestBadge;
	public GameObject darknessPlane;
	public Transform scoreText;
	public GameObject mainButtons;
	public GameObject btnNext;
	public GameObject btnRepeat;
	public GameObject btnHome;
	public GameObject btnSettings;
	public GameObject btnList;
	public GameObject facebookShare;
	public ReklameScript reklame;
	
	/// <summary>
	/// countScore adds 10 to score every 0.1 s until it is no longer below newScore: from 150 to
	/// 1500 that is 135 steps, about 13.5 s.
	/// </summary>
	public int score = 150;
	public int newScore = 1500;
	public int stars = 1;
	private bool gameActive = true;
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject pauseBtn;
	
	private bool pressed = false;
	private bool announcement = false;
	private bool pauza = false;
	
	/// <summary>
	/// One position is reused for every button: only x is rewritten, so all buttons keep the y and
	/// z that btnHome had in Start.
	/// </summary>
	private Vector3 btnPos;
	
	public bool showBadgeNewBestResult = false;

	//Opacity
	private Color col1;
	private Color col2;

	private bool animating;

	public ZvuciIgra soundScript;

	/// <summary>
	/// Navigation deferred by an interstitial; each is set by a tap and cleared when
	/// OnApplicationPause carries it out.
	/// </summary>
	private bool btnHomeBool = false;
	private bool btnListBool = false;
	private bool btnRepeatBool = false;
	private bool btnNextBool = false;

	/// <summary>
	/// Set only by ProverioInterstitial and cleared when a navigation tap defers to the
	/// interstitial.
	/// </summary>
	private bool hasInterstitial = false;

	// Use this for initialization
	void Start () {

		// Read before the panel is shifted, so the stored y and z match the buttons' starting
		// place.
		btnPos = btnHome.transform.position;

		gameObject.transform.Translate(-25f, 0, 0);

		if (reklame == null )
		{
			// GameObject.Find returns null when no object has that name, and the next line would
			// then throw.
			GameObject oReklama = GameObject.Find ("Reklame");
			reklame = oReklama.gameObject.transform.GetComponent<ReklameScript>();
		}

		if (soundScript == null) 
		{
			GameObject oZvuci = GameObject.Find ("Zvuci");
			soundScript = oZvuci.gameObject.transform.GetComponent<ZvuciIgra>();
		}
		// Texts come from soundScript.data entries 22 to 26, and the child indices here are fixed,
		// so the prefabs must keep that child order.
		if( PlayerPrefs.GetInt("Localized") == 1) 
		{

			// Facebook Badge
			facebookShare.transform.GetChild(1).gameObject.SetActive(false);
			facebookShare.transform.GetChild(2).transform.GetComponent<TextMesh>().text = soundScript.data[22];

			// New Best Result Badge
			NewBestBadge.transform.GetChild(1).gameObject.SetActive(false);
			NewBestBadge.transform.GetChild(2).transform.GetComponent<TextMesh>().text = soundScript.data[23];

			// Loose Screen

			looseScreen.transform.GetChild(0).transform.GetComponent<TextMesh>().text = soundScript.data[24];
			looseScreen.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[26];
			looseScreen.transform.GetChild(2).gameObject.SetActive(false);

			// Pause Screen

			pauseScreen.transform.GetChild(0).transform.GetComponent<TextMesh>().text = soundScript.data[25];
			pauseScreen.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[26];
			pauseScreen.transform.GetChild(2).gameObject.SetActive(false);

		}

		// Stars start at zero scale; the star tweens add 8 on each axis, so each ends at scale 8.
		star1.transform.localScale = new Vector3(0,0,0);
		star2.transform.localScale = new Vector3(0,0,0);
		star3.transform.localScale = new Vector3(0,0,0);

		// Both colors copy the plane's material color and differ only in alpha; the plane starts
		// fully clear.
		col1 = darknessPlane.GetComponent<Renderer>().material.color;
		col1.a = 0.8f;

		col2 = darknessPlane.GetComponent<Renderer>().material.color;
		col2.a = 0;
		darknessPlane.GetComponent<Renderer>().material.color = col2;

		// Runs last, after texts and layout are in place.
		startGame();
	}

	void showDarkness()
	{
		// Fades in after a 1 s delay, so the plane darkens while the panel is still sliding.
		HOTween.To(darknessPlane.GetComponent<Renderer>().material, 0.5f, new TweenParms()
		           .Delay(1)
		           .Prop("color", col1));
	}

	void hideDarkness(){
		HOTween.To(darknessPlane.GetComponent<Renderer>().material, 0.5f, new TweenParms()
		           .Prop("color", col2));
	}
	
	void countScore () {
		if( score<newScore ) {
			score += 10;
			scoreText.GetComponent<TextMesh>().text = score.ToString();
			// Invoke schedules the next step by method name, so renaming countScore would stop the
			// count silently.
			Invoke ("countScore", .1f);
		}
	}

	void hidePause() {
		hideDarkness();
		// main.unpause is only called when the slide out finishes, so play resumes after the panel
		// has left the view.
		HOTween.To(gameObject.transform, .5f, new TweenParms()
		           .Ease(EaseType.EaseInOutQuad)
		           .Prop("position", new Vector3(-25f, 0, 0), true)
		           .OnComplete(unpaused));
	}
	void unpaused () {
		pauza=false;
		main.unpause();
	}
	
	/// <summary>
	/// Places four buttons 4 units apart at x -31, -27, -23 and -19 with btnNext hidden, then
	/// slides the panel in over 0.5 s.
	/// </summary>
	public void showPauseScreen() {
		pauseBtn.SetActive(false);
		pauza=true;
		HOTween.To(darknessPlane.GetComponent<Renderer>().material, 0.5f, new TweenParms()
		           .Delay(.5f)
		           .Prop("color", col1));

		mainButtons.SetActive(true);
		btnNext.SetActive(false);

		btnPos.x = -31f;
		btnHome.transform.position = btnPos;

		btnPos.x = -27f;
		btnList.transform.position = btnPos;

		btnPos.x = -23f;
		btnSettings.transform.position = btnPos;

		btnPos.x = -19f;
		btnRepeat.transform.position = btnPos;

		pauseScreen.SetActive(true);
		winScreen.SetActive(false);
		announcementScreen.SetActive(false);
		looseScreen.gameObject.SetActive(false);
		HOTween.To(gameObject.transform, .5f, new TweenParms()
		           .Ease(EaseType.EaseOutQuad)
		           .Prop("position", new Vector3(25f, 0, 0), true)
		           .OnComplete(animationOver));
	}

	void checkNextLevelButton()
	{

		int campaign = PlayerPrefs.GetInt ("Campaign");
		int level = PlayerPrefs.GetInt ("Level") + 1;
		int diff = PlayerPrefs.GetInt ("Difficulty");
		// The key is "Level-" + campaign + "-" + (level + 1) + "-" + difficulty + "stars";
		// campaign 2, level 3, difficulty 1 gives "Level-2-4-1stars". Without it, three buttons
		// are spaced 4 apart from -29, otherwise from -31 with btnNext shown.
		if( !PlayerPrefs.HasKey("Level-" + campaign.ToString() + "-" + level.ToString() + "-" + diff.ToString() + "stars") ) 
		{
			
			btnNext.SetActive (false);
			
			btnPos.x = -29f;
			btnHome.transform.position = btnPos;
			
			btnPos.x = -25f;
			btnSettings.transform.position = btnPos;
			
			btnPos.x = -21f;
			btnRepeat.transform.position = btnPos;
			
		} 
		else 
		{
			
			btnNext.SetActive (true);
			
			btnPos.x = -31f;
			btnHome.transform.position = btnPos;
			
			btnPos.x = -27f;
			btnSettings.transform.position = btnPos;
			
			btnPos.x = -23f;
			btnRepeat.transform.position = btnPos;
			
		}

	}
	
	public void showLooseScreen() {
		
		pauseBtn.SetActive (false);
		int level = PlayerPrefs.GetInt("Level");
		int campaign = PlayerPrefs.GetInt("Campaign");
		int difficulty = PlayerPrefs.GetInt("Difficulty");
		// Numbers levels eight to a campaign: campaign 2, level 3 gives 16 - 5 = 11, the same as
		// (campaign - 1) * 8 + level.
		int levelId = ((campaign)*8)-(8-level);

		reklame.levelFailed(levelId, difficulty);

		// From here Escape leads to the menus and background taps no longer close anything.
		gameActive = false;
		btnSettings.SetActive(false);

		showDarkness();
		pauseScreen.SetActive(false);
		winScreen.SetActive(false);
		mainButtons.SetActive(true);
		btnNext.SetActive(false);
		
		btnSettings.SetActive(false);

		btnPos.x = -29f;
		btnHome.transform.position = btnPos;

		btnPos.x = -25f;
		btnList.transform.position = btnPos;

		btnPos.x = -21f;
		btnRepeat.transform.position = btnPos;

		announcementScreen.SetActive(false);
		looseScreen.gameObject.SetActive(true);

		// When the pause dialog is already showing, the panel is already in view, so it is not
		// slid again.
		if( !pauza ) 
		{
		
			HOTween.To(gameObject.transform, 1.5f, new TweenParms()
			           .Ease(EaseType.EaseInOutQuad)
			           .Prop("position", new Vector3(25f, 0, 0), true)
			           .OnComplete(animationOver));
		
			// Set after the slide starts; it blocks Escape and background taps until animationOver
			// clears it.
			animating = true;
		}

		pauza = false;

	}
	
	void animationOver() {
		animating = false;
	}
	
	void startWinAnimations()
	{
		animating = false;
		Invoke ("countScore", .1f);
	}
	
	void showStar1()
	{
		main.soundScript.playStar(1);
		main.soundScript.finnishSound();
		HOTween.To(star1.transform, .5f, new TweenParms()
		           .Prop("localScale", new Vector3(8f, 8f, 8f), true)
		           .Ease(EaseType.EaseInOutQuad));
	}
	
	void showStar2()
	{
		main.soundScript.playStar(2);
		HOTween.To(star2.transform, .5f, new TweenParms()
		           .Prop("localScale", new Vector3(8f, 8f, 8f), true)
		           .Ease(EaseType.EaseInOutQuad));
	}
	
	void showStar3()
	{
		main.soundScript.playStar(3);
		HOTween.To(star3.transform, .5f, new TweenParms()
		           .Prop("localScale", new Vector3(8f, 8f, 8f), true)
		           .Ease(EaseType.EaseInOutQuad));
	}
	
	
	public void showWinScreen() {

		gameActive = false;
		btnSettings.SetActive(false);
		pauseBtn.SetActive(false);
		looseScreen.gameObject.SetActive(false);
		pauseScreen.SetActive(false);

		if( showBadgeNewBestResult ) 
		{
			NewBestBadge.SetActive(true);
		}
		else 
		{
			NewBestBadge.SetActive(false);
		}

		int level = PlayerPrefs.GetInt("Level");
		int campaign = PlayerPrefs.GetInt("Campaign");
		int difficulty = PlayerPrefs.GetInt("Difficulty");
		int levelId = ((campaign)*8)-(8-level);
		
		reklame.levelWon(levelId, difficulty);
		reklame.ProveriInterstitialKraj ();

		btnNext.SetActive (true);

		btnSettings.SetActive(false);

		btnPos.x = -31f;
		btnHome.transform.position = btnPos;

		btnPos.x = -27f;
		btnList.transform.position = btnPos;

		btnPos.x = -23f;
		btnRepeat.transform.position = btnPos;

		btnPos.x = -19f;
		btnNext.transform.position = btnPos;

		// Stars appear 0.5 s apart: with stars 2, star1 shows at 0.5 s and star2 at 1 s. star1 is
		// shown whatever the value of stars.
		Invoke ("showStar1", .5f);
		if(stars > 1)
		{
			Invoke ("showStar2", 1f);
		}
		if(stars == 3)
		{
			Invoke ("showStar3", 1.5f);
		}

		showDarkness();
		mainButtons.SetActive(true);
		
		announcementScreen.SetActive(false);
		winScreen.gameObject.SetActive(true);
		// Shows the starting score; startWinAnimations begins the count towards newScore once the
		// slide in ends, and only when that slide runs.
		scoreText.GetComponent<TextMesh>().text = score.ToString();

		if( !pauza ) 
		{
			HOTween.To(gameObject.transform, 1f, new TweenParms()
			           .Ease(EaseType.EaseInOutQuad)
			           .Prop("position", new Vector3(25f, 0, 0), true)
			           .OnComplete(startWinAnimations));
		}
	}
	
	/// <summary>
	/// Slides out and, on completion, calls startGame to start play again.
	/// </summary>
	void hideWinScreen() {

		hideDarkness();
		winScreen.gameObject.SetActive(true);

		HOTween.To(gameObject.transform, 1.5f, new TweenParms()
		           .Ease(EaseType.EaseInOutQuad)
		           .Prop("position", new Vector3(-25f, 0, 0), true)
		           .OnComplete(startGame));      
	}
	void hideAnnouncement() {

		hideDarkness();
		HOTween.To(gameObject.transform, 1.5f, new TweenParms()
		           .Ease(EaseType.EaseInOutQuad)
		           .Prop("position", new Vector3(-25f, 0, 0), true)
		           .OnComplete(startGame));      
	}
	
	void startGame() 
	{
		main.startGame ();
	}

	public void ProverioInterstitial(string s)
	{
		// Any other string leaves the flag unchanged.
		if (s == "ima") 
		{
			hasInterstitial = true;		
		} 
	}

	/// <summary>
	/// Unity calls this with false on resume; the flags are checked in a fixed order, and at most
	/// one action runs, with its flag cleared first.
	/// </summary>
	void OnApplicationPause(bool paused) 
	{
		if (!paused) 
		{
			if(btnHomeBool) 
			{
				btnHomeBool = false;

				reklame.ObustaviReklame ();
				PlayerPrefs.SetInt("HomeBtn", 0);
				PlayerPrefs.Save ();
				Application.LoadLevel("Menus");
			}
			else if(btnListBool) 
			{
				btnListBool = false;
				
				reklame.ObustaviReklame ();
				PlayerPrefs.SetInt("HomeBtn", 1);
				PlayerPrefs.Save ();
				Application.LoadLevel("Menus");
			}
			else if(btnRepeatBool) 
			{
				btnRepeatBool = false;
				
				reklame.ObustaviReklame ();
				Application.LoadLevel ("Intermezzo");
				
			}
			else if(btnNextBool) 
			{
				btnNextBool = false;
				
				reklame.ObustaviReklame ();
				main.level ++;
				// Past level 8, campaigns below 4 unlock the next one only when its key, such as
				// "HasCampaign22" for campaign 1 at difficulty 2, reads 0; otherwise no keys
				// change. From campaign 4 on, three keys are set. Either way the menus are loaded
				// and Level is not saved.
				if( main.level > 8 ) 
				{

					int campaign = PlayerPrefs.GetInt("Campaign");
					int diff = PlayerPrefs.GetInt("Difficulty");
					if( campaign < 4 ) 
					{
						int newCampaign = campaign + 1;
						int camp = PlayerPrefs.GetInt("HasCampaign" + newCampaign.ToString() + string.Empty + diff.ToString());
						if( camp == 0 ) 
						{
							PlayerPrefs.SetInt("UnlockCampaign", newCampaign);
							PlayerPrefs.SetInt("HomeBtn", 2);
						}
					}
					else 
					{
						PlayerPrefs.SetInt("ShowMagoo", 1);
						PlayerPrefs.SetInt("HomeBtn", 3);
						PlayerPrefs.SetInt("UnlockCampaign", 0);
					}
					
					PlayerPrefs.Save ();
					Application.LoadLevel("Menus");
				}
				else 
				{
					// Within a campaign the new level is saved before Intermezzo loads.
					PlayerPrefs.SetInt("Level", main.level);
					PlayerPrefs.Save ();
					Application.LoadLevel ("Intermezzo");
				}
				
			}
		}
	}

	void Update() {
		if( Input.GetKeyDown(KeyCode.Escape) ) 
		{
			if( gameActive ) 
			{
				// Escape toggles pause only when no tween runs and settings is closed: it pauses
				// while the pause button is visible, and resumes from the pause dialog, which hides
				// that button.
				if( !animating && !settingsScreen.activeSelf && (pauseBtn.activeSelf || pauza) ) 
				{
					if(pauza)
					{
						hidePause();
						pauza = false;
					}
					else
					{
						main.pause ();
					}
				}
			}
			else
			{
				// After a win or a loss, Escape stores HomeBtn 1 and returns to the menus.
				PlayerPrefs.SetInt("HomeBtn", 1);
				PlayerPrefs.Save();
				Application.LoadLevel("Menus");
			}
		}
		
		if (Input.GetMouseButtonDown (0)) {
			// A release only counts when this component saw the press, and it acts once per press.
			pressed = true;
		}
		
		if(Input.GetMouseButtonUp(0)) 
		{
			if(pressed) 
			{	
				pressed = false;
				
				RaycastHit hit;
				Ray rayOrigin = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				// Only the nearest collider is hit, and it is compared with each button in turn.
				if(Physics.Raycast(rayOrigin, out hit)) 
				{
					if(hit.transform == btnHome.transform) 
					{

						// The menu is loaded later, from OnApplicationPause, after the
						// interstitial ends.
						if( hasInterstitial ) 
						{

							hasInterstitial = false;
							btnHomeBool = true;
							reklame.EndInterstitial ();
						}
						else 
						{
							reklame.ObustaviReklame ();
							PlayerPrefs.SetInt("HomeBtn", 0);
							PlayerPrefs.Save ();
							Application.LoadLevel("Menus");
						}
					}
					
					if(hit.transform == btnList.transform) 
					{
						if( hasInterstitial ) 
						{

							hasInterstitial = false;
							btnListBool = true;
							reklame.EndInterstitial ();
						}
						else 
						{
							reklame.ObustaviReklame ();
							PlayerPrefs.SetInt("HomeBtn", 1);
							PlayerPrefs.Save ();
							Application.LoadLevel("Menus");
						}
					}
					
					if(hit.transform == btnRepeat.transform) 
					{

						if( hasInterstitial ) 
						{
							
							hasInterstitial = false;
							btnRepeatBool = true;
							reklame.EndInterstitial ();
						}
						else 
						{
							reklame.ObustaviReklame ();
							Application.LoadLevel ("Intermezzo");
						}
					}

					if(hit.transform == btnSettings.transform) 
					{
						// While settingsScreen is active, Escape is ignored.
						settingsScreen.SetActive(true);
					}

					if(hit.transform == facebookShare.transform) 
					{
						reklame.ObustaviReklame ();
						reklame.shareFacebook ();
					}
					
					if(hit.transform == btnNext.transform) 
					{
						if( hasInterstitial ) 
						{
							
							hasInterstitial = false;
							btnNextBool = true;
							reklame.EndInterstitial ();
						}
						else 
						{
							reklame.ObustaviReklame ();
							// Same level advance as the deferred branch in OnApplicationPause.
							main.level ++;
							if( main.level > 8 ) 
							{
								
								int campaign = PlayerPrefs.GetInt("Campaign");
								int diff = PlayerPrefs.GetInt("Difficulty");
								if( campaign < 4 ) 
								{
									int newCampaign = campaign + 1;
									int camp = PlayerPrefs.GetInt("HasCampaign" + newCampaign.ToString() + string.Empty + diff.ToString());
									if( camp == 0 ) 
									{
										PlayerPrefs.SetInt("UnlockCampaign", newCampaign);
										PlayerPrefs.SetInt("HomeBtn", 2);
									}
								}
								else 
								{
									PlayerPrefs.SetInt("ShowMagoo", 1);
									PlayerPrefs.SetInt("HomeBtn", 3);
									PlayerPrefs.SetInt("UnlockCampaign", 0);
								}
								
								PlayerPrefs.Save ();
								Application.LoadLevel("Menus");
							}
							else 
							{
								PlayerPrefs.SetInt("Level", main.level);
								PlayerPrefs.Save ();
								Application.LoadLevel ("Intermezzo");
							}
						}
					}
					
					if(hit.transform == pozadina.transform) 
					{
						// ObustaviReklame runs on every background tap, even when no dialog is
						// closed.
						reklame.ObustaviReklame();
						if(gameActive && !animating)
						{
							if(announcement) 
							{
								hideAnnouncement();
								announcement = false;
							}
							else if(pauza) 
							{
								hidePause();
								// Cleared at once, so a second tap during the slide out does not
								// call hidePause again.
								pauza = false;
							}
						}
					}
				}
			}
		}
	}
}
