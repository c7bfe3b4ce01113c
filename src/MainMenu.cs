/*
 * Drives the main menu. Awake hides its sub-panels, forces landscape and normal time scale, and
 * Start initialises ads and shows the stored PlayerScore. Buttons switch between the settings,
 * rate and exit panels, save a steering mode under optSteering, toggle global volume and open
 * store links. play shows an ad and loads the "InApp" scene two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {


	public static MainMenu instance;
	public GameObject MainPanel;
    public GameObject Settings;
    public GameObject Rate;
    public GameObject Exit;
    public Button volumeBtn;
    public static bool purchase;
    public Text Score;


    /// <summary>
    /// Panels are hidden before the singleton check, so a duplicate instance still hides its own
    /// panels before returning.
    /// </summary>
    void Awake () {

        Settings.SetActive(false);
        Exit.SetActive(false);
        Rate.SetActive(false);
        Rate.SetActive(false);

        if (instance == null)
        {
            instance = this;
        }
        else
        {

            return;
        }
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Time.timeScale persists across scene loads, so it is set back to normal speed here.
        Time.timeScale = 1;
    }

	// Use this for initialization
	void Start () {

        allAds.adMobInt();
        Score.text = PlayerPrefs.GetInt("PlayerScore").ToString();
	}
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5);
        if (purchase == false)
            purchase = true;
    }

	public void Purchasedclose()
	{

    }
	// Update is called once per frame
	void Update () {

        // Escape goes through exit, which opens the rate panel first; later then shows the exit
        // panel, where yespressed quits.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            exit();
        }

       
    }

    public void play()
    {
        allAds.appLovinAd();
        StartCoroutine(playTheGame());
        
    }
    IEnumerator playTheGame()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("InApp");
    }

    public void rateUrl()
	{
		Application.OpenURL ("market://details?id="+allAds.PACKAGE_NAME);
	}
	public void RateWin()
	{
        Settings.SetActive(false);
        Exit.SetActive(false);
        Rate.SetActive(true);

    }
    public void settings()
    {
        Exit.SetActive(false);
        Rate.SetActive(false);
        Settings.SetActive(true);

    }
    public void moregames()
    {

        Application.OpenURL(allAds.MORE_APPS_URL);
       
    }
    public void exit()
    {

        Exit.SetActive(false);
        Rate.SetActive(true);
        Settings.SetActive(false);
    }



    public void yespressed()
    {
        Application.Quit();
    }
    public void Nopressed()
    {
        MainPanel.SetActive(true);
        Exit.SetActive(false);
    }
    public void Now()
    {
        Application.OpenURL("market://details?id=" + allAds.PACKAGE_NAME);
        MainPanel.SetActive(true);
        Rate.SetActive(false);
        Exit.SetActive(false);
      
    }
    public void later()
    {

        Rate.SetActive(false);
        Exit.SetActive(true);
    }

  public void Ok()
    {
        Settings.SetActive(false);
    }
    /// <summary>
    /// Any volume above zero counts as on; the toggle switches between 0 and 1 and loads the "off"
    /// or "on" sprite from Resources.
    /// </summary>
    public void triggerAudio()
    {
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off");
        }
        else
        {
            AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on");
        }
    }

    /// <summary>
    /// The three opt methods store a steering mode string under optSteering and return to the main
    /// panel.
    /// </summary>
    public void optTilt()
    {
        PlayerPrefs.SetString("optSteering", "Tilt");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }
    public void optTouch()
    {
        PlayerPrefs.SetString("optSteering", "Touch");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }
    
    public void optSteer()
    {
        PlayerPrefs.SetString("optSteering", "Steer");
        MainPanel.SetActive(true);
        Settings.SetActive(false);
    }

}
