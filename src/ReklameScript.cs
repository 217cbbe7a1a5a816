using UnityEngine;

/// <summary>
/// Ad and analytics bridge, kept across scenes on the object named "Reklame": each call is handed to
/// the Android activity under the same name.
/// </summary>
public class ReklameScript : MonoBehaviour {

	// Kept across scenes, as the sounds are.
	void OnEnable () {
		DontDestroyOnLoad(transform.gameObject);
	}

	void pozoviAktivnost(string metod, params object[] args) {
		using(AndroidJavaClass actObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject act = actObj.GetStatic<AndroidJavaObject>("currentActivity")) {
				act.Call(metod, args);
			}
		}
	}

	public void levelStarted(int level, int difficulty) {
		pozoviAktivnost("levelStarted", level, difficulty);
	}

	public void levelWon(int level, int difficulty) {
		pozoviAktivnost("levelWon", level, difficulty);
	}

	public void levelFailed(int level, int difficulty) {
		pozoviAktivnost("levelFailed", level, difficulty);
	}

	public void ClickDifficulty(int difficulty) {
		pozoviAktivnost("ClickDifficulty", difficulty);
	}

	public void ProveriInterstitialKraj() {
		pozoviAktivnost("ProveriInterstitialKraj");
	}

	public void EndInterstitial() {
		pozoviAktivnost("EndInterstitial");
	}

	public void ObustaviReklame() {
		pozoviAktivnost("ObustaviReklame");
	}

	public void shareFacebook() {
		pozoviAktivnost("shareFacebook");
	}
}
