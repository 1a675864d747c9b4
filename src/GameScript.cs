/*
 * Runs one play session of the driving game and the menus around it. Start restores the best
 * score, the coin count and the chosen car sprite from saved prefs. GameStart swaps the title UI
 * for the play UI, initializes ads and calls GameStart on the BootCreator of the object named
 * "Creator". AddScore and AddCoin update counters during play. GameOver saves results, chooses
 * which end-of-run panels to show and reports to leaderboards and achievements when connected. The
 * play flag decides whether PauseFunc pauses the run or toggles the exit panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class GameScript : MonoBehaviour {
    const string rateText = "If you like to play Speed Driver, please take a moment to rate it. Thanks for your support!";
    const string rateUrl = "market://details?id=com.example.speeddriver";

    //Leaderboard codes and IDs
    private const string SCORE_LEADERBOARD = "YOUR_SCORE_LEADERBOARD_ID";
    private const string COINS_LEADERBOARD = "YOUR_COINS_LEADERBOARD_ID";

    //Achievement IDs
    private const string NEWBIE_ACHIEVEMENT_ID = "YOUR_NEWBIE_ACHIEVEMENT_ID";
    private const string AMATEUR_ACHIEVEMENT_ID = "YOUR_AMATEUR_ACHIEVEMENT_ID";
    private const string PROFESSIONAL_ACHIEVEMENT_ID = "YOUR_PROFESSIONAL_ACHIEVEMENT_ID";
    private const string GEEK_ACHIEVEMENT_ID = "YOUR_GEEK_ACHIEVEMENT_ID";

    /// <summary>
    /// Counts finished runs across sessions: Start restores it, and GameOver increments and saves
    /// it and uses it to time the rate prompt.
    /// </summary>
    public int GameCount = 0;

    //Score variables
    public ObscuredInt Score = 0;
    /// <summary>
    /// AddScore raises this during play, so by GameOver it already includes the current run; it is
    /// only written to prefs in GameOver.
    /// </summary>
    ObscuredInt MaxScore = 0;
    public ObscuredInt Coins = 0;
    public bool pause;
    public bool NewTop;
    /// <summary>
    /// Cap for Time.timeScale; starting from 1 and adding 0.05 per point, about 18 points reach it.
    /// </summary>
    public float maxspeed = 1.9f;
    bool play;
    public bool gameovr;
    bool LoadVideoAd;


    public Text ScoreBoxLabel;
    public Text Top;
    public Text CoinsText;

    //Game Objects
    public GameObject Player;
    public GameObject PausePanel;
    public GameObject ExitPanel;
    public GameObject TapToPlay;
    public GameObject ScoreBox;
    public GameObject CoinsBox;
    public GameObject Logo;
    public GameObject TouchPanel;
    public GameObject PauseButton;
    public GameObject NewTopPanel;
    public Text NewTopText;
    public GameObject BPStart;
    public GameObject BPOver;
    public GameObject ShopObject;
    public GameObject CodeEnterPanel;
    public GameObject SettingsPanel;
    public GameObject CoinsGiftPanel;
    public GameObject GameOver_Gift;
    public GameObject GameOver_AdShow;
    public GameObject GameOver_Friends;
    public GameObject GameOver_Lottery;

    void Awake()
    {
        // Awake runs before Start, so the key is in place before any ObscuredPrefs value is read.
        ObscuredPrefs.SetNewCryptoKey("YOUR_CRYPTO_KEY");
    }

	void Start () {//set game mode
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SetCar();
        MaxScore = ObscuredPrefs.GetInt("MaxScore");
        Top.text = "Top: " + MaxScore;
        // GPG's Connect is only called when no GameCount has been saved yet; later launches only
        // restore the count.
        if (PlayerPrefs.HasKey("GameCount"))
        {
            GameCount = PlayerPrefs.GetInt("GameCount");
        }
        else
        {
            GetComponent<GPG>().Connect();
        }
        
        // A missing Coins key leaves the player with 0 coins.
        if (ObscuredPrefs.HasKey("Coins"))
        {
            Coins = ObscuredPrefs.GetInt("Coins");

        }
        else
        {
            Coins = 0;
        }

        CoinsText.text = Coins.ToString();
    }

    public void SetCar()
    {
        // GetString returns an empty string for a missing key, so a first launch falls through to
        // the next branch. That branch saves "Standart" before loading its sprite.
        if(PlayerPrefs.GetString("SelectCarPath") == "random")
        {
            Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Cars/"+PlayerPrefs.GetString("SavedRandomizeCar"));
        }
        else if (!PlayerPrefs.HasKey("SelectCarPath"))
        {
            PlayerPrefs.SetString("SelectCarPath", "Standart");
            Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Cars/" + PlayerPrefs.GetString("SelectCarPath"));
        }
        else        //set car
        {
            Player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Cars/" + PlayerPrefs.GetString("SelectCarPath"));
        }
    }

    public void GameStart()
    {//start game
        
        play = true;
        ScoreBox.SetActive(true);
        PauseButton.SetActive(true);
        BPStart.GetComponent<Animator>().Play("Close");
        Logo.GetComponent<Animator>().Play("State_Play");
        TapToPlay.SetActive(false);
        GetComponent<AdShowScript>().Initialize();
        GameObject.Find("Creator").GetComponent<BootCreator>().GameStart();
    }

    public void GameOver()
    {
        ObscuredPrefs.SetInt("MaxScore", MaxScore);
        ObscuredPrefs.SetInt("Coins", Coins);
        ObscuredPrefs.Save();
        gameovr = true;
        // LoadVideoCheck's result decides below whether the video ad panel appears.
        LoadVideoAd = GameObject.Find("GameScripts").GetComponent<AdShowScript>().LoadVideoCheck();
        GetComponent<Gift>().Check();
        // A balance of 100 or more coins shows the lottery panel instead of the friends panel, and
        // the two are never active together.
        if (Coins >= 100)
        {
            GameOver_Friends.SetActive(false);
            GameOver_Lottery.SetActive(true);
        }
        else
        {
            GameOver_Lottery.SetActive(false);
            GameOver_Friends.SetActive(true);
        }

        if (LoadVideoAd)
        {
            GameOver_AdShow.SetActive(true);
        }
        
        if(NewTop)
        {
            NewTopText.text = Score.ToString();
            NewTopPanel.SetActive(true);
        }

        GameCount++;
        PlayerPrefs.SetInt("GameCount",GameCount);
        // GameCount is incremented first, so the prompt appears after runs 3, 6, 9 and so on until
        // Rated is set to 1.
        if (GameCount != 0 && GameCount % 3 == 0 && PlayerPrefs.GetInt("Rated") != 1)
        {
            RateDialogPopUp();
        }

        //GPGS
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            // These calls run only while the Google Play connection state is connected, so nothing
            // is queued when offline.
            GooglePlayManager.instance.SubmitScoreById(SCORE_LEADERBOARD, Score);
            GooglePlayManager.instance.SubmitScoreById(COINS_LEADERBOARD, Coins);
            GooglePlayManager.instance.SubmitScoreById(SCORE_LEADERBOARD, Score);
            GooglePlayManager.instance.UnlockAchievementById(NEWBIE_ACHIEVEMENT_ID);
            GooglePlayManager.instance.IncrementAchievementById(AMATEUR_ACHIEVEMENT_ID, 1);
            GooglePlayManager.instance.IncrementAchievementById(PROFESSIONAL_ACHIEVEMENT_ID, 1);
            GooglePlayManager.instance.IncrementAchievementById(GEEK_ACHIEVEMENT_ID, 1);
            if (Score == 0)
            {
                GooglePlayManager.instance.UnlockAchievementById("YOUR_ZERO_SCORE_ACHIEVEMENT_ID");
            }
            // Unlocks only when the score equals the saved best without beating it. A new best
            // sets NewTop and also makes MaxScore equal Score, so the NewTop check rules that case
            // out.
            if (!NewTop && MaxScore == Score )
            {
                GooglePlayManager.instance.UnlockAchievementById("YOUR_TOP_SCORE_TIE_ACHIEVEMENT_ID");
            }
            
        }


        // Undoes the speed-up that AddScore built up, so menus run at normal speed.
        Time.timeScale = 1;
        play = false;
        TouchPanel.SetActive(false);
        PauseButton.GetComponent<Animator>().Play("Close");
        BPOver.SetActive(true);
        // An available gift always shows the gift panel; otherwise it has a 35% chance.
        if(GetComponent<Gift>().GiftAvailable)
        {
            GameOver_Gift.SetActive(true);
        }
        else if (SuccessRateCalculator(35))
        {
            GameOver_Gift.SetActive(true);
        }
    }

    public void PauseFunc()
    {//pause functions
        // During play, the first press opens the pause panel. A later press while paused only sets
        // timerstart, and only if it is not already set. Outside play, each press toggles the exit
        // panel.
        if (play)
        {
            if (!pause)
            {
                PausePanel.SetActive(true);
                PausePanel.GetComponent<PauseScripts>().Pause();
                pause = true;
            }
            else if (!PausePanel.GetComponent<PauseScripts>().timerstart)
            {
                PausePanel.GetComponent<PauseScripts>().timerstart = true;
            }
        }
        else if (!ExitPanel.activeSelf)
        {
            ExitPanel.SetActive(true);
        }
        else
        {
            ExitPanel.SetActive(false);
        }
    }

    public void AddScore()
    {//adding score
        Score++;
        ScoreBoxLabel.text = Score.ToString();
        // Reaching a new best updates MaxScore and the Top label immediately and marks NewTop for
        // the game-over panel.
        if (Score > MaxScore)
        {
            NewTop = true;
            MaxScore = Score;
            Top.text = "Top: " + MaxScore.ToString();
        }
        
        // The check comes before the add, so the scale can end slightly above maxspeed when float
        // steps don't land on it exactly.
        if (Time.timeScale < maxspeed)
        {
            Time.timeScale += 0.05f;
        }
    }

    public void AddCoin()
    {
        Coins++;
        CoinsText.text = Coins.ToString();
    }

    private bool SuccessRateCalculator(int chance)
    {
        // The int overload excludes the upper bound and yields 0 to 99, so a chance of 35 succeeds
        // for 35 of 100 values.
        int number = UnityEngine.Random.Range(0, 100);
        if (number < chance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void RateDialogPopUp()
    {
        AndroidRateUsPopUp rateUs = AndroidRateUsPopUp.Create("Rate Us", rateText, rateUrl);

        // The result arrives later through OnRatePopUpClose rather than from Create.
        rateUs.OnComplete += OnRatePopUpClose;
    }

    void OnRatePopUpClose(AndroidDialogResult result)
    {
        // RATED and DECLINED both set Rated to 1, which stops further prompts. REMIND leaves the
        // flag unset, so the prompt returns three runs later.
        switch (result)
        {
            case AndroidDialogResult.RATED:
                PlayerPrefs.SetInt("Rated", 1);
                Debug.Log("RATED button pressed");
                break;
            case AndroidDialogResult.REMIND:
                Debug.Log("REMIND button pressed");
                break;
            case AndroidDialogResult.DECLINED:
                PlayerPrefs.SetInt("Rated", 1);
                Debug.Log("DECLINED button pressed");
                break;
        }
    }
}
