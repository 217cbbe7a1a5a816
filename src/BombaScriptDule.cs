/*
 * Plays a two-stage burst at start: two Zvezda particles, then four Bubble particles half a second
 * later.
 */
using UnityEngine;
using System.Collections;

public class BombaScriptDule : MonoBehaviour {

	public ParticleSystem Zvezda;
	public ParticleSystem Bubble;

	// Use this for initialization
	void Start () {
		StartCoroutine(PustiBombu());
	}

	IEnumerator PustiBombu(){
		Zvezda.Emit(2);
		yield return new WaitForSeconds(0.5f);
		Bubble.Emit(4);
	}
}
