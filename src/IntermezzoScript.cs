/*
 * Builds and shows the screen before a level. Start reads Campaign and Level from PlayerPrefs,
 * loads that level through a CampaignManager and picks the background texture for the campaign. It
 * then assembles a story text, either from hard-coded English or, when the Localized pref is 1,
 * from strings in soundScript.data. animateHim starts looping HOTween tweens on the tap prompt and
 * on the head and hand objects. Update returns to Menus on Escape and loads the Game scene when a
 * click release hits the background.
 */
using UnityEngine;
using Holoville.HOTween;

public class IntermezzoScript : MonoBehaviour {

	public GameObject txt;

	public GameObject head;
	
	public GameObject leftHand;
	
	public GameObject rightHand;

	public Texture backTexture1;

	public Texture backTexture2;

	public Texture backTexture3;
	
	public Texture backTexture4;

	public Texture backTexture5;

	public Transform localizedText;

	public GameObject tap;

	public Transform tapText;

	public GameObject backgroundHolder;

	private bool pressed;

	private CampaignManager campManager;

	public ZvuciIgra soundScript;

	private bool localized = false;

	// Use this for initialization
	void Start () {

		// When the field is unassigned, the script falls back to a scene object named "Zvuci";
		// GameObject.Find returns null if no such object exists.
		if(soundScript == null) {
			GameObject holder = GameObject.Find("Zvuci");
			soundScript = holder.gameObject.transform.GetComponent<ZvuciIgra>();
		}

		// Localized mode hides tap and uses tapText instead. animateHim and the final text
		// placement branch on the same flag, so it must be set before they run.
		if(PlayerPrefs.GetInt("Localized") == 1) {
			localized = true;
			tap.SetActive(false);
			tapText.GetComponent<TextMesh>().text = soundScript.data[21];
		}

		campManager = new CampaignManager();
		int campNum = PlayerPrefs.GetInt("Campaign");
		int lvlNum = PlayerPrefs.GetInt("Level");
		campManager.loadCampaign(campNum);
		campManager.setLevel(lvlNum);
		// Campaign numbers outside 1–5 leave the material's texture unchanged.
		switch(campNum) {
		case 1:
			backgroundHolder.transform.GetComponent<Renderer>().material.mainTexture = backTexture1;
			break;
		case 2:
			backgroundHolder.transform.GetComponent<Renderer>().material.mainTexture = backTexture2;
			break;
		case 3:
			backgroundHolder.transform.GetComponent<Renderer>().material.mainTexture = backTexture3;
			break;
		case 4:
			backgroundHolder.transform.GetComponent<Renderer>().material.mainTexture = backTexture4;
			break;
		case 5:
			backgroundHolder.transform.GetComponent<Renderer>().material.mainTexture = backTexture5;
			break;
		}
		// For example, campaign 2 and level 7 give "Level 2-7" as the first line.
		string story = "Level " + campNum + "-" + lvlNum + "\n";
		if(localized) {
			story = soundScript.data[19] + " " + campNum + "-" + lvlNum +"\n";
		}
		// Campaigns 1 and 3 state a move limit taken from maxMoves; all other campaigns state a
		// time limit.
		if(campNum == 1 || campNum == 3) {
			if(campManager.currentLevel.maxMoves > 1) {
				if(localized) {
					// Splitting on the characters '1' and '0' cuts the template at its digits.
					// With an adjacent pair such as "10", the middle piece is empty, so zero[0]
					// and zero[2] are the text before and after the number, and the move count is
					// placed between them.
					string[] zero = soundScript.data[28].Split('1', '0');
					if(zero.Length > 2) {
						story += soundScript.data[39] + "\n" + zero[0] + campManager.currentLevel.maxMoves + zero[2] + "\n";
					} else {
						story += soundScript.data[39] + "\n" + zero[0] + campManager.currentLevel.maxMoves + "\n";
					}
				} else {
					story += "Limited moves game.\nYou have " + campManager.currentLevel.maxMoves + " moves!\n";
				}
			} else {
				// A maxMoves of 1 or less uses a fixed singular line instead of the count.
				if(localized) {
					story += soundScript.data[39] + "\n" + soundScript.data[40] + "\n";
				} else {
					story += "Limited moves game.\nYou have 1 move!\n";
				}
			}
		} else {
			// The time limit is six seconds per path segment. For example, a clawPathCount of 4
			// gives (4-1)*6 = 18 seconds.
			int seg = (campManager.currentLevel.clawPathCount -1)*6;
			if(localized) {
				string[] zero = soundScript.data[29].Split('1', '0');
				story += soundScript.data[38] + "\n" + zero[0] + seg + zero[2] + "\n";
			} else {
				story += "Limited time game.\nYou have " + seg + " seconds!\n";
			}
		}
		if(campNum == 3) {
			if(localized) {
				story += soundScript.data[30] + "\n";
			} else {
				// In English mode the text object moves up 1 unit here (2.3 for campaign 4) as
				// extra lines are appended; localized text is placed later from its measured
				// height.
				txt.transform.Translate(0,1,0);
				story += "Disarm the bombs in time!\n";
			}
		}
		if(campNum == 4) {
			if(localized) {
				story += soundScript.data[30] + "\n";
				story += soundScript.data[31];
				story += "\n";
			} else {
				txt.transform.Translate(0,2.3f,0);
				story += "Disarm the bombs in time!\n";
				story += "Catch bonuses\nbefore they disappear!\n";
			}
		}
		if(localized) {
			story += soundScript.data[27];
		} else {
			story += "Get the candy!";
		}
		// animateHim only starts tweens, so calling it before the text is set has no effect on the
		// text.
		animateHim();
		if(localized) {
			localizedText.GetComponent<TextMesh>().text = story;
		} else {
			txt.transform.GetComponent<TextMesh>().text = story;
		}
		// The localized text is shifted by half of its height above 5.7. For example, a height of
		// 7.7 gives z = 2, which moves it up 1 unit.
		Bounds szTxt = localizedText.GetComponent<Renderer>().bounds;
		float z = szTxt.size.y - 5.7f;
		localizedText.transform.Translate(0,z/2,0);
	}

