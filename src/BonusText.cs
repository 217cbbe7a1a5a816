/*
 * Animates a floating bonus label once init is called: it fades in over 0.5 s, drifts 5 units up
 * while its scale grows by 0.2 per axis over 1 s, fades out during the second half, and then
 * destroys itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class BonusText : MonoBehaviour {

	// Use this for initialization
	void Start () {				
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void init(){
		Vector3 pos = gameObject.transform.position;
		pos.y = pos.y -2;
		pos.z =  -55;
		
		Vector3 pos2 = gameObject.transform.position;
		pos2.y= pos2.y -4;
		pos2.z = -55;
		
		Color visible = gameObject.GetComponent<Renderer>().material.color;		
		Color notvisible = gameObject.GetComponent<Renderer>().material.color;		
		visible.a=1;		
		notvisible.a=0;
		// Starting at alpha 0 makes the first tween a fade-in from invisible.
		gameObject.GetComponent<Renderer>().material.color = notvisible;
		HOTween.To(gameObject.GetComponent<Renderer>().material,0.5f,new TweenParms().Ease(EaseType.Linear).Prop("color",visible));		
		HOTween.To(gameObject.transform,1.0f,new TweenParms().Ease(EaseType.Linear).Prop("position", new Vector3(0, 5, 0), true).Prop("localScale",new Vector3(0.2f, 0.2f, 0.2f),true).OnComplete(killMe));		
		HOTween.To(gameObject.GetComponent<Renderer>().material,0.5f,new TweenParms().Delay(0.5f).Ease(EaseType.Linear).Prop("color",notvisible));
		
	}
	
	void killMe(){		
		DestroyImmediate(gameObject);
	}
}
