/*
 * Runs the main menu, the finish screen and the two audio toggles. Start runs on every scene load.
 * If the static SnakeMovement.isStartGame is still true (SnakeMovement.RestartGame leaves it set
 * when it reloads scene 0), Start shows the finish screen with the static maxima from the run and
 * clears the flag. StartButton sets the flag again and briefly speeds up every object pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject MenuObj;
    public GameObject ScoreObj;
    public GameObject FinishObj;
    public AudioSource Music;
    AudioSource BeepButtonSound;


    public Text bestScore;
    /// <summary>
    /// These statics keep their values across the reload so the finish screen can show them.
    /// SnakeMovement.AddBodyPart raises maxSnakeSize, and ReturnMenu resets all three.
    /// </summary>
    public static int maxPassedLadder;
    public static int maxHitBox;
    public static int maxSnakeSize = 10;

    public Text maxHitBox_Text;
    public Text maxPassedLadder_Text;
    public Text maxSnakeSize_Text;

    public Text Right;
    public Text Left;
    public Text Max;
    public Text HitBox;
    public Text SnakeSize;
    public Text PassedFloor;
    public Text TaptoStart;
    public Text TaptoReturn;
    private bool isOpenMusic = true;
    private bool isOpenSound = true;

    //System
    private void Start()
    {
        if (SnakeMovement.isStartGame)
        {
            FinishOptions();
            SnakeMovement.isStartGame = false;
        }

        // PlayerPrefs.GetInt returns 0 when no BestScore has been saved, so a first launch submits
        // 0.
        PlayServices.instance.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", PlayerPrefs.GetInt("BestScore"));


        LanguageSystem();

        // The button beep plays from an AudioSource on this same GameObject.
        BeepButtonSound = GetComponent<AudioSource>();
        // AudioListener.volume is global and survives the reload, so the toggle follows it.
        isOpenSound = AudioListener.volume > 0;
        bestScore.text = PlayerPrefs.GetInt("BestScore").ToString();
    }

    //Functions
    public void StartButton()
    {
        BeepButtonSound.Play();

        // Set before the coroutine starts, so PowerPooling stops forcing its speed to 0 every
        // frame.
        SnakeMovement.isStartGame = true;
        ScoreObj.SetActive(true);
        MenuObj.SetActive(false);

        StartCoroutine(OptionsSpeed());

    }

    /// <summary>
    /// Runs the pools at 30 for two seconds of scaled time, then drops them to 12, the speed used
    /// on the isSnakeOnInofWall side.
    /// </summary>
    IEnumerator OptionsSpeed()
    {
        HealthPooling.speed = 30;
        WallsPooling.speed = 30;
        BarriersPooling.speed = 30;
        PowerPooling.speed = 30;
        InBarriersPooling.speed = 30;

        yield return new WaitForSeconds(2f);

        HealthPooling.speed = 12;
        InBarriersPooling.speed = 12;
        WallsPooling.speed = 12;
        BarriersPooling.speed = 12;
        PowerPooling.speed = 12;


    }

    public void FinishOptions()
    {
        MenuObj.SetActive(false);
        maxHitBox_Text.text = maxHitBox.ToString();
        maxPassedLadder_Text.text = maxPassedLadder.ToString();
        maxSnakeSize_Text.text = maxSnakeSize.ToString();

        FinishObj.SetActive(true);
    }

    public void ReturnMenu()
    {
        FinishObj.SetActive(false);
        MenuObj.SetActive(true);

        // Matches the field initializers, so the next finish screen starts from the same baseline.
        maxPassedLadder = 0;
        maxSnakeSize = 10;
        maxHitBox = 0;

    }

    public void OpenCloseMusic()
    {
        BeepButtonSound.Play();

        if (isOpenMusic)
        {
            isOpenMusic = false;
        }
        else if (!isOpenMusic)
        {
            isOpenMusic = true;
        }

        if (isOpenMusic)
        {
            // Only the Music source is muted here. Other sounds keep playing.
            Music.volume = 1;
        }
        else
        {
            Music.volume = 0;
        }
    }

    public void OpenCloseSound()
    {
        BeepButtonSound.Play();

        if (isOpenSound)
        {
            isOpenSound = false;
        }
        else if (!isOpenSound)
        {
            isOpenSound = true;
        }

        if (isOpenSound)
        {
            // AudioListener.volume scales all audio, music included, and persists across scene
            // loads, which Start relies on.
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }

    private void LanguageSystem()
    {
        // Any system language other than Turkish gets the English texts.
        if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            Right.text = "Sag";
            Left.text = "Sol";
            Max.text = "Maksimum";
            HitBox.text = "Kırılan Kutu";
            SnakeSize.text = "Yılan Uzunlugu";
            PassedFloor.text = "Gecilen Kat";
            TaptoStart.text = "Baslamak icin Tikla";
            TaptoReturn.text = "Menuye Donmek icin Tikla";
        }
        else
        {
            Right.text = "Right";
            Left.text = "Left";
            Max.text = "Maximum";
            HitBox.text = "Hit Box";
            SnakeSize.text = "Snake Size";
            PassedFloor.text = "Passed Floor";
            TaptoStart.text = "Tap to Start";
            TaptoReturn.text = "Tap to Return Menu";
        }
    }
    public void ShowLeaderboard()
    {
        PlayServices.instance.ShowLeaderboardsUI();
    }

    public void NoAds()
    {
        IAPManager.Instance.NoADS();
    }

}
