/*
 * Drives the level grid for the saved campaign and difficulty. initButtons gives each of the eight
 * button children an atlas tile. setButtonLocked then decides per button whether it shows stars,
 * opens as the next level or stays locked, using saved star keys and the last unlocked index, and
 * OnEnable repeats that check on later activations. A tap on a button whose lock child is hidden
 * stores the level and loads the next scene through fader, while a tap on a locked one only plays
 * a sound; child 8 and Escape return to the campaign menu.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelsChooserScript : MonoBehaviour {
	public ZvuciIgra soundScript;
	bool pressed;
	public DarknessScript fader;
	public GameObject campaignMenu;
	public GameObject more;
	public GameObject moreText;
	/// <summary>
	/// Index of the latest button so far with a saved star key, or -1. setButtonLocked reads the
	/// value left by the previous index, so it must be reset first and the buttons visited in
	/// ascending order.
	/// </summary>
	int unlockedBtn;
	/// <summary>
	/// OnEnable fires before Start on the first activation, so it skips its work until Start has
	/// set up the buttons.
	/// </summary>
	bool started;
	bool localized;
	public GameObject title;
	public Transform textTitle;

	// Use this for initialization
	void Start() {
		if(soundScript == null) {
			GameObject soundGO = GameObject.Find("Zvuci");
			soundScript = soundGO.gameObject.transform.GetComponent<ZvuciIgra>();
		}
		initButtons();
		started = true;
		if(PlayerPrefs.GetInt("Localized") == 1) {
			localized = true;
			moreText.SetActive(false);
			title.SetActive(false);
			textTitle.GetComponent<TextMesh>().text = soundScript.data[19];
		}else {
			more.SetActive(false);
		}
	}

	public void initButtons() {
		unlockedBtn = -1;
		for (int i=0; i<8; i++) {
			Atlas2 atlas = gameObject.transform.GetChild(i).GetChild(3).GetComponent<Atlas2>();
			switch(i) {
				case 0: atlas.red = 3; atlas.kolona = 4; break;
				case 1: atlas.red = 3; atlas.kolona = 5; break;
				case 2: atlas.red = 3; atlas.kolona = 6; break;
				case 3: atlas.red = 3; atlas.kolona = 7; break;
				case 4: atlas.red = 2; atlas.kolona = 6; break;
				case 5: atlas.red = 2; atlas.kolona = 7; break;
				case 6: atlas.red = 1; atlas.kolona = 6; break;
				case 7: atlas.red = 1; atlas.kolona = 7; break;
			}
			atlas.duzina = 1;
			atlas.visina = 1;
			atlas.Tiles = 8.0f;
			atlas.setUp();
			setButtonLocked(i);
		}
	}

	void setButtonLocked(int num) {
		int campaign = PlayerPrefs.GetInt("Campaign");
		int level = num+1;
		int difficulty = PlayerPrefs.GetInt("Difficulty");
		
		// For campaign 2, level 3 and difficulty 1 the key is "Level-2-3-1stars". A missing key
		// yields 0 here and is told apart by HasKey below.
		int stars = PlayerPrefs.GetInt("Level-"+campaign.ToString()+"-"+level.ToString()+"-"+difficulty.ToString()+"stars");
		gameObject.transform.GetChild(num).GetChild(4).gameObject.SetActive(true);
		gameObject.transform.GetChild(num).GetChild(5).gameObject.SetActive(true);
		gameObject.transform.GetChild(num).GetChild(6).gameObject.SetActive(true);
		if(PlayerPrefs.HasKey("Level-"+campaign.ToString()+"-"+level.ToString()+"-"+difficulty.ToString()+"stars")) {
			unlockedBtn = num;
			// Children 4 to 6 are the star children: a count of 2 hides the third, 1 hides the
			// last two, and any other stored count keeps all three.
			if(stars == 2) {
				gameObject.transform.GetChild(num).GetChild(6).gameObject.SetActive(false);
			}else if(stars == 1) {
				gameObject.transform.GetChild(num).GetChild(6).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(5).gameObject.SetActive(false);
			}
			gameObject.transform.GetChild(num).GetChild(2).gameObject.SetActive(false);
		}else {
			// The first unsaved level after an unlocked one opens without stars. With no saves,
			// button 0 opens because -1 equals 0 - 1. For example, saves on buttons 0 and 1 open
			// button 2 and lock buttons 3 to 7.
			if(unlockedBtn == (num-1)) {
				gameObject.transform.GetChild(num).GetChild(4).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(5).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(6).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(2).gameObject.SetActive(false);
			}else{
				gameObject.transform.GetChild(num).GetChild(4).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(5).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(6).gameObject.SetActive(false);
				gameObject.transform.GetChild(num).GetChild(2).gameObject.SetActive(true);
			}
		}
	}

	void OnEnable() {
		if(started) {
			unlockedBtn = -1;
			for (int i=0; i<8; i++) {
				setButtonLocked(i);
			}
		}
	}

	void buttonPressed(int num) {
		// num is 1-based, so level 1 checks child 0; an active lock child (index 2) means the
		// level is locked.
		if(!gameObject.transform.GetChild(num-1).GetChild(2).gameObject.activeSelf) {
			PlayerPrefs.SetInt("Level", num);
			PlayerPrefs.Save();
			soundScript.clickSound();
			fader.transitToScene("Game");
		}else {
			soundScript.lockedLevelSound();
		}
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			fader.transition(gameObject, campaignMenu);
		}

		if(Input.GetMouseButtonDown(0)) {
			pressed = true;
		}
		if(Input.GetMouseButtonUp(0) && pressed) {
			pressed = false;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast (ray, out hit)) {
				if(hit.transform == gameObject.transform.GetChild(0).GetChild(0).transform) {
					buttonPressed(1);

				}else if(hit.transform == gameObject.transform.GetChild(1).GetChild(0).transform) {
					buttonPressed(2);
				
				}else if(hit.transform == gameObject.transform.GetChild(2).GetChild(0).transform) {
					buttonPressed(3);

				}else if(hit.transform == gameObject.transform.GetChild(3).GetChild(0).transform) {
					buttonPressed(4);

				}else if(hit.transform == gameObject.transform.GetChild(4).GetChild(0).transform) {
					buttonPressed(5);

				}else if(hit.transform == gameObject.transform.GetChild(5).GetChild(0).transform) {
					buttonPressed(6);

				}else if(hit.transform == gameObject.transform.GetChild(6).GetChild(0).transform) {
					buttonPressed(7);

				}else if(hit.transform == gameObject.transform.GetChild(7).GetChild(0).transform) {
					buttonPressed(8);

				}else if(hit.transform == gameObject.transform.GetChild(8).transform) {
					// Start hid either more or moreText depending on localization; this shows it
					// again before leaving.
					if(PlayerPrefs.GetInt("Localized") == 1) {
						localized = true;
						moreText.SetActive(true);
					}else {
						more.SetActive(true);
					}
					soundScript.clickSound();
					fader.transition(gameObject, campaignMenu);
				}
			}
		}
	}
}
