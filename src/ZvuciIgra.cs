/*
 * A sound and settings manager that persists across scene loads, plays each game sound only while
 * the zvuci flag is set, and loads localized text lines into data. OnEnable loads French text,
 * resets several PlayerPrefs flags, and reads the Music, Sounds and Vibrate settings, writing 1
 * for any missing key. errorSound and playCorrectVoice each reset the other's counter, so the "in
 * a row" voice lines need an unbroken streak. Several sounds run later through Invoke, and some of
 * those delayed methods check zvuci again when they run.
 */
using UnityEngine;

public class ZvuciIgra : MonoBehaviour {
	
	public AudioSource pozadinska;
	public AudioSource correct;
	public AudioSource finnish;
	public AudioSource movement;
	public AudioSource click;
	public AudioSource locked;
	public AudioSource lockedLevel;
	public AudioSource difficulty;
	public AudioSource campaignOk;
	public AudioSource playBtn;
	public AudioSource bonusActivated;
	public AudioSource bombNeutralized;
	public AudioSource goodLuck;
	public AudioSource levelFailed;
	public AudioSource star1;
	public AudioSource star2;
	public AudioSource star3;
	public AudioSource Explosion;
	public AudioSource voiceCorrect1;
	public AudioSource voiceCorrect2;
	public AudioSource voiceCorrect3;
	public AudioSource voiceCorrect4;
	public AudioSource voiceCorrect5;
	public AudioSource voiceCorrect6;
	public AudioSource voiceCorrect7;
	public AudioSource voiceCorrect8;
	public AudioSource voiceCorrect3inARow;
	public AudioSource voiceCorrect5inARow;
	public AudioSource voiceTimeRunningOut;
	public AudioSource voiceWrong1;
	public AudioSource voiceWrong2;
	public AudioSource voiceWrong3;
	public AudioSource voiceWrong3inARow;
	
	public AudioSource tiktak;
	
	
	/// <summary>
	/// Gates nearly every play method; playBombNeutralized clears it for one second to mute other
	/// sounds.
	/// </summary>
	public bool zvuci=true;
	public bool vibrate=true, music=true;

	/// <summary>
	/// Set once by tiktakSound and never cleared in this class, so the ticking plays only once
	/// unless another caller resets it.
	/// </summary>
	public bool tiktakplayed=false;
	
	/// <summary>
	/// One entry per line of the loaded language file.
	/// </summary>
	public string[] data;
	
	/// <summary>
	/// Counts correct answers since the last wrong answer or the last spoken praise.
	/// </summary>
	private int correctCounter=0;
	public bool bombExploded=false;
	private int wrongCounter=0;
	/// <summary>
	/// Music: a missing key is stored as 1, and the background track plays for 1; any other stored
	/// value leaves it silent. Sounds values other than 0 or 1 leave zvuci unchanged.
	/// </summary>
	void OnEnable(){
		Debug.Log("ZvuciIgra");
		PromeniJezik("local_fr");
		PlayerPrefs.SetInt("UnlockCampaign",0);
		PlayerPrefs.SetInt("ShowMagoo",0);
		PlayerPrefs.SetInt("HomeBtn",0);
		PlayerPrefs.Save();
		// Keeps this object, its audio sources and counters alive across scene changes.
		DontDestroyOnLoad(transform.gameObject);
		movement.volume=0.5f;
		if(!PlayerPrefs.HasKey("Music")){
			PlayerPrefs.SetInt("Music",1);
			music=true;
			pozadinska.Play();
		}else{
			if(PlayerPrefs.GetInt("Music")==1){
				pozadinska.Play();
			}
		}
		if(!PlayerPrefs.HasKey("Sounds")){
			PlayerPrefs.SetInt("Sounds",1);
			zvuci=true;
		}else{
			if(PlayerPrefs.GetInt("Sounds")==0){
				zvuci=false;
			}else if(PlayerPrefs.GetInt("Sounds")==1){
				zvuci=true;
			}
		}
		if(PlayerPrefs.HasKey("Vibrate")){
			if(PlayerPrefs.GetInt("Vibrate")==0){
				vibrate=false;	
			}else{
				vibrate=true;
			}
		}else{
			vibrate=true;
			PlayerPrefs.SetInt("Vibrate",1);
		}
		
	}
	
	
	public void playDifficulty(){
		if(zvuci){
			difficulty.Play();	
		}
	}
	
	public void explode(){
		bombExploded=true;
		if(zvuci){
			Explosion.Play();	
		}
	}
	
	
	/// <summary>
	/// "local_en" only stores Localized=0 and leaves data as it was; any other name loads
	/// Resources/jezici/&lt;name&gt; as text.
	/// </summary>
	public void PromeniJezik(string jezik){
		
		if(jezik=="local_en"){
			PlayerPrefs.SetInt("Localized",0);
		}else{
			PlayerPrefs.SetInt("Localized",1);
			TextAsset textAsset = (TextAsset)Resources.Load("jezici/"+jezik, typeof(TextAsset));
			string d=string.Empty;
			if(jezik!="local_ar"){
				d=textAsset.text.ToUpper();
			}else{
				d=textAsset.text;
			}
			
			
			char[] elementSplitter = {'\n'};
			data=d.Split(elementSplitter);
			// Arabic lines are reshaped by ArabicFixer and keep their pipe characters; other
			// languages are uppercased and split on pipes.
			if(jezik=="local_ar"){
				SrediArapski();
			}else{
				char[] wordSplitter = {'|'};
				for(int i=0;i<data.Length;i++){
					string[] line=data[i].Split(wordSplitter);
					string lin=string.Empty;
					for(int j=0;j<line.Length;j++){
						// Pipes become newlines, with no trailing newline: "PLAY|NOW" becomes
						// "PLAY\nNOW".
						if(j==line.Length-1){
							lin+=line[j];
						}else{
							lin=lin+line[j]+"\n";
						}
					}
					data[i]=lin;
				}
			}
			
		}
		
	}
	
	
	public void SrediArapski(){
		for(int i=0;i<data.Length;i++){
			data[i]=ArabicSupport.ArabicFixer.Fix(data[i],true,true);
			
		}
	}
	
