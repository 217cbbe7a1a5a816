/*
 * Shows a moves-left counter that newMove decrements, turning it red below 4 and calling
 * noMoreMoves when it reaches 0. It stays inert until init and after hideCount.
 */
using UnityEngine;

public class CountMovesScript : MonoBehaviour
{

	public MainGameLogicScript mainScript;
	public int moves;
	bool paused = true;

	public void init (int mov)
	{
		moves = mov;
		// Single digits get a leading zero, so 7 shows as 07.
		if (moves > 9) {
			GetComponent<TextMesh> ().text = moves.ToString ();
		} else {			
			GetComponent<TextMesh> ().text = "0" + moves.ToString ();
		}

		paused = false;
	}
	
	public void newMove ()
	{
		if (!paused) {
			moves--;
			if (moves > 9) {
				GetComponent<TextMesh> ().text = moves.ToString ();
			} else {
				GetComponent<TextMesh> ().text = "0" + moves.ToString ();
			}
			if (moves < 4) {
				transform.GetComponent<MeshRenderer> ().material.SetColor ("_Color", Color.red);
			}
		
			if (moves == 0) {
				paused = true;
				mainScript.noMoreMoves ();
			}
		}
	}
	
	public void hideCount ()
	{
		paused = true;
		GetComponent<TextMesh> ().text = string.Empty;
	}
	
	public void addMoves ()
	{
		if (!paused) {
			// Adds 2 by calling init again, which also redraws the text.
			init (moves+2);
		}
	}
}
