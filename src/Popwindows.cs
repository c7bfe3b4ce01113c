/*
 * Drives the popups inside a driving level. Each frame it copies the saved PlayerScore into four
 * labels and copies GameController.ins.bar's fill into its own bar. LevelFail, LevelUp and Pause
 * stop play in the same way: they show a panel with a fade, wait out an animation clip, then set
 * Time.timeScale to 0 and LevelManger.activate to false. The button handlers resume, restart or go
 * to the menu, and next marks the level completed in the MadLevel profile before moving on.
 * Time.timeScale is shared global state, so each path that leaves a frozen screen sets it back to
 * 1 first.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using MadLevelManager;

public class Popwindows : MonoBehaviour {

    /// <summary>
    /// Set by the first Popwindows whose Start runs. A later copy returns from Start before any of
    /// its panels are reset.
    /// </summary>
    public static Popwindows instance;

    public GameObject success;
    public GameObject fail;
    public GameObject pause;
    public GameObject panelErr;
    public GameObject panelErrLessCheck;
    public GameObject panelFirstSuccess;

    /// <summary>
    /// Set by next and MarkLevelCompleted, and read by WaitForAnimation to choose between moving on
    /// and going to the level-select screen.
    /// </summary>
    private bool completed = false;

    public Image Health;
    public Text Cash;

    [HideInInspector]
    public bool failLevel ;
    [HideInInspector]
    public bool level_up;
    [HideInInspector]
    public bool level_Start;
    [HideInInspector]
    public bool Crash;
    public bool gameEnd;


    public float myTimer = 250;

    public Text failScore;
    public Text PauseScore;
    public Text TotalScore;
    public Button pausebtn;

    public GameObject[] players;
    public GameObject RccCanvas;

    public bool adsOff;

    public AnimationClip clip;
    public AnimationClip clip1;

    public GameObject fadeIn;

    public Toggle gearShift;

    /// <summary>
    /// Level number parsed from MadLevel.arguments; LevelUp uses it to scale the reward.
    /// </summary>
    private int argu;

    public GameObject Image;
    public Image bar;
    void Start()
    {
        allAds.chartboostAdsInter();
        // if first awake in scene
        if (instance == null)
        {
            // set instance to self
            instance = this;
        }
        else
        {
            return;
        }
        Image.SetActive(false);
        // Time.timeScale survives scene loads, so it is restored here in case the previous scene
        // ended frozen at 0.
        Time.timeScale = 1f;
        // int.Parse throws when MadLevel.arguments is not an integer; the panel resets below then
        // never run and argu stays 0.
        argu = int.Parse(MadLevel.arguments);
        success.SetActive(false);
        pause.SetActive(false);
        fail.SetActive(false);
        panelErr.SetActive(false);
        panelErrLessCheck.SetActive(false);
        panelFirstSuccess.SetActive(false);
        Health.fillAmount = 250f;
       
    }

    void Update()
    {
        failScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        TotalScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        PauseScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        Cash.text = PlayerPrefs.GetInt("PlayerScore").ToString();
        // The overlay shows only while the controller's bar has any fill. At exactly 0 it is
        // hidden, and bar keeps the last fill value copied into it.
        if (GameController.ins.bar.fillAmount > 0)
        {
            Image.SetActive(true);
            bar.fillAmount = GameController.ins.bar.fillAmount;
           
        }
        if (GameController.ins.bar.fillAmount == 0)
        {
            Image.SetActive(false);
        }
        
           
        
        
    }

    public void LevelFail()
    {
        pausebtn.interactable = false;
        // SelectedCar is the index saved by RCC_Demo.Play, so it must be a valid index into
        // players.
        players[PlayerPrefs.GetInt("SelectedCar")].GetComponent<RCCCarControllerV2>().canControl = false;
        RccCanvas.SetActive(false);

        StartCoroutine(waitForLevelFail());

        gameEnd = true;
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the freeze to timeScale 0 has to come after the wait;
    /// if time were frozen first, the coroutine would never resume.
    /// </summary>
    IEnumerator waitForLevelFail()
    {
        
        fadeIn.SetActive(true);
        fail.SetActive(true);
        yield return new WaitForSeconds(clip1.length);
        fadeIn.SetActive(false);
        Time.timeScale = 0f;
        LevelManger.activate = false;
    }

    public void LevelUp()
    {
        pausebtn.interactable = false;
        int Score = PlayerPrefs.GetInt("PlayerScore");

        // The reward is 1000 per level number, and level 0 is treated as 1: argu 0 gives +1000,
        // argu 3 gives +3000.
        if (argu == 0)
        {
            Score += 1000;
        }
        else
        {
            Score += 1000 * argu;
        }
        // Saved before the panel appears, so Update shows the new total in TotalScore on the next
        // frame.
        PlayerPrefs.SetInt("PlayerScore", Score); 
        StartCoroutine(waitForLevelUp());
        players[PlayerPrefs.GetInt("SelectedCar")].GetComponent<RCCCarControllerV2>().canControl = false;
        RccCanvas.SetActive(false);
        gameEnd = true;
    }

    IEnumerator waitForLevelUp()
    {
        
        fadeIn.SetActive(true);
        success.SetActive(true);
        yield return new WaitForSeconds(clip1.length);
        fadeIn.SetActive(false);
        Time.timeScale = 0f;
        LevelManger.activate = false;
    }

    public void menu()
    {
        Application.LoadLevel("MainMenu");
        fadeIn.SetActive(true);
    }

    public void next()
    {
        allAds.adMobIntWithUnity();
        // WaitForAnimation waits two scaled seconds, and after LevelUp the time scale is 0. It
        // must be restored here or the wait would never end and the level would never change.
        Time.timeScale = 1f;
        completed = true;
        MarkLevelCompleted();
        StartCoroutine(WaitForAnimation());
        fadeIn.SetActive(true);
    }

    public void Pause()
    {
        pausebtn.interactable = false;
        StartCoroutine(PausewaitAnimation());
    }
    /// <summary>
    /// Same order as the fail and success coroutines: wait for clip.length while time still runs,
    /// then freeze.
    /// </summary>
    IEnumerator PausewaitAnimation()
    {
        pause.SetActive(true);
        yield return new WaitForSeconds(clip.length);
        Time.timeScale = 0f;
        LevelManger.activate = false;
    }
	
    public void back()
    {
        success.SetActive(false);
        // Unfreezes time before MainMenu loads, because the time scale carries over into the next
        // scene.
        Time.timeScale = 1f;
        pausebtn.interactable = true;
        Application.LoadLevel("MainMenu");
    }

    public void restart()
    {
        // Shows a Unity or Leadbolt ad if one is ready, then unfreezes time and reloads the
        // current scene by its build index.
        allAds.unityAdsWLeadbolt();
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
        pausebtn.interactable = true;
    }

    public void Rate()
    {
    }

    public void resume()
    {
        pause.SetActive(false);
        pausebtn.interactable = true;
        Time.timeScale = 1f;
        // Lets LevelManger resume together with the restored time scale.
        LevelManger.activate = true;
    }

    IEnumerator WaitForAnimation()
    {
        yield return new WaitForSeconds(2);

       
                if (completed == true)
        {
            // Order of preference: a MadLevel extension's own continuation, then the next
            // Level-type entry in the same group, then the level-select screen. The outer else
            // runs only when completed is false.
            if (MadLevel.hasExtension && MadLevel.CanContinue())
            {
                MadLevel.Continue();
            }
            else if (MadLevel.HasNextInGroup(MadLevel.Type.Level))
            {
                MadLevel.LoadNextInGroup(MadLevel.Type.Level);
            }
            else
            {
                LoadLevelSelectScreen();
            }
        }
        else
        {
            LoadLevelSelectScreen();
        }
    }

    // ---------- LOAD NEXT LEVEL OR BACK ----------------------------

    public void LoadLevelSelectScreen()
    {

        
        // A configured level named MainLevel is loaded first if it exists. Otherwise the first
        // Other-type level in the current group, sorted by order, is loaded.
        if (MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null) //important - I've added main level scene here but you can specify any level you want    
        {
            MadLevel.LoadLevelByName("MainLevel");
        }
        else
        {
            string groupName = MadLevel.currentGroupName;
            var group = MadLevel.activeConfiguration.FindGroupByName(groupName);

            var levels = from level in MadLevel.activeConfiguration.levels
                         where level.groupId == @group.id && level.type == MadLevel.Type.Other
                         orderby level.order
                         select level;

            // FirstOrDefault gives null when the group has no Other-type level; that leads to the
            // logged error, and no scene is loaded.
            MadLevelConfiguration.Level firstLevel = levels.FirstOrDefault();

            if (firstLevel != null)
            {
                MadLevel.LoadLevelByName(firstLevel.name);
            }
            else
            {
                UnityEngine.Debug.LogError("Cannot found level to get back to :-(");
            }

        }
    }

    void MarkLevelCompleted()
    {
        // Records completion in the MadLevel profile under the current level's name. next calls
        // this before its two-second wait.
        MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);
        completed = true;
    }



}
