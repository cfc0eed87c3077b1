/*
 * Handles the Escape key and the pause, exit and back buttons across menus and gameplay, reading
 * and toggling panels held by the Game_Controller, Game_Controller_1, Start_CS, Game_Over,
 * Magnet_CS and GoogleMobileAdsDemoScript singletons. Update turns each Escape press into at most
 * one panel action, chosen by which panels are open, plus a separate close of the offline ad
 * image. Pausing stops time and two audio sources, and Resume_From_Game undoes exactly that.
 * Exti_From_Game instead restores time, saves the run's totals to PlayerPrefs, resets gameplay
 * objects and hands off to Game_Over's Home_Button. The two Back_From_ methods step the menu flow
 * back from the stage and level-mode screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Back_Controller : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it stays null until this component's first frame.
	/// </summary>
	public static Back_Controller Instance;
	/// <summary>
	/// Both panels are assigned in the Inspector; the exit panel starts hidden.
	/// </summary>
	public GameObject Pause_Panel,Exit_Panel;

	void Start () {
		Instance = this;
		Exit_Panel.SetActive (false);
	}

	void Update () {
		
		// The else-if chain gives Escape a priority order: settings, achievements, help, pause,
		// open exit, close exit. Only the first open panel in that order reacts to a press.
		if (Input.GetKeyDown (KeyCode.Escape) && Game_Controller.Instance.Setting_Panel.activeSelf == true) {

			Game_Controller.Instance.Setting_Panel.SetActive (false);
		} else if (Input.GetKeyDown (KeyCode.Escape) && Start_CS.Instance.Achivement_Panel.activeSelf == true) {
			
			// The reverse animation plays first, and the coroutine hides the panel once it has had
			// time to run.
			Start_CS.Instance.Achivement_Panel.GetComponent<Animator> ().Play ("Achivement_Rev_Anim", -1, 0f);
			StartCoroutine (Close_Achivement_Panel ());
		
		}else if (Input.GetKeyDown (KeyCode.Escape) && Game_Controller.Instance.Help_Panel.activeSelf == true) {

			Game_Controller.Instance.Help_Close ();
		} else if (Input.GetKeyDown (KeyCode.Escape) && Game_Controller.Instance.Starting_counter_End == true && Game_Controller.Instance.Game_Play_Design.activeSelf == true && 
			Game_Over.Instance.Continue_panel.activeSelf == false && Game_Over.Instance.GameOver_panel.activeSelf == false) {
			
			// AudioSource playback ignores timeScale, so sources 1 and 7 are paused by hand here;
			// Resume_From_Game unpauses the same two.
			Time.timeScale = 0f;
			Game_Controller.Instance.Sounde_Contro_List [1].GetComponent<AudioSource> ().Pause ();
			Game_Controller.Instance.Sounde_Contro_List [7].GetComponent<AudioSource> ().Pause ();

			Pause_Panel.SetActive (true);
		} else if (Input.GetKeyDown (KeyCode.Escape) && Game_Controller.Instance.Start_Panel.activeSelf == true && Game_Controller_1.Instance.Country_Panel.activeSelf == false && 
			Game_Controller.Instance.Setting_Panel.activeSelf == false && Start_CS.Instance.Achivement_Panel.activeSelf == false && GoogleMobileAdsDemoScript.Instance.Loader.activeSelf == false && Exit_Panel.activeSelf == false) {

			Exit_Panel.SetActive (true);
		} else if (Input.GetKeyDown (KeyCode.Escape) && Exit_Panel.activeSelf == true && GoogleMobileAdsDemoScript.Instance.Loader.activeSelf == false) {

			Exit_Panel.SetActive (false);
		}

		// Runs outside the chain above, so one press can both close the ad image and act on a
		// panel.
		if (Input.GetKeyDown (KeyCode.Escape) && Start_CS.Instance.adImage.gameObject.activeSelf == true) {

			Start_CS.Instance.Close_Offline_Ads ();
		}
	}

	/// <summary>
	/// Plays click sound 0 before quitting. Application.Quit has no effect inside the Unity editor.
	/// </summary>
	public void Yes_Exit(){
		Game_Controller.Instance.Sounde_Contro_List [0].GetComponent<AudioSource> ().Play ();
		Application.Quit ();
	}
	public void No_Exit(){
		Game_Controller.Instance.Sounde_Contro_List [0].GetComponent<AudioSource> ().Play ();
		Exit_Panel.SetActive (false);
	}

	//From Game Play
	public void Resume_From_Game(){
		Time.timeScale = 1f;

		Pause_Panel.SetActive (false);
		Game_Controller.Instance.Sounde_Contro_List [1].GetComponent<AudioSource> ().UnPause ();
		Game_Controller.Instance.Sounde_Contro_List [7].GetComponent<AudioSource> ().UnPause ();
		Game_Controller.Instance.Sounde_Contro_List [0].GetComponent<AudioSource> ().Play ();
	}
	public void Exti_From_Game(){
		
		// Time is restored first, so physics and timed coroutines run again during the cleanup
		// below.
		Time.timeScale = 1f;

		Pause_Panel.SetActive (false);
		Game_Controller.Instance.Sounde_Contro_List [1].GetComponent<AudioSource> ().Stop ();
		Game_Controller.Instance.Sounde_Contro_List [7].GetComponent<AudioSource> ().Stop ();
		Game_Controller.Instance.Starting_counter_End = false;

		// Removes whichever follow-camera script the current mode added: CameraHandler on the main
		// camera in normal mode, Camera_Handler_2 on Camera2 otherwise.
		if (Game_Controller.Instance.normal_mode == true) {
			Destroy(Game_Controller.Instance.Main_Camera.GetComponent<CameraHandler> ());
		} else {
			Destroy(Game_Controller.Instance.Camera2.GetComponent<Camera_Handler_2> ());
		}
		// Freezes the player's car and hides child objects 0, 1, 4 and 5.
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].GetComponent<Rigidbody> ().isKinematic = true;
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (0).gameObject.SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (1).gameObject.SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (4).gameObject.SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (5).gameObject.SetActive (false);

		// The run's score is read from the first HUD label's text. For example, a stored Score of
		// 500 and a label of 120 give 620. int.Parse throws if the label is empty or not a whole
		// number, which stops the rest of this method.
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + int.Parse(Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).GetChild(0).GetComponent<Text>().text));

		// High_Score only rises: a label of 120 replaces a stored 100 but leaves a stored 150
		// untouched.
		if (int.Parse(Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).GetChild(0).GetComponent<Text>().text) > PlayerPrefs.GetInt ("High_Score")) {
			
			PlayerPrefs.SetInt ("High_Score", int.Parse(Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).GetChild(0).GetComponent<Text>().text));
		}

		PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin") + Game_Controller_1.Instance.Coins);
		// Adds the field m, parsed as an integer, to the running Total_minite count.
		PlayerPrefs.SetInt ("Total_minite", PlayerPrefs.GetInt ("Total_minite") + int.Parse(Game_Controller.Instance.m));

		// The labels are cleared only after all the reads above, which depend on the first label's
		// text.
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (1).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (2).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		// Each traffic car is made kinematic, limited to no vertical movement and no tilt, and has
		// children 1 and 2 hidden.
		foreach (GameObject Other_car in Game_Controller.Instance.Other_cars_1) {
			Other_car.GetComponent<Rigidbody> ().isKinematic = true;
			Other_car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			Other_car.transform.GetChild (1).gameObject.SetActive (false);
			Other_car.transform.GetChild (2).gameObject.SetActive (false);
		}
		// Resets the counters and collision flags on Game_Controller_1 so the next run starts
		// clean.
		Game_Controller_1.Instance.Change_num = 0;
		Game_Controller_1.Instance.Car_Collide_To_Road = false;
		Game_Controller_1.Instance.Car_Collide_To_OtherCar = false;
		Game_Controller.Instance.Night_Sky.SetActive (false);
		Game_Controller.Instance.Game_Play_Design.SetActive (false);
		Game_Controller_1.Instance.Plus20.SetActive (false);
		Game_Controller.Instance.Siren_B.SetActive (false);
		Game_Controller.Instance.Siren_List [Game_Controller.Instance.Current_car_index].SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (4).gameObject.SetActive (false);
		Game_Controller.Instance.Sounde_Contro_List [1].GetComponent<AudioSource> ().Stop ();
		Game_Controller.Instance.siren_Get = false;

		Magnet_CS.Instance.magnet_Timer.SetActive (false);
		Magnet_CS.Instance.Magnet_Get = false;
		// Called last, after every gameplay object has been reset.
		Game_Over.Instance.Home_Button ();
	}


	/// <summary>
	/// Waits 0.4 s of scaled time, enough for the reverse animation, then hides the panel.
	/// </summary>
	IEnumerator Close_Achivement_Panel(){

		yield return new WaitForSeconds (0.4f);
		Start_CS.Instance.Achivement_Panel.SetActive (false);
	}

	/// <summary>
	/// Returns from the stage panel to the start panel and swaps the stage camera back in for
	/// Camera2.
	/// </summary>
	public void Back_From_Stage_Panel_F(){

		Game_Controller.Instance.Sounde_Contro_List [0].GetComponent<AudioSource> ().Play ();
		Game_Controller_1.Instance.Warning_Panel.SetActive (false);
		Game_Controller.Instance.Stage_Panel.SetActive (false);
		Game_Controller.Instance.Stage_Camera.SetActive (true);
		Game_Controller.Instance.Start_Panel.SetActive (true);
		Game_Controller.Instance.Camera2.SetActive (false);

		// Resets the car selection to 0 and re-enables the Start_CS component on this same
		// GameObject.
		Game_Controller.Instance.Current_car_index = 0;
		GetComponent<Start_CS> ().enabled = true;
		// Puts start-panel child 1 back to no rotation and moves its seven children to fixed
		// anchored positions.
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).transform.rotation = Quaternion.Euler(0f,0f,0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(0).GetComponent<RectTransform> ().anchoredPosition = new Vector2(-61f,120f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(1).GetComponent<RectTransform> ().anchoredPosition = new Vector2(61f,120f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(2).GetComponent<RectTransform> ().anchoredPosition = new Vector2(133f,32f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(3).GetComponent<RectTransform> ().anchoredPosition = new Vector2(111f,-80f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(4).GetComponent<RectTransform> ().anchoredPosition = new Vector2(-111f,-80f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(5).GetComponent<RectTransform> ().anchoredPosition = new Vector2(-133f,32f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild(6).GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f,-130f);

		// Hides stage children 1 to 5 and display cars 0 to 4. This requires at least five display
		// cars and six stage children.
		for (int a = 0; a < 5; a++) {
			
			Game_Controller.Instance.Stage_Panel.transform.GetChild (a+1).gameObject.SetActive (false);
			Game_Controller.Instance.Display_Cars_list [a].SetActive (false);
		}
	}
	public void Back_From_Level_Mode_Panel_F(){
		
		Game_Controller.Instance.Sounde_Contro_List [0].GetComponent<AudioSource> ().Play ();
		// Starts the reverse animation; the coroutine swaps the panels 0.3 s later.
		Game_Controller.Instance.Level_Mode_panel.GetComponent<Animator> ().Play ("Mode_Rev_Anim", -1, 0f);
		StartCoroutine (level_mode_False ());

		// Refreshes the coin and siren counts from PlayerPrefs. Both show 0 when the key has never
		// been saved.
		Game_Controller.Instance.Stage_Panel.transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Total_Coin", 0).ToString ();
		Game_Controller.Instance.Stage_Panel.transform.GetChild (9).GetChild (0).GetComponent<Text> ().text = PlayerPrefs.GetInt ("Siren").ToString ();
		Game_Controller.Instance.Display_Cars_list[Game_Controller.Instance.Current_car_index].SetActive (true);
		// Stage children are offset by one from car indices, so car 0 pairs with child 1, matching
		// the loop above.
		Game_Controller.Instance.Stage_Panel.transform.GetChild (Game_Controller.Instance.Current_car_index+1).gameObject.SetActive (true);
	}

	/// <summary>
	/// Uses scaled time, so the swap waits while timeScale is 0.
	/// </summary>
	IEnumerator level_mode_False(){
		yield return new WaitForSeconds (0.3f);
		Game_Controller.Instance.Stage_Panel.SetActive (true);
		Game_Controller.Instance.Level_Mode_panel.SetActive (false);
	}
}