	void goToGame() {
		Application.LoadLevel("Game");
	}

	void animateHim() {
		if(localized) {
			// Each tween turns the transform by a relative 10 degrees on z, or grows its scale,
			// and plays back and forth 252 times with LoopType.Yoyo.
			HOTween.To(tapText.transform,2f,new TweenParms().Prop("rotation",new Vector3(0,0,10),true).Ease(EaseType.Linear).Loops(252,LoopType.Yoyo));
			HOTween.To(tapText.transform,0.5f,new TweenParms().Prop("localScale", new Vector3(0.05f,0.05f,0.05f), true).Ease(EaseType.Linear).Loops(252,LoopType.Yoyo));
		} else {
			HOTween.To(tap.transform,2f,new TweenParms().Prop("rotation",new Vector3(0,0,10),true).Ease(EaseType.Linear).Loops(252,LoopType.Yoyo));
			HOTween.To(tap.transform,0.5f,new TweenParms().Prop("localScale", new Vector3(2.0f,1.2f,1.2f), true).Ease(EaseType.Linear).Loops(252,LoopType.Yoyo));
		}
		// The hand and head tweens wait 0.5 s, then swing by their relative z angles over 1 s each
		// way.
		HOTween.To(rightHand.transform,1f,new TweenParms().Prop("rotation",new Vector3(0, 0, -50),true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
		HOTween.To(leftHand.transform,1f,new TweenParms().Prop("rotation",new Vector3(0, 0, -10),true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
		HOTween.To(head.transform,1f,new TweenParms().Prop("rotation",new Vector3(0, 0, 10),true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			PlayerPrefs.SetInt("HomeBtn",1);
			PlayerPrefs.Save();
			Application.LoadLevel("Menus");
		}
		// A press sets the flag, and only a later release raycasts.
		if(Input.GetMouseButtonDown(0)) {
			pressed = true;
		}

		if(Input.GetMouseButtonUp(0) && pressed == true) {
			pressed = false;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit)) {
				// Only the background counts as the tap target that starts the game.
				if(hit.transform == backgroundHolder.transform) {
					goToGame();
				}
			}
		}
	}
}
