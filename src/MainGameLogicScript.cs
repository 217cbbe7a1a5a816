/*
 * Runs one level of a math puzzle in which correct answers move a claw along a path and wrong
 * answers cost mistakes. Start reads difficulty, campaign and level from PlayerPrefs, loads the
 * level data through CampaignManager, sets the background and builds the path, obstacles and bombs
 * through PathManager. Play then loops: startGame asks an equation, equationShown starts the
 * countdown in timed campaigns, equationSolved hands a correct answer to PathManager or records a
 * mistake, and animationEnded either asks the next equation or, once levelFinished has cleared
 * gameActive, scores the win. The sound script's bombExploded flag is shared state that stops any
 * further equation or scoring.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class MainGameLogicScript: MonoBehaviour
{

	
	public ZvuciIgra soundScript;
    public CountdownScript cntdwnScript;
    public CountMovesScript movesScript;
    public MathPanelScript mathPanel;
	public DialogsScript dialogs;
    public GameObject timePanel;
    public GameObject movePanel;
    public GameObject red;
    public GameObject scorepanel;
    public GameObject bomb;
    public GameObject bonus;
    public GameObject pathContainer;
    public GameObject claw;
    public GameObject obstacleHolder;

    public GameObject bonusText;
    public GameObject emiter, emiter2, pins, hole, prize, pauseBtn;
    public Texture backTexture1, backTexture2, backTexture3, backTexture4, backTexture5;
    public GameObject backgroundHolder;
    public bool timedGame;
    public ReklameScript reklame;

    /// <summary>
    /// Set by noMoreMoves; the loss is shown only at the next wrong answer or the next
    /// animationEnded while the level is active.
    /// </summary>
    private bool noMoves;
    /// <summary>
    /// Wrong answers in this level, used only by the move-based star rating.
    /// </summary>
    private int mistakes;
    private int difficulty;
    public int level;
    public int campaign;
    private bool gameActive;
    private int clawCounter;
    private int current_points;
    private int maxTime;
    private int maxMoves;
    /// <summary>
    /// Path node count minus one, the fewest moves that finish the level; it sizes the timer and
    /// the move slack used in scoring.
    /// </summary>
    private int minMoves;
    private bool gamePaused;

    public PathManager pManager;


    private MathScript matish;
    private CampaignManager campManager;
    // Use this for initialization
	void Start () {
        PlayerPrefs.SetInt("HomeBtn", 0);
        PlayerPrefs.Save();

        // When the inspector slots are empty, the scene must contain objects named "Reklame" and
        // "Zvuci" carrying these components.
        if (reklame == null)
        {
            GameObject go = GameObject.Find("Reklame");
            reklame = go.gameObject.transform.GetComponent<ReklameScript>();
        }

        if (soundScript == null)
        {
            GameObject go = GameObject.Find("Zvuci");
            soundScript = go.gameObject.transform.GetComponent<ZvuciIgra>();
        }

        


        soundScript.playGoodLuck();
        // The per-level flags on the sound script are cleared here because getMathEquation and
        // animationEnded stop as soon as bombExploded is set.
        soundScript.bombExploded = false;
        soundScript.tiktakplayed = false;
        HOTween.Init(true, true, true);

        matish = new MathScript();
        pManager = new PathManager();
        pManager.init(this);
        campManager = new CampaignManager();
        pauseBtn.SetActive(false);

        difficulty = PlayerPrefs.GetInt("Difficulty");
        campaign = PlayerPrefs.GetInt("Campaign");
        level = PlayerPrefs.GetInt("Level");

        // The formula counts eight levels per campaign, so campaign 1 level 1 gives 1 and campaign
        // 2 level 3 gives 16 + 3 - 8 = 11.
        int le = campaign * 8 + level - 8;
        reklame.levelStarted(le, difficulty);

        campManager.loadCampaign(campaign);

        // A campaign outside 1 to 5 keeps whatever texture the material already has.
        switch (campaign)
        {
            case 1:
                backgroundHolder.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", backTexture1);
                break;
            case 2:
                backgroundHolder.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", backTexture2);
                break;
            case 3:
                backgroundHolder.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", backTexture3);
                break;
            case 4:
                backgroundHolder.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", backTexture4);
                break;
            case 5:
                backgroundHolder.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", backTexture5);
                break;
        }



        setGame();


    }


    /// <summary>
    /// Shows frame 0 of the claw's child sprites and schedules four setOpenClaw steps 0.2 s apart;
    /// the claw needs at least five children.
    /// </summary>
    public void openClaw()
    {
        claw.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        claw.gameObject.transform.GetChild(1).gameObject.SetActive(false);
        claw.gameObject.transform.GetChild(2).gameObject.SetActive(false);
        claw.gameObject.transform.GetChild(3).gameObject.SetActive(false);
        claw.gameObject.transform.GetChild(4).gameObject.SetActive(false);

        Invoke("setOpenClaw", 0.2f);
        Invoke("setOpenClaw", 0.4f);
        Invoke("setOpenClaw", 0.6f);
        Invoke("setOpenClaw", 0.8f);
    }

    private void setOpenClaw()
    {
        // clawCounter steps the visible frame from 0 to 1 up to 3 to 4; the fourth step schedules
        // setCloseClaw.
        claw.gameObject.transform.GetChild(clawCounter).gameObject.SetActive(false);
        claw.gameObject.transform.GetChild(clawCounter + 1).gameObject.SetActive(true);
        clawCounter++;

        if (clawCounter == 4)
        {
            Invoke("setCloseClaw", 0.5f);
        }
    }

    private void setCloseClaw()
    {
        claw.gameObject.transform.GetChild(4).gameObject.SetActive(false);
        claw.gameObject.transform.GetChild(3).gameObject.SetActive(true);
        // Relative tweens lift the claw and the prize's first child by 2 units over one second;
        // animationEnded is invoked after 0.2 s, without waiting for the tweens.
        HOTween.To(claw.transform, 1f, new TweenParms().Prop("position", new Vector3(0f, 2f, 0f), true));
        HOTween.To(prize.transform.GetChild(0).transform, 1f, new TweenParms().Prop("position", new Vector3(0f, 2f, 0f), true));
        Invoke("animationEnded", 0.2f);
    }


    public void pause()
    {
        // The guard keeps a second pause from reopening the dialog or pausing the countdown again.
        if (!gamePaused)
        {
            gamePaused = true;
            dialogs.showPauseScreen();
            mathPanel.hideMathPanel();
            cntdwnScript.pause();
        }
       
    }

    public void unpause()
    {
        // A fresh equation is asked instead of restoring the hidden one; the countdown resumes
        // only when equationShown runs again.
        gamePaused = false;
        getMathEquation();
    }

    /// <summary>
    /// A true node adds 10 times difficulty and a false one 20 times; the total is zero-padded to
    /// four digits, so 40 shows as "0040" and anything over 9999 shows in full.
    /// </summary>
    public void addPoints(bool node)
    {
        int ints = 0;
        if (node)
        {
            ints = difficulty*10;
        }
        else
        {
            ints = difficulty*20;
        }
        ints += current_points;
        current_points = ints;
        string s;
        if (ints < 10)
        {
            s = "000"+ints.ToString();
        }
        else if (ints < 100)
        {
            s = "00"+ints.ToString();
        }
        else if (ints < 1000)
        {
            s = "0"+ints.ToString();
        }
        else
        {
            s = ints.ToString();
        }
        scorepanel.gameObject.transform.GetComponent<TextMesh>().text = s;
    }
	
	// Update is called once per frame
	void Update () {

	}


    public void timeIsUp()
    {
        showLoseScreen();
    }

    public void noMoreMoves()
    {
        noMoves = true;
    }

    private void showLoseScreen()
    {
        soundScript.playLevelFailed();
        mathPanel.hideMathPanel();
        dialogs.showLooseScreen();
    }

    /// <summary>
    /// The lose screen follows 0.8 s later.
    /// </summary>
    public void gameExploded()
    {
        soundScript.musicFadeOutIn();
        Invoke("showLoseScreen", 0.8f);
    }

    public void setGame()
    {
        
        campManager.setLevel(level);
        buildScene();
       

    }

    public void startGame()
    {
        gameActive = true;
        getMathEquation();
       
    }


    /// <summary>
    /// The timer or the move counter is set up from the level data; campaign 5 hides both panels.
    /// </summary>
    private void buildScene()
    {
        int[,] clawPath = campManager.currentLevel.clawPath;
        minMoves = campManager.currentLevel.clawPathCount-1;
        pManager.build(clawPath, campManager.currentLevel.clawPathCount, campManager.currentLevel.obstacles, campManager.currentLevel.bombs);
        if (campaign == 2 || campaign == 4)
        {
            timedGame = true;
            // Six per move: a path of 6 nodes gives minMoves 5, so the countdown starts at 30 and
            // maxTime is 30 for scoring.
            cntdwnScript.reset(6 * minMoves);
            maxTime = 6 * minMoves;
        }
        else
        {
            timePanel.SetActive(false);
            cntdwnScript.hideCountdown();
        }

        if (campaign == 1 || campaign == 3)
        {
            timedGame = false;
            // Move-limited campaigns take the move cap from the level data; it also sets the slack
            // used for stars.
            maxMoves = campManager.currentLevel.maxMoves;
            movesScript.init(campManager.currentLevel.maxMoves);
        }
        else
        {
            movePanel.SetActive(false);
            movesScript.hideCount();
        }
      
    }

    private void getMathEquation()
    {
        // Once a bomb has exploded the level is lost and no further equation is asked.
        if (soundScript.bombExploded)
        {
            return;
        }
        ArrayList equation = matish.Generate(difficulty, level);
	    mathPanel.setAndShow (equation);

    }

    /// <summary>
    /// Clearing gameActive makes the next animationEnded score a win instead of asking another
    /// equation.
    /// </summary>
    public void levelFinished()
    {
        gameActive = false;
    }

    public void equationShown()
    {
        pauseBtn.SetActive(true);
        if (timedGame)
        {
            cntdwnScript.count();
        }
    }



    public void animationEnded()
    {
        // After a bomb has exploded nothing follows; while the level is still running this either
        // ends on no remaining moves or asks the next equation; otherwise the level was finished
        // and the win is scored.
        if (soundScript.bombExploded)
        {
            return;
        }
        if (gameActive)
        {
            if (noMoves)
            {
                showLoseScreen();
            }
            else
            {
                getMathEquation();
            }
            
        }
        else
        {
            // Move stars depend on slack p = maxMoves - minMoves and mistakes: no mistakes gives
            // 3; otherwise integer p / mistakes, e.g. p 6 with 2 mistakes gives 3, so 2 stars, and
            // with 4 mistakes gives 1, so 1 star.
            int moveStars = 1;
            if (!timedGame)
            {
                int p = maxMoves - minMoves;
                if (mistakes == 0)
                {
                    moveStars = 3;
                }
                else
                {
                    int mst = Mathf.FloorToInt(p/mistakes);
                    if (mst < 2)
                    {
                        moveStars = 1;
                    }
                    else if (mst >= 2)
                    {
                        moveStars = 2;
                    }
                }
            }

            int star = 1;
            if (timedGame)
            {
                // Ratio of the full time to the time left: with maxTime 30, 25 left gives 1.2, so
                // 3 stars; 12 left gives 2.5, so 2; 8 left gives 3.75, so 1. With nothing left the
                // float division yields infinity and 1 star.
                float p = (float)maxTime/cntdwnScript.currentCountdown;
                if (p >= 3.0f)
                {
                    star = 1;
                }
                else if (p >= 1.5f)
                {
                    star = 2;
                }
                else if (p < 1.5f)
                {
                    star = 3;
                }
            }

            int z = 1;
            if (timedGame)
            {
                z = star;
            }
            else
            {
                z = moveStars;
            }
            dialogs.stars = z;
            dialogs.gameObject.SetActive(true);
            dialogs.score = current_points;

            // The win adds stars times 10 times difficulty, e.g. 120 points with 2 stars at
            // difficulty 2 gives 160.
            int newscore = current_points + z*10*difficulty;
            
            dialogs.newScore = newscore;
                // The best score is kept per campaign, level and difficulty; GetInt gives 0 for an
                // unseen key, so the first positive score is stored, and stars are saved only
                // alongside a new best.
                int oldscore = PlayerPrefs.GetInt("Level-"+campaign.ToString()+"-"+level.ToString()+"-"+difficulty.ToString());
                if (oldscore < newscore)
                {
                    dialogs.showBadgeNewBestResult = true;
                    PlayerPrefs.SetInt("Level-"+campaign.ToString()+"-"+level.ToString()+"-"+difficulty.ToString(), newscore);
                    PlayerPrefs.SetInt("Level-"+campaign.ToString()+"-"+level.ToString()+"-"+difficulty.ToString()+"stars", z);
                    PlayerPrefs.Save();
                }
                dialogs.showWinScreen();
            

        }
        
    }

    /// <summary>
    /// Every answer pauses the countdown and counts a move; a wrong one also vibrates if enabled,
    /// updates bombs and adds a mistake, and from campaign 2 on sends the claw back. With no moves
    /// left the level is lost at once, otherwise the next equation comes after one second.
    /// </summary>
    public void equationSolved(bool correct)
    {
        cntdwnScript.pause();
        movesScript.newMove();
        if (correct)
        {
            soundScript.correctVoice();
            pManager.animateClaw();
        }
        else
        {
            if (soundScript.vibrate)
            {
                Handheld.Vibrate();
            }

            soundScript.errorSound();
            pManager.updateBombs();
            
            mistakes++;
            if (campaign > 1)
            {
                pManager.returnClaw();
            }
            if (noMoves)
            {
                soundScript.musicFadeOutIn();
                showLoseScreen();
            }
            else
            {
                Invoke("getMathEquation", 1f);
            }
        }


    }


}
