/*
 * Drives one bomb tile. init stores its cell, countdown and game logic reference and hides both
 * colour overlays, and each game step then calls updateCounter or setNextClawPosition to lower the
 * count. A claw landing on the bomb's cell defuses it with a blue fade and shrink, while a step
 * taken at count 1 detonates it through the main script. Either outcome clears activeBomb, so
 * later step calls do nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class BombBehaviour : MonoBehaviour
{

	public GameObject plava;
	public GameObject crvena;
	public GameObject text;
	public GameObject basic;
	public GameObject explozija;
	public GameObject explozija2;
	
	int xpos;
	int ypos;
	int count;
	
	MainGameLogicScript mainScript;
	
	bool activeBomb=true;
	
	// Use this for initialization
	void Start ()
	{					
		explozija.SetActive(false);
		explozija2.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void init(int xposition,int yposition,int timer,MainGameLogicScript mn){
		
		// Alpha 0 hides both overlays, and only the blue one is faded back in, by showBlue.
		Color blueC = plava.GetComponent<Renderer>().material.color;
		blueC.a=0;
		plava.GetComponent<Renderer>().material.color=blueC;
		
		Color redC = crvena.GetComponent<Renderer>().material.color;
		redC.a=0;
		crvena.GetComponent<Renderer>().material.color=redC;
		
		xpos = xposition;
		ypos = yposition;
		count = timer;
		
		mainScript = mn;
		
		text.transform.GetComponent<TextMesh>().text = count.ToString();
		
	}
	
	public void updateCounter(){
		if(activeBomb){
			// Detonation fires when the count is 1 before the decrement, so a timer of 3 explodes
			// on the third call and shows 0.
			if(count == 1){
				showRed();			
				count--;
			}else{
				count--;
			}
			
			text.transform.GetComponent<TextMesh>().text = count.ToString();
		}
	}
	
	public void setNextClawPosition(int clawx,int clawy){
		if(activeBomb){
			// The claw match is tested before the count==1 case, so the claw still defuses the
			// bomb on its last step.
			if((xpos == clawx) && (ypos==clawy)){
				count--;
				showBlue();
			}else if(count == 1){
				showRed();			
				count--;
			}else{
				count--;
			}
			
			text.transform.GetComponent<TextMesh>().text = count.ToString();
		}
	}
	
	void showBlue(){
		mainScript.soundScript.playBombNeutralized();
		Color newC = plava.GetComponent<Renderer>().material.color;
		newC.a =1;
		mainScript.pManager.showPin();
		HOTween.To(plava.GetComponent<Renderer>().material,0.5f,new TweenParms().Prop("color",newC));
		
		HOTween.To(gameObject.transform,1.0f,new TweenParms().Ease(EaseType.EaseInElastic).Delay(0.2f).Prop("localScale", new Vector3(-1, -1, 0), true));
		activeBomb=false;
	}
	
	void showRed(){
		mainScript.pauseBtn.SetActive(false);
		activeBomb=false;
		callMainBoom();	
	}
	
	//Needed for the weirdest explosion
	void secondExplosion(){
		explozija2.transform.Translate(0,0,-20);
		explozija2.SetActive(true);
	}
	
	void callMainBoom(){
		if(mainScript.soundScript.vibrate){
			Handheld.Vibrate();
		}
		Invoke("secondExplosion", 0.5f);
		
		mainScript.soundScript.explode();
		
		crvena.SetActive(false);
		plava.SetActive(false);
		text.SetActive(false);
		basic.SetActive(false);
		explozija.transform.Translate(0,0,-20);
		explozija.SetActive(true);
		
		mainScript.gameExploded();	
	}
}
