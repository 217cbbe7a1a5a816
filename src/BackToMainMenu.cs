/*
 * Returns to the main menu from a panel. Start caches the two close buttons, found by name among
 * the children of its first child, and setTitle writes the text of the Title child there. Update
 * raycasts each left-click release and asks fader to transition from this object to MainMenu when
 * either button is hit. Escape quits the application.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour {

	public DarknessScript fader;

	public GameObject MainMenu;

	private GameObject buttonClose;

	private GameObject buttonClose2;



	private bool pritiso;

	// Use this for initialization
	void Start ()
	{
		// Only direct children of child 0 are searched, and a button whose name is absent leaves
		// its field null.
		foreach (Transform child in gameObject.transform.GetChild(0).transform)
		{
			if (child.name == "ButtonClose")
			{
				buttonClose = child.gameObject;
			}
			else if (child.name == "ButtonClose2")
			{
				buttonClose2 = child.gameObject;
			}
		}
	}

	public void setTitle(string txt)
	{
		foreach (Transform child in gameObject.transform.GetChild(0).transform)
		{
			if (child.name == "Title")
			{
				child.GetComponent<TextMesh>().text = txt;
			}
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			pritiso = true;
		}
		// pritiso makes a release count only after a press that began while this script was
		// running.
		if (Input.GetMouseButtonUp(0) && pritiso)
		{
			pritiso = false;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit))
			{
				if (hit.transform == buttonClose.transform)
				{
					fader.transition(gameObject, MainMenu);
				}
				else if (hit.transform == buttonClose2.transform)
				{
					fader.transition(gameObject, MainMenu);
				}
			}
		}
	}
}
