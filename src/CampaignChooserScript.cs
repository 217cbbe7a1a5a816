using UnityEngine;

/// <summary>
/// Campaign grid: child c-1 is campaign c, for c from 1 to 5. Per campaign: 0 collider, 1 lock.
/// </summary>
public class CampaignChooserScript : MonoBehaviour {
	public ZvuciIgra soundScript;
	bool pressed;
	public DarknessScript fader;
	public GameObject DifficultyMenu;
	public GameObject LevelChooser;

	/// <summary>
	/// Each time the grid is shown, a campaign won at the end of the last one is unlocked, then the
	/// locks are set from HasCampaign for the chosen difficulty.
	/// </summary>
	void OnEnable() {
		if(soundScript == null) {
			GameObject soundGO = GameObject.Find("Zvuci");
			soundScript = soundGO.gameObject.transform.GetComponent<ZvuciIgra>();
		}
		int difficulty = PlayerPrefs.GetInt("Difficulty");
		int unlock = PlayerPrefs.GetInt("UnlockCampaign");
		if(unlock != 0) {
			PlayerPrefs.SetInt("HasCampaign"+unlock.ToString()+difficulty.ToString(), 1);
			PlayerPrefs.SetInt("UnlockCampaign", 0);
			PlayerPrefs.Save();
			soundScript.playCampaignOk();
		}
		for (int c=1; c<6; c++) {
			bool locked = PlayerPrefs.GetInt("HasCampaign"+c.ToString()+difficulty.ToString()) == 0;
			gameObject.transform.GetChild(c-1).GetChild(1).gameObject.SetActive(locked);
		}
	}

	void campaignPressed(int num) {
		// num is 1-based; the lock child being active is the only gate on opening a campaign.
		if(!gameObject.transform.GetChild(num-1).GetChild(1).gameObject.activeSelf) {
			soundScript.clickSound();
			PlayerPrefs.SetInt("Campaign", num);
			PlayerPrefs.Save();
			fader.transition(gameObject, LevelChooser);
		}else {
			soundScript.lockedSound();
		}
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			fader.transition(gameObject, DifficultyMenu);
		}

		if(Input.GetMouseButtonDown(0)) {
			pressed = true;
		}
		if(Input.GetMouseButtonUp(0) && pressed) {
			pressed = false;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast (ray, out hit)) {
				for (int c=1; c<6; c++) {
					if(hit.transform == gameObject.transform.GetChild(c-1).GetChild(0).transform) {
						campaignPressed(c);
					}
				}
			}
		}
	}
}