	public void playGoodLuck(){
		if(zvuci){
			goodLuck.Play();	
		}
	}
	
	public void playLevelFailed(){
		if(zvuci){
			levelFailed.Play();
		}
	}
	
	/// <summary>
	/// Values other than 1 to 3 play nothing.
	/// </summary>
	public void playStar(int num){
		if(zvuci){
			switch(num){
			case 1:star1.Play();
				break;
			case 2:star2.Play();
				break;
			case 3:star3.Play();
				break;
			}
		}
	}
	
	public void musicFadeOutIn(){
		
		if(music){
			// The first tween fades to 0 over one second, and the second waits 3.5 seconds before
			// rising to 0.3, so the music is silent for about 2.5 seconds.
			Holoville.HOTween.HOTween.To(pozadinska,1.0f,new Holoville.HOTween.TweenParms().Prop("volume",0).Ease(Holoville.HOTween.EaseType.Linear));
			Holoville.HOTween.HOTween.To(pozadinska,1.0f,new Holoville.HOTween.TweenParms().Prop("volume",0.3f).Delay(3.5f).Ease(Holoville.HOTween.EaseType.Linear));	
		}
		
	}
	
	public void playBonusActivated(){
		if(zvuci){
			bonusActivated.Play();	
		}
	}
	
	public void playBombNeutralized(){
		if(zvuci){
			zvuci=false;
			Invoke("enableZvuci",1.0f);
			bombNeutralized.Play();
		}
	}
	
	void enableZvuci(){
		zvuci=true;	
	}
	
	public void playCampaignOk(){
		if(zvuci){
			campaignOk.Play();	
		}
	}
	
	public void playPlaySound(){
		if(zvuci){
			playBtn.volume=20;
			playBtn.Play();			
		}
	}
	
	public void stopPozadinska(){
		pozadinska.Stop();
	}
	
	public void playPozadinska(){
		pozadinska.Play();
	}

	public void tiktakSound(){
		if(zvuci){
			if(!tiktakplayed){
				tiktakplayed=true;
				tiktak.Play();
			}
		}
	}
	
	public void clickSound(){
		if(zvuci){
			click.Play();
		}
	}
	
	public void lockedSound(){
		if(zvuci){
			locked.Play();
		}
	}
	public void lockedLevelSound(){
		if(zvuci){
			lockedLevel.Play();
		}
	}
	
	public void errorSound(){
		// Counters update even when sounds are off. The special line plays only when the count is
		// exactly 3; a fourth wrong answer picks a random line again. Random.Range(1,4) returns 1
		// to 3.
		wrongCounter++;
		correctCounter=0;
		if(zvuci){
			if(!bombExploded){
				if(wrongCounter==3){
					voiceWrong3inARow.Play();
				}else{
					switch(Random.Range(1,4)){
					case 1:voiceWrong1.Play();break;
					case 2:voiceWrong2.Play();break;
					case 3:voiceWrong3.Play();break;
					}	
				}
			}
					
		}
	}
	
	public void finnishSound(){
		if(zvuci){
			finnish.Play();
		}
	}
	
	/// <summary>
	/// Delay is in seconds.
	/// </summary>
	public void movementSound(int delay){
		if(zvuci){
			Invoke("playMovement",delay);	
		}
	}
	
	void playMovement(){
		movement.Play();
	}
	
	public void correctVoice(){
		if(zvuci){
			Invoke("playCorrectVoice",0.5f);	
		}
	}
	/// <summary>
	/// This runs only if zvuci was set when correctVoice was called. Random.Range(1,12) returns 1
	/// to 11. Rolls 9 to 11 play nothing and keep the count. For example, at count 3 a roll of 10
	/// stays silent, and if the next two answers are also correct, the count reaches 5 and plays
	/// the five-in-a-row line.
	/// </summary>
	void playCorrectVoice(){
		wrongCounter=0;
		correctCounter++;
		if(zvuci){
			if(correctCounter==5){
				voiceCorrect5inARow.Play();
				correctCounter=0;
			}else{
				if(correctCounter>2){
					switch(Random.Range(1,12)){
					case 1:
						voiceCorrect1.Play();
						correctCounter=0;
						break;
					case 2:
						voiceCorrect2.Play();
						correctCounter=0;
						break;
					case 3:
						voiceCorrect3.Play();
						correctCounter=0;
						break;
					case 4:
						voiceCorrect4.Play();
						correctCounter=0;
						break;
					case 5:
						voiceCorrect5.Play();
						correctCounter=0;
						break;
					case 6:
						voiceCorrect6.Play();
						correctCounter=0;
						break;
					case 7:
						voiceCorrect7.Play();
						correctCounter=0;
						break;
					case 8:
						voiceCorrect8.Play();
						correctCounter=0;
						break;
					
					}	
				}
			}
			
		}
	}
	
	public void correctSound(){
		if(zvuci){
			// delayedCorrect checks zvuci again after the one-second delay, so a mute active at
			// that moment skips the sound.
			Invoke("delayedCorrect",1.0f);
		}
	}
	void delayedCorrect(){
		if(zvuci){
			correct.Play();
		}
	}
}
