/*
 * Counts down whole seconds on this object's TextMesh, padding single digits with a leading zero,
 * and calls mainScript.timeIsUp when it reaches zero. count starts or resumes timing from
 * Time.time, pause folds the shown value back into countdownTime, and reset sets a new total.
 * hideCountdown clears activ, and nothing in this class sets it back, so every later call is
 * ignored.
 */
using UnityEngine;

public class CountdownScript : MonoBehaviour {

	public MainGameLogicScript mainScript;

	private int countdownTime; 
	public int currentCountdown;
	private float currentTime;
	private float startTime;

	private bool paused = true;

	private bool activ = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if( activ && !paused ) 
		{
		
			currentTime = Time.time;

			// Only whole seconds count: with countdownTime 30 and 7.9 s elapsed, the floor is 7
			// and the display reads 23.
			int secondsElapsed = Mathf.FloorToInt(currentTime - startTime);
			currentCountdown = countdownTime - secondsElapsed;
			if (currentCountdown > 9) 
			{
				GetComponent<TextMesh>().text = (currentCountdown).ToString();
			} 
			else 
			{
				GetComponent<TextMesh>().text = "0" + (currentCountdown).ToString();
			}
			
			// Pausing here stops this block from running again until count is called, so timeIsUp
			// fires once each time the clock reaches zero.
			if(currentCountdown == 0)
			{
				paused = true;
				countdownFinished();
			}

			// Below 4 the text turns red and tiktakSound is requested on every frame; otherwise
			// tiktakplayed is cleared and the text is white.
			if(currentCountdown < 4) 
			{
				transform.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.red);
				mainScript.soundScript.tiktakSound();
			}
			else 
			{
				mainScript.soundScript.tiktakplayed = false;
				transform.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
			}
		}
	}

	public void addTime()
	{
		if( activ )
		{

			// The bonus adds 5 to the shown seconds and, while the clock runs, restarts timing from
			// now. This drops the fraction of the current second. A paused clock stays paused.
			countdownTime = currentCountdown + 5;
			if( !paused )
			{
				paused = true;
				count ();
			}
		}
	}

	public void count()
	{
		if( activ ) 
		{
		
			if( paused ) 
			{
				// Only a paused clock takes a new start time, so calling count while it runs does
				// not restart it.
				startTime = Time.time;
			}
			paused = false;

		}
	}

	void countdownFinished()
	{
		mainScript.timeIsUp();
	}

	public void pause()
	{
		paused = true;
		// The next count resumes from the shown value, so the partial second is dropped.
		countdownTime = currentCountdown;
	}

	public void reset(int time)
	{

		if( activ )
		{

			countdownTime = time;
			if (time > 9) 
			{
				GetComponent<TextMesh>().text = time.ToString();
			} 
			else 
			{
				GetComponent<TextMesh>().text = "0" + time.ToString();
			}
		}
	}

	public void hideCountdown()
	{
		activ = false;
		GetComponent<TextMesh>().text = string.Empty;
	}
	
	public void showCountdown()
	{
		gameObject.SetActive (true);
	}
}
