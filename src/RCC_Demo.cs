/*
 * Runs a car selection and shop menu. Spawn steps a wrap-around index through six cars, replaces
 * the car shown at Parent, and sets the price text and the Buy and Play buttons. CheckCarPrice
 * sets them first from fixed prices, then UnlockCar overrides them for cars bought earlier.
 * Purchases live in PlayerPrefs: PlayerScore is the shared coin balance, and each car's prefab
 * name is a key set to 1 once bought. Play stores the chosen index as SelectedCar, which the level
 * scene uses to pick the player car.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Main manager for the demo scene. Not important for RCC. You can use this script for getting and setting values for your needs.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Demo Manager")]
public class RCC_Demo : MonoBehaviour {

    /// <summary>
    /// Spawn and the price table assume six entries, indexes 0 to 5.
    /// </summary>
    public GameObject[] selectableVehicles;   //All selectable vehicles for demo scene. Only for menu purposes.

	public int selectedCarIndex = 0;    //Current vehicle's index.

	public int selectedBehaviorIndex = 0;   //Current vehicle behavior's index.

	public GameObject Parent; //PArent Transform to spawn vehicle

	public int CarPrice;
	public Text priceText;


	public int PlayerScore;
	public Text PSText;

	public GameObject Playbtn;
	public GameObject Buybtn;
	public GameObject BuyWindow;

	public GameObject NotEnoughCoins;

	/// <summary>
	/// Selects the vehicle.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SelectVehicle(int index){

		selectedCarIndex = index;   //Setting current vehicle's index.

	}


    public void Start()
    {

		// Start steps forward once, so with selectedCarIndex at 0 the first car shown is index 1,
		// the free car.
		Spawn(true);

		PlayerScore = PlayerPrefs.GetInt ("PlayerScore");
		PSText.text = PlayerScore.ToString ();

    }



	/// <summary>
	/// Index 1 is free and goes straight to Play. Indexes 0 and 2 to 5 cost 10000, 15000, 20000,
	/// 25000 and 30000 and show Buy. Any other index leaves CarPrice and the buttons as they were.
	/// </summary>
	public void CheckCarPrice(int index){

		switch (index) {

		case 0:
			
            CarPrice = 10000;
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
			priceText.text = CarPrice.ToString ();
			break;
		case 1:
			CarPrice = 0;
			Buybtn.SetActive (false);
			Playbtn.SetActive (true);
			priceText.text = CarPrice.ToString ();
			break;

		case 2:
            CarPrice = 15000;
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
			priceText.text = CarPrice.ToString ();
			break;

		case 3:
            CarPrice = 20000;
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
			priceText.text = CarPrice.ToString ();
			break;

		case 4:
            CarPrice = 25000;
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
			priceText.text = CarPrice.ToString ();
			break;

		case 5:
            CarPrice = 30000;
			Buybtn.SetActive (true);
			Playbtn.SetActive (false);
			priceText.text = CarPrice.ToString ();
			break;
		
		}		
	}


	public void Spawn(bool next){
	
		if(next)
		{
			selectedCarIndex++;

			// The index wraps at both ends: moving next from 5 gives 0, and moving back from 0
			// gives 5.
			if (selectedCarIndex > 5)
				{selectedCarIndex = 0;}
		}

		if (!next)
		{
			selectedCarIndex--;

			if (selectedCarIndex < 0)
				{ selectedCarIndex = 5; }
		}

                // Removes the previously spawned car so only one car is shown at Parent.
                Destroy(g);
		print(selectableVehicles[selectedCarIndex].gameObject.name);
		print(PlayerPrefs.GetInt(selectableVehicles[selectedCarIndex].gameObject.name));
		CheckCarPrice (selectedCarIndex);



		g = Instantiate (selectableVehicles [selectedCarIndex], Parent.transform.position, Parent.transform.rotation);

		// Runs after CheckCarPrice, so for a bought car the Play button and text replace the price
		// just set.
		UnlockCar(selectableVehicles[selectedCarIndex].gameObject.name);

        StartCoroutine(wait());
        
	}
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
    }

    public GameObject g;
    void Update()
    {
        

        if(Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }

		// Re-read every frame so coin changes made elsewhere, such as in ifVideoWatched, reach the
		// label.
		PlayerScore = PlayerPrefs.GetInt ("PlayerScore");
		PSText.text = PlayerScore.ToString ();


	
	}

	public void Play(){

		// Popwindows uses this value to index its players array, so that array must list the cars
		// in the same order.
		PlayerPrefs.SetInt ("SelectedCar", selectedCarIndex);
		print (PlayerPrefs.GetInt ("SelectedCar"));
		SceneManager.LoadScene ("LevelSelect");

	}

	public void SelectBehavior(int index){

		selectedBehaviorIndex = index;		//Setting current vehicle behavior's index.

	}


	/// <summary>
	/// Restarts the scene.
	/// </summary>
	public void RestartScene(){

		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);

	}

	/// <summary>
	/// Quits the demo.
	/// </summary>
	public void Quit(){

		Application.Quit ();

	}
	public void BuyItem(){

		// Only opens the confirmation window; the coins are taken in BuyNow.
		if (PlayerScore >= CarPrice) {

			BuyWindow.SetActive (true);

		} else {
			NotEnoughMoney ();
		}


	}
	public void BuyNow()
	{
		// Takes CarPrice without checking the balance again, relying on BuyItem having opened the
		// window only when the balance was enough.
		PlayerScore -= CarPrice;
		PlayerPrefs.SetInt ("PlayerScore", PlayerScore);
		PSText.text = PlayerScore.ToString ();
		// Marks the car as bought under its prefab name, which is the key UnlockCar reads.
		PlayerPrefs.SetInt (selectableVehicles[selectedCarIndex].gameObject.name, 1);
		BuyWindow.SetActive (false);
		UnlockCar (selectableVehicles[selectedCarIndex].gameObject.name);
	}

	public void BuyLater(){
		BuyWindow.SetActive (false);
		NotEnoughCoins.SetActive (false);
	}

	public void NotEnoughMoney(){
		BuyWindow.SetActive (false);
		NotEnoughCoins.SetActive (true);

	}

	public void CloseNotEnough(){
		NotEnoughCoins.SetActive (false);
	}




	/// <summary>
	/// Acts only on the listed prefab names. For a listed car already bought, it hides Buy, shows
	/// Play and replaces the price text; unlisted names change nothing.
	/// </summary>
	public void UnlockCar(string name){
		switch (name){

			case "Car_1":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;

		case "Car5":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;

		case "Car_43":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;
		
		case "Car_54":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;

		case "Car_5":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;
		case "Car_6":
			if (PlayerPrefs.GetInt (selectableVehicles[selectedCarIndex].gameObject.name) == 1) {
				Buybtn.SetActive (false);
				Playbtn.SetActive (true);
				priceText.text = "Purchazed";
			}
			break;
		}
	}

    public void ifVideoWatched()
    {
        // Adds 1000 coins straight to PlayerPrefs; the local PlayerScore field and its label catch
        // up in the next Update.
        int PlayerScore = PlayerPrefs.GetInt("PlayerScore");
        PlayerPrefs.SetInt("PlayerScore", PlayerScore + 1000);
    }
    public void ifVideoNotWatched()
    {

    }
    public void CheckCarUnlock()
    {
    }
}
