/*
 * Runs the main menu. Start fills in missing sound and ad components, can swap in a localized play
 * label, seeds level-progress PlayerPrefs on first run, and reads the stored "HomeBtn" value to
 * pick which screen opens. Every path through Start either activates another screen directly or
 * calls gotoDifficulty. Update turns a left-click press and release into a raycast against three
 * buttons, each leading to another screen.
 */
using UnityEngine;
using Holoville.HOTween;

public class MainMenuScript : MonoBehaviour
{
    public Transform ButtonPlay;
    public Transform ButtonSettings;
    public Transform ButtonLeader;
    public GameObject CampaignChooser;

    public DarknessScript fader;
    public GameObject MainMenu;
    public GameObject Leader;
    public GameObject Settings;
    public GameObject Difficulty;
    public GameObject LevelChooser;
    public ZvuciIgra soundScript;
    public ReklameScript reklame;
    public Transform playtext;
    public GameObject playobject;

    /// <summary>
    /// Set on mouse down and cleared on release, so a release without a press seen here is ignored.
    /// </summary>
    public bool pritiso = false;
    /// <summary>
    /// Marks that HomeBtn 1, 2 or 3 already chose a screen, so the default Difficulty transition is
    /// skipped; it is cleared at the end of Start.
    /// </summary>
    private bool mainmenu1 = false;

    void OnEnable()
    {
    }
    void Start()
    {
        if (soundScript == null)
        {
            GameObject pom = GameObject.Find("Zvuci");
            soundScript = pom.gameObject.transform.GetComponent<ZvuciIgra>();
        }
        if (reklame == null)
        {
            GameObject pom = GameObject.Find("Reklame");
            reklame = pom.gameObject.transform.GetComponent<ReklameScript>();
        }
        Leader.gameObject.GetComponent<BackToMainMenu>().setTitle("Leader board");


        // Must stay after the soundScript lookup, because localize reads soundScript.data.
        if (PlayerPrefs.GetInt("Localized") == 1)
        {
            localize();
        }

        // A missing Level-1-1-1 key means first run. The loops write 160 level keys (j 1–4, i 1–5,
        // k 1–8) and 20 campaign keys, unlocking only campaign 1 for each j. For example, i=2 and
        // j=3 gives "HasCampaign23" = 0.
        if (!PlayerPrefs.HasKey("Level-1-1-1"))
        {
            for (int j = 1; j < 5; j++)
            {
                for (int i = 1; i < 6; i++)
                {
                    for (int k = 1; k < 9; k++)
                    {
                        string pom = "Level-" + i + "-" + k + "-" + j;
                        PlayerPrefs.SetInt(pom, 0);
                    }
                    string pom2 = "HasCampaign" + i + "" + j;
                    if (i == 1)
                    {
                        PlayerPrefs.SetInt(pom2, 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(pom2, 0);
                    }
                }
            }
        }
       


        PlayerPrefs.Save();

        if (PlayerPrefs.HasKey("HomeBtn"))
        {
            int nazad = PlayerPrefs.GetInt("HomeBtn");
            if (nazad == 1)
            {
                Debug.Log("Main Menu Script 1");
                mainmenu1 = true;
                // Only value 1 is reset to 0 here; values 2 and 3 stay stored.
                LevelChooser.gameObject.SetActive(true);
                gameObject.SetActive(false);
                PlayerPrefs.SetInt("HomeBtn",0);
            }
            else if (nazad == 2)
            {
                Debug.Log("Main Menu Script 2");
                mainmenu1 = true;
                CampaignChooser.SetActive(true);
                gameObject.SetActive(false);
            }
            else if (nazad == 3)
            {
                Debug.Log("Main Menu Script 3");
                mainmenu1 = true;
                gotoDifficulty();
            }
        }
        else
        {
            Debug.Log("Main Menu Script 4");
            PlayerPrefs.SetInt("HomeBtn", 0);
        }

        // This runs for every path except HomeBtn 1, 2 and 3, which open their own screen.
        if (!mainmenu1)
        {
            gotoDifficulty();
            
        }
        else
        {
            mainmenu1 = false;
        }

    }
    void Update()
    {
        // Escape quits from this screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
             Application.Quit();
        }
        if (Input.GetMouseButtonDown(0))
        {

            pritiso = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (pritiso == false)
                return;
            pritiso = false;
            //PRIDODANA PROVERA!!!!
            RaycastHit hit;
            // Button hits are found by comparing the transform of the first collider hit.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == ButtonPlay.transform)
                {
                    reklame.ObustaviReklame();
                    soundScript.clickSound();
                    // The button scales to 1.2 and back (two yoyo loops of 0.2 s), and
                    // gotoDifficulty runs only when the tween completes. Ads are stopped first.
                    HOTween.To(ButtonPlay.transform, 0.2f,
            new TweenParms().Prop("localScale",
                                   new Vector3(1.2F, 1.2F, 1)).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInBack).OnComplete(gotoDifficulty));

                }
                else if (hit.transform == ButtonSettings.transform)
                {
                    soundScript.clickSound();
                    fader.transition(gameObject, Settings);
                }
                else if (hit.transform == ButtonLeader.transform)
                {
                    soundScript.clickSound();
                    fader.transition(gameObject, Leader);
                }
            }
        }



    }

    private void gotoDifficulty()
    {
    fader.transition(gameObject, Difficulty);


    }

    void localize()
    {
        playtext.gameObject.SetActive(true);
        // Shows the uppercased first entry of soundScript.data in place of the default play
        // object.
        playtext.transform.GetComponent<TextMesh>().text = soundScript.data[0].ToUpper();
        playobject.SetActive(false);
    }


}
