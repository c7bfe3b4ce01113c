/*
 * Sets up the chosen level at scene start. It reads the level index from the MadLevel arguments,
 * then places and enables the car stored under the SelectedCar preference and points the camera at
 * it. It also enables the matching level object and toggles City variants. It holds the static
 * activate flag that gates GameController's timer, plus settings handlers that save a steering
 * mode and reload the scene.
 */
using UnityEngine;

public class LevelManger : MonoBehaviour {
    public GameObject[] players;
    public GameObject[] carsPosition;
    public GameObject[] Levels;
    public GameObject settings;
    public RCCCarCamera cam;
    public static LevelManger ins;
    public GameObject[] City;
    public static bool activate;

    public int argument;
    // Use this for initialization
    void Start () {
        if (ins == null)
        {
            ins = this;
        }
        else
        {

            return;
        }
        // Reset on each load so the timer waits until ok sets it.
        activate = false;
        argument = int.Parse(MadLevelManager.MadLevel.arguments);
        // SelectedCar indexes players, while carsPosition is indexed by level.
        int id = PlayerPrefs.GetInt("SelectedCar");
        cam.playerCar = players[id].transform;
        players[id].transform.position = carsPosition[argument].transform.position;
        players[id].SetActive(true);

        Levels[argument].SetActive(true);
        if(argument == 1)

        {
            City[0].SetActive(true);
            City[1].SetActive(false);
            City[2].SetActive(false);
            City[3].SetActive(false);
        }

        // Listed levels hide City[3] and leave City[1] and City[2] as set in the scene; every
        // other level hides City[1] and City[2].
        if (argument == 2 || argument == 4 || argument == 5||argument == 8 || argument == 10 || argument == 11 || argument == 14 || argument == 15 || argument == 16 || argument == 18  ||argument == 19 )
        {
          
            City[3].SetActive(false);

        }
        else
        {

            City[1].SetActive(false);
            City[2].SetActive(false);
        }


    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Setting()
    {
        settings.SetActive(true);
    }
    public void optTouch()
    {
        PlayerPrefs.SetString("optSteering", "Touch");
        settings.SetActive(false);
        Application.LoadLevel(Application.loadedLevel);
    }
    public void optSteer()
    {
        PlayerPrefs.SetString("optSteering", "Steer");
        settings.SetActive(false);
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ok()
    {
        activate = true;
        settings.SetActive(false);
        print("Activate");
    }

}
