/*
 * Runs a two-stage parking level on the player car by reading the ground hits of four
 * WheelColliders against tagged surfaces every frame. Checkpoint triggers raise points, and once
 * every checkpoint under the current level is collected, keeping all four wheels on "Parking"
 * fills bar. A full bar swaps Parking1 for Parking2 and switches to the reverse stage. There, in
 * reverse gear, wheels 2 and 3 must reach "nextParking" before wheels 0 and 1, and a full bar then
 * freezes the car and calls LevelUp. A countdown starts once LevelManger.activate is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Four wheels are read by index 0 to 3; the reverse stage treats 2 and 3 as the pair that must
    /// enter the second bay first.
    /// </summary>
    public WheelCollider[] wheels;
    /// <summary>
    /// Rebuilt in Start from the Active components under the current level, in hierarchy order,
    /// which is also the order they are marked in.
    /// </summary>
    public GameObject[] checkPoints;
    /// <summary>
    /// Filled from Parking2's checkActive children when the first stage completes; the stage checks
    /// compare points with checkPoints, not with this array.
    /// </summary>
    public GameObject[] checkPoints1;
    /// <summary>
    /// Checkpoints collected, also the index of the checkpoint to mark next. The first stage needs
    /// it equal to checkPoints.Length, the reverse stage twice that.
    /// </summary>
    public int points;
    /// <summary>
    /// Image.fillAmount is clamped to 0..1, so adding 0.06 per frame reaches exactly 1 on the 17th
    /// consecutive frame (17 × 0.06 = 1.02, clamped), which lets the == 1 tests succeed.
    /// </summary>
    public Image bar;
    /// <summary>
    /// Lowered by a quarter per enemy hit, matching the four health points set in Start.
    /// </summary>
    public Image damage;
    /// <summary>
    /// reverse selects the second stage; back is set once wheels 2 and 3 alone are on "nextParking"
    /// and cleared when either leaves, so it records the order of entry.
    /// </summary>
    public bool reverse, back;
    public GameObject partical;
    public Text parkguide;
    public int health;
    /// <summary>
    /// Singleton set by the first instance whose Start runs.
    /// </summary>
    public static GameController ins;
    public Active[] check;
    public checkActive[] check1;
    bool RevCheck;
    /// <summary>
    /// Set together with reverse when the first stage completes; gates the check for driving
    /// forward onto the second bay.
    /// </summary>
    bool levelCount;
    public GameObject[] Parking1;
    public GameObject[] Parking2;
    
    /// <summary>
    /// Level index parsed from the MadLevel arguments string; indexes Parking1, Parking2 and
    /// LevelManger.ins.Levels.
    /// </summary>
    public int argument;
    public Text time;
    /// <summary>
    /// Seconds left, set per level in Start and counted down by myTime.
    /// </summary>
    public float startTime;
    /// <summary>
    /// Latch so LevelUp is called once while the full bar stays at 1 on later frames.
    /// </summary>
    bool levelup;

    // Use this for initialization
    void Start()
    {
        levelCount = false;
       
        health = 4;
        RevCheck = false;
        // A later instance returns here with its arrays and timer left at their inspector values.
        if (ins == null)
        {
            ins = this;
        }
        else
        {

            return;
        }

        // int.Parse throws if the arguments string is not an integer, which stops the rest of
        // Start.
        argument = int.Parse(MadLevelManager.MadLevel.arguments);
        check = LevelManger.ins.Levels[argument].GetComponentsInChildren<Active>();
        checkPoints = new GameObject[check.Length];

        for (int i = 0; i < check.Length; i++)
        {

            checkPoints[i] = check[i].gameObject;
        }

        // check[0] needs at least one Active under the level object; with none this throws.
        print(check[0].gameObject.name);
        print(check.Length);



        // With points at 0 this marks the first checkpoint; Active.Update then disables that
        // object's MeshRenderer each frame.
        checkPoints[points].GetComponent<Active>().active = true;

        // Time limit in seconds per level index, e.g. argument 4 gives 90; an index outside 0 to
        // 19 keeps the inspector value.
        if (argument == 0)
        {
            startTime = 55;
        }
        if (argument == 1)
        {
            startTime = 65;
        }
        if (argument == 2)
        {
            startTime = 75;
        }
        if (argument == 3)
        {
            startTime = 75;
        }
        if (argument == 4)
        {
            startTime = 90;
        }
        if (argument == 5)
        {
            startTime = 100;
        }
        if (argument == 6)
        {
            startTime = 100;
        }

        if (argument == 7)
        {
            startTime = 100;
        }
        if (argument == 8)
        {
            startTime = 120;
        }
        if (argument == 9)
        {
            startTime = 65;
        }
        if (argument == 10)
        {
            startTime = 90;
        }
        if (argument == 11)
        {
            startTime = 90;
        }
        if (argument == 12)
        {
            startTime = 900;
        }
        if (argument == 13)
        {
            startTime = 100;
        }
        if (argument == 14)
        {
            startTime = 125;
        }
        if (argument == 15)
        {
            startTime = 110;
        }
        if (argument == 16)
        {
            startTime =100;
        }
        if (argument == 17)
        {
            startTime = 140;
        }
        if (argument == 18)
        {
            startTime = 85;
        }
        if (argument == 19)

        {
            startTime = 150;
        }
       
            // The level starts with its first bay object on and the second off; first-stage
            // success swaps them.
            Parking2[argument].SetActive(false);
            Parking1[argument].SetActive(true);
        print("argu" + LevelManger.ins.argument);

    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only after LevelManger.ok sets the static activate flag.
        if(LevelManger.activate)
        {
            myTime();
        }
        print(Parking1[argument].activeSelf);

        WheelHit wh1;
        WheelHit wh2;
        WheelHit wh3;
        WheelHit wh4;

       
        // Forward stage. GetGroundHit returns false for a wheel that is not touching a collider,
        // so all four must be grounded before any tag is read.
        if (!reverse)
        {
            if (wheels[0].GetGroundHit(out wh1) && wheels[1].GetGroundHit(out wh2) &&
                              wheels[2].GetGroundHit(out wh3) && wheels[3].GetGroundHit(out wh4))
            {
                if (wh1.collider.gameObject.tag == "Parking" && wh2.collider.gameObject.tag == "Parking" && wh3.collider.gameObject.tag == "Parking" && wh4.collider.gameObject.tag == "Parking")
                {
                    // With 3 checkpoints, points must be exactly 3 here for the bar to fill.
                    if (points == checkPoints.Length)
                    {
                        bar.fillAmount += 0.06f;
                        if (bar.fillAmount == 1)
                        {
                            Debug.Log("Success");
                            levelCount = true;
                            print(levelCount);
                            // Collects the second bay's checkActive objects into checkPoints1.
                            check1 = Parking2[argument].GetComponentsInChildren<checkActive>();
                            checkPoints1 = new GameObject[check1.Length];

                            for (int i = 0; i < check1.Length; i++)
                            {

                                checkPoints1[i] = check1[i].gameObject;
                            }
                            Popwindows.instance.panelFirstSuccess.SetActive(true);
                          
                            // A GameObject compared to true tests that the reference is assigned
                            // and not destroyed; each passing entry shows the guide text and swaps
                            // that index's Parking1 for Parking2.
                            if(LevelManger.ins.Levels[0] == true)
                            {
                              
                                parkguide.enabled = true;
                                Parking1[0].SetActive(false);
                                Parking2[0].SetActive(true);
                            }

                            if (LevelManger.ins.Levels[1] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[1].SetActive(false);
                                Parking2[1].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[2] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[2].SetActive(false);
                                Parking2[2].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[3] == true)
                            {
                            
                                parkguide.enabled = true;
                                Parking1[3].SetActive(false);
                                Parking2[3].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[4] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[4].SetActive(false);
                                Parking2[4].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[5] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[5].SetActive(false);
                                Parking2[5].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[6] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[6].SetActive(false);
                                Parking2[6].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[7] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[7].SetActive(false);
                                Parking2[7].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[8] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[8].SetActive(false);
                                Parking2[8].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[9] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[9].SetActive(false);
                                Parking2[9].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[10] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[10].SetActive(false);
                                Parking2[10].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[11] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[11].SetActive(false);
                                Parking2[11].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[12] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[12].SetActive(false);
                                Parking2[12].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[13] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[13].SetActive(false);
                                Parking2[13].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[14] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[14].SetActive(false);
                                Parking2[14].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[15] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[15].SetActive(false);
                                Parking2[15].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[16] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[16].SetActive(false);
                                Parking2[16].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[17] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[17].SetActive(false);
                                Parking2[17].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[18] == true)
                            {
                                
                                parkguide.enabled = true;
                                Parking1[18].SetActive(false);
                                Parking2[18].SetActive(true);
                            }
                            if (LevelManger.ins.Levels[19] == true)
                            {
                               
                                parkguide.enabled = true;
                                Parking1[19].SetActive(false);
                                Parking2[19].SetActive(true);
                            }
                            // Moves to the reverse stage with an empty bar; the success panel
                            // hides after two seconds.
                            reverse = true;
                            bar.fillAmount = 0.0f;
                            StartCoroutine(waitSuccess());
                           
                           
                            
                        }
                    }
                    else
                    {
                        // Parked before every checkpoint is collected: the error panel shows and a
                        // hiding coroutine starts, once per frame while this holds.
                        print("less check collected");
                        Popwindows.instance.panelErrLessCheck.SetActive(true);
                        StartCoroutine(waitError());
                    }
                }

                else if (wh1.collider.gameObject.tag != "Parking" && wh2.collider.gameObject.tag != "Parking" && wh3.collider.gameObject.tag != "Parking" && wh4.collider.gameObject.tag != "Parking")
                {
                    // No wheel on "Parking": the error panel is hidden and progress resets.
                    Popwindows.instance.panelErrLessCheck.SetActive(false);
                    bar.fillAmount = 0.0f;

                }
                else
                {
                    // Only some wheels on the bay, so progress restarts from zero.
                    bar.fillAmount = 0.0f;
                }
            }
       
           
               

             // Still in the forward stage after it completed: all four wheels on "nextParking"
             // zeroes health and shows panelErr for two seconds.
             if (wheels[0].GetGroundHit(out wh1) && wheels[1].GetGroundHit(out wh2) &&
                              wheels[2].GetGroundHit(out wh3) && wheels[3].GetGroundHit(out wh4) && levelCount == true)
            {
                if (wh1.collider.gameObject.tag == "nextParking" && wh2.collider.gameObject.tag == "nextParking" && wh3.collider.gameObject.tag == "nextParking" && wh4.collider.gameObject.tag == "nextParking")
                {
                    print("Condition true");
                    health = 0;
                    Popwindows.instance.panelErr.SetActive(true);
                    StartCoroutine(waitStraightParkErr());
                    
                }
            }
            }

        // Reverse stage: reverseGear is read from the car controller each frame, and all four
        // wheels must be grounded with it set.
        if (reverse)
        {
            bool reverseGear = gameObject.GetComponent<RCCCarControllerV2>().reverseGear;
            if (wheels[0].GetGroundHit(out wh1) && wheels[1].GetGroundHit(out wh2) &&
                                       wheels[2].GetGroundHit(out wh3) && wheels[3].GetGroundHit(out wh4) && reverseGear == true)
            {
                // Either of wheels 2 and 3 off the second bay clears back and the bar, so the
                // approach starts over.
                if (wh3.collider.gameObject.tag != "nextParking" || wh4.collider.gameObject.tag != "nextParking")
                {
                    back = false;
                    bar.fillAmount = 0.0f;

                }
               else if (wh3.collider.gameObject.tag == "nextParking" && wh4.collider.gameObject.tag == "nextParking" && wh1.collider.gameObject.tag != "nextParking" && wh2.collider.gameObject.tag != "nextParking")
                {
                    // Only wheels 2 and 3 are on the bay, so the car is entering with them first.
                    back = true;
                }
                // Trace: wheels 2 and 3 enter (back true), then 0 and 1 follow; with all four on,
                // neither test above changes back, so it stays true from the earlier frame and the
                // bar can fill.
                if (wh1.collider.gameObject.tag == "nextParking" && wh2.collider.gameObject.tag == "nextParking" && wh3.collider.gameObject.tag == "nextParking" && wh4.collider.gameObject.tag == "nextParking" && back == true && reverse == true)
                {
                    // points must be twice the checkpoint count, e.g. 6 when three Active
                    // checkpoints were found; CheckPoint triggers after the first stage keep
                    // raising points past checkPoints.Length.
                    if(points == checkPoints.Length * 2)
                    {
                        bar.fillAmount += 0.06f;
                        if (bar.fillAmount == 1)
                        {
                            // On a full bar the car is frozen and the particle object shown; the
                            // bar stays clamped at 1, so this block repeats each frame.
                            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                            partical.SetActive(true);
                            if (levelup == false)
                            {
                                Popwindows.instance.LevelUp();

                                levelup = true;
                            }
                        } 
                    }
                    else
                    {
                        // Too few points: the error shows and back is cleared, so wheels 2 and 3
                        // must enter first again.
                        Popwindows.instance.panelErrLessCheck.SetActive(true);
                        StartCoroutine(waitError());
                        back = false;
                    }


                }

                else
                {
                    // Not all four wheels on the bay with back set, so progress resets.
                    bar.fillAmount = 0.0f;
                }
            }
        }
    
}
    /// <summary>
    /// Subtracts frame time from startTime and shows it rounded, e.g. 54.6 shows 55; once below
    /// zero it calls LevelFail on every call.
    /// </summary>
    public void myTime()
    {
        if (startTime >= 0)
        {
            startTime -= Time.deltaTime;
            time.text = Mathf.Round(startTime).ToString();
        }
        else
        {
            Popwindows.instance.LevelFail();
        }
    }
    /// <summary>
    /// Hides the parking guide text three seconds after it is started.
    /// </summary>
    IEnumerator EnabledDisabled()
    {
        yield return new WaitForSeconds(3);
        parkguide.enabled = false;

    }
    /// <summary>
    /// Health starts at 4 and each Enemy collision removes one point and a quarter of the damage
    /// bar, so the fourth hit fails the level and freezes the car; later hits call LevelFail again.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            health--;
            damage.fillAmount -= 0.25f;
            if (health <= 0)
            {
                Popwindows.instance.LevelFail();
                gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
        }

    }

    /// <summary>
    /// These three coroutines each hide their panel two seconds after being started.
    /// </summary>
    IEnumerator waitSuccess()
    {
        yield return new WaitForSeconds(2);
        Popwindows.instance.panelFirstSuccess.SetActive(false);
    }
    IEnumerator waitError()
    {
        yield return new WaitForSeconds(2);
        Popwindows.instance.panelErrLessCheck.SetActive(false);
    }
    IEnumerator waitStraightParkErr()
    {
        yield return new WaitForSeconds(2);
        Popwindows.instance.panelErr.SetActive(false);
    }
        /// <summary>
        /// Each CheckPoint trigger raises points and, while a later checkpoint exists, marks it.
        /// Trace with 3: 0→1 marks [1], 1→2 marks [2], then 2→3 only increments, reaching
        /// checkPoints.Length. The trigger object is then destroyed.
        /// </summary>
        void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "CheckPoint")
        {
           if(points < checkPoints.Length-1)
            {
                points++;
                checkPoints[points].GetComponent<Active>().active = true;
            }
            else
            {
                points++;
            }
            
            Destroy(col.gameObject);
        }
       
    }
}
