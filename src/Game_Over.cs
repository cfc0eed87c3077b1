/*
 * Runs the end of a driving run: Open_Continue_Panel offers a revival with a draining countdown,
 * Continue_Button_1 puts the player's car back on the road, and Open_Game_Over_Panel freezes the
 * cars, adds score, coins and minutes to PlayerPrefs and fills the result panel. Continue_Count
 * allows at most two revivals per run and is reset by Retry_Button and Home_Button. Almost all
 * state lives in the Game_Controller and Game_Controller_1 singletons and is reached through fixed
 * child indices, so reordering panel children in the scene changes what these methods touch. The
 * public IEnumerator methods only run when passed to StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game_Over : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it is null for any script that reads it before this component's Start
	/// has run.
	/// </summary>
	public static Game_Over Instance;
	public GameObject Continue_panel;
	public GameObject GameOver_panel;
	public AudioClip Tic_Tic_Sound;
	public AudioClip Game_over_Sound;
	/// <summary>
	/// Revivals used in the current run. The continue panel is offered only while this is 0 or 1,
	/// so the third crash in a run goes straight to ShowInterstitial.
	/// </summary>
	int Continue_Count =0;
	// Use this for initialization
	void Start () {
		Instance = this;
		Continue_panel.SetActive (false);
		GameOver_panel.SetActive (false);
		Continue_Count = 0;
	}

	/// <summary>
	/// Waits 2 s after the crash, then shows either the continue panel or, once two revivals are
	/// used, the interstitial.
	/// </summary>
	public IEnumerator Open_Continue_Panel(){
		Game_Controller.Instance.Red_Alert.SetActive (false);
		// Turning the triggers off makes the traffic cars solid colliders during the pause.
		// Continue_Button_1 switches them back to triggers.
		foreach (GameObject _Cars_1 in Game_Controller.Instance.Other_cars_1) {
			_Cars_1.GetComponent<BoxCollider> ().isTrigger = false;
		}
		yield return new WaitForSeconds (2.0f);
		if (Continue_Count < 2) {
			Continue_panel.SetActive (true);
			Continue_panel.transform.GetChild (1).GetComponent<Button> ().enabled = true;
			Continue_panel.transform.GetChild (2).GetComponent<Button> ().enabled = true;
			Continue_panel.GetComponent<Animator>().Play ("Continue_Panel_Anim",-1,0f);
			// Started by name so the button handlers can cancel it with
			// StopCoroutine("Continue_Counter"). A coroutine started by string can only be stopped
			// by that string.
			StartCoroutine ("Continue_Counter");
		} else {
			GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
		}
	}
	/// <summary>
	/// The radial fill drops by 0.004 per step and each step waits at least 0.01 s, so a full
	/// countdown is about 250 steps and at least 2.5 s. At low frame rates it runs longer, because
	/// each wait lasts at least one frame.
	/// </summary>
	IEnumerator Continue_Counter(){
		yield return new WaitForSeconds (0.5f);
		// Element 6 of Sounde_Contro_List is the channel shared by the ticking clip and the
		// game-over clip, so its clip is swapped before each Play.
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().clip = Tic_Tic_Sound;
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().Play ();
		Continue_panel.transform.GetChild (0).GetComponent<Image> ().fillAmount = 1.0f;
		while (Continue_panel.transform.GetChild (0).GetComponent<Image> ().fillAmount > 0.0f) {
			yield return new WaitForSeconds (0.01f);
			Continue_panel.transform.GetChild (0).GetComponent<Image> ().fillAmount -= 0.004f;
		}
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().Stop ();
		// Pins the fill to zero in case the last decrement did not land on it exactly.
		Continue_panel.transform.GetChild (0).GetComponent<Image> ().fillAmount = 0.0f;
		// Reached only when the countdown runs out, since Continue_Button and No_Thanxs_Button
		// stop this coroutine before it gets here.
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
	}
	public IEnumerator Open_Game_Over_Panel(){
		if (GoogleMobileAdsDemoScript.Instance.Loader.activeSelf) {
			GoogleMobileAdsDemoScript.Instance.Loader.SetActive (false);
		}
		if (Continue_panel.activeSelf) {
			Continue_panel.GetComponent<Animator> ().Play ("Continue_Panel_Rev_Anim", -1, 0f);
		}
		// Gives the reverse animation 0.5 s before the continue panel is hidden.
		yield return new WaitForSeconds (0.5f);
		Continue_panel.SetActive (false);
		if (!(GameOver_panel.activeSelf)) {
			GameOver_panel.SetActive (true);
			// Buttons 6 and 7 are disabled when the player leaves through Retry_Button or
			// Home_Button. They are re-enabled only when the panel is newly shown.
			GameOver_panel.transform.GetChild (6).GetComponent<Button> ().enabled = true;
			GameOver_panel.transform.GetChild (7).GetComponent<Button> ().enabled = true;
		}
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().clip = Game_over_Sound;
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().Play ();
		GameOver_panel.GetComponent<Animator>().Play ("Game_Over_Anim",-1,0f);
		Game_Controller.Instance.Night_Sky.SetActive (false);
		// The HUD score text is read here, before it is cleared further down, so these reads must
		// stay above that reset. For example, a run score "450" with a stored Score of 1000 saves
		// 1450.
		PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + int.Parse (Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text));
		if (int.Parse (Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text) > PlayerPrefs.GetInt ("High_Score")) {
			PlayerPrefs.SetInt ("High_Score", int.Parse (Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text));
			// Sent only on a new best. With High_Score 400 and a run of 450, High_Score becomes
			// 450 and 450 is submitted.
			Leader_Board.AddScoreToLeaderboard(PlayerPrefs.GetInt ("High_Score"));

		}
		PlayerPrefs.SetInt ("Total_Coin", PlayerPrefs.GetInt ("Total_Coin")+Game_Controller_1.Instance.Coins);
		// Game_Controller.Instance.m is parsed as whole minutes and added to the stored total.
		PlayerPrefs.SetInt ("Total_minite", PlayerPrefs.GetInt ("Total_minite")+int.Parse(Game_Controller.Instance.m));
		GameOver_panel.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text;
		GameOver_panel.transform.GetChild (2).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("High_Score").ToString();
		GameOver_panel.transform.GetChild (3).GetChild (1).GetComponent<Text> ().text = Game_Controller_1.Instance.Coins.ToString();
		GameOver_panel.transform.GetChild (4).GetChild (1).GetComponent<Text> ().text = Game_Controller.Instance.Game_Play_Design.transform.GetChild (1).transform.GetChild (0).GetComponent<Text> ().text;
		// Splits Game_Controller.Instance.seconds into whole and hundredths parts for the second and
		// third fields, e.g. seconds = 12.34 with m = "3" gives "3 : 12 : 34". The fraction is
		// rounded, since a float such as 15.29 lies just below it.
		GameOver_panel.transform.GetChild (5).GetChild (1).GetComponent<Text> ().text = string.Format ("{0:0} : {1:00} : {2:00}", int.Parse(Game_Controller.Instance.m),(int)Game_Controller.Instance.seconds, Mathf.RoundToInt((Game_Controller.Instance.seconds - (int)Game_Controller.Instance.seconds) * 100f));
		// Making the player's car and the traffic kinematic stops physics from moving them behind
		// the result panel.
		Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].GetComponent<Rigidbody> ().isKinematic = true;
		foreach (GameObject _Cars_1 in Game_Controller.Instance.Other_cars_1) {
			_Cars_1.GetComponent<Rigidbody> ().isKinematic = true;
			_Cars_1.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
			_Cars_1.transform.GetChild (1).gameObject.SetActive(false);
			_Cars_1.transform.GetChild(2).gameObject.SetActive(false);
		}
		// Clears the collision flags and Change_num so the next run starts without the crash
		// state.
		Game_Controller_1.Instance.Change_num = 0;
		Game_Controller_1.Instance.Car_Collide_To_Road = false;
		Game_Controller_1.Instance.Car_Collide_To_OtherCar = false;
		// Empties the three HUD texts only after all reads of them above are done.
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (0).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (1).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		Game_Controller.Instance.Game_Play_Design.transform.GetChild (2).transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
		Game_Controller.Instance.Game_Play_Design.SetActive (false);
		Game_Controller.Instance.Siren_B.SetActive (false);
		Game_Controller.Instance.Siren_List [Game_Controller.Instance.Current_car_index].SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (4).gameObject.SetActive (false);
		Game_Controller.Instance.siren_Get = false;
		Magnet_CS.Instance.magnet_Timer.SetActive (false);
		Magnet_CS.Instance.Magnet_Get = false;
	}
	/// <summary>
	/// Disables both buttons so a second tap cannot fire again. It then stops the countdown and
	/// calls ShowRewardBasedVideo. The revival itself happens in Continue_Button_1, which this
	/// method does not start.
	/// </summary>
	public void Continue_Button(){
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().Stop ();
		Continue_panel.transform.GetChild (1).GetComponent<Button> ().enabled = false;
		Continue_panel.transform.GetChild (2).GetComponent<Button> ().enabled = false;
		StopCoroutine ("Continue_Counter");
		GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo ();
	}
	public IEnumerator Continue_Button_1(){
		// Counting the revival first means the next crash checks the updated total.
		Continue_Count+=1;
		StopCoroutine ("Continue_Counter");
		Continue_panel.GetComponent<Animator>().Play ("Continue_Panel_Rev_Anim",-1,0f);
		yield return new WaitForSeconds (0.5f);
		Continue_panel.SetActive (false);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].GetComponent<Rigidbody> ().isKinematic = true;
		// Places the car 10 units behind Car_Continue_Po on z, centred at x 0 and 1 unit up,
		// upright and kinematic. If Car_Continue_Po is 300, the car goes to (0, 1, 290).
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position = new Vector3 (0.0f, 1.0f, Game_Controller_1.Instance.Car_Continue_Po-10f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (6).gameObject.SetActive (true);
		if (Game_Controller.Instance.normal_mode) {
			// A camera handler component is added on each revival, chosen by mode.
			Game_Controller.Instance.Main_Camera.AddComponent<CameraHandler> ();
		}else{
			Game_Controller.Instance.Camera2.AddComponent<Camera_Handler_2> ();
		}
		if (Game_Controller_1.Instance.Car_Collide_To_OtherCar) {
			foreach (GameObject _Cars_1 in Game_Controller.Instance.Other_cars_1) {
				_Cars_1.GetComponent<Rigidbody> ().isKinematic = true;
				_Cars_1.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
				_Cars_1.GetComponent<BoxCollider> ().isTrigger = true;
				// Traffic cars pushed outside x -5 to 5.25 get a random lane from indices 0 to 3
				// of Other_car_X_position, because Random.Range's integer maximum is exclusive. A
				// car at x 7 is moved to a lane, a car at x 2 keeps its x. Either way it moves 10
				// units forward on z.
				if (_Cars_1.transform.position.x < -5.0f || _Cars_1.transform.position.x > 5.25f) {
					_Cars_1.transform.position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0,4)], 0.0f, _Cars_1.transform.position.z +10.0f);
				} else {
					_Cars_1.transform.position = new Vector3 (_Cars_1.transform.position.x , 0.0f, _Cars_1.transform.position.z +10.0f);
				}
				_Cars_1.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
				_Cars_1.transform.GetChild (1).gameObject.SetActive (false);
				_Cars_1.transform.GetChild (2).gameObject.SetActive (false);
			}
		}
		// Every traffic car is made a trigger again, including cars not repositioned above,
		// undoing the change in Open_Continue_Panel.
		foreach (GameObject _Cars_1 in Game_Controller.Instance.Other_cars_1) {
			_Cars_1.GetComponent<BoxCollider> ().isTrigger = true;

		}
		// Flags are cleared before Starting_Counter so the resumed run does not see the old crash.
		Game_Controller_1.Instance.Car_Collide_To_Road = false;
		Game_Controller_1.Instance.Car_Collide_To_OtherCar = false;
		StartCoroutine (Game_Controller.Instance.Starting_Counter());
	}
	/// <summary>
	/// Declining stops the countdown and disables both buttons just as Continue_Button does, then
	/// shows the interstitial.
	/// </summary>
	public void No_Thanxs_Button(){
		Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource> ().Stop ();
		Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
		Continue_panel.transform.GetChild (1).GetComponent<Button> ().enabled = false;
		Continue_panel.transform.GetChild (2).GetComponent<Button> ().enabled = false;
		StopCoroutine ("Continue_Counter");
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial ();
	}
	/// <summary>
	/// Continue_Count is reset after Retry_Button_1 is started. That coroutine cannot resume before
	/// this method returns, so it always sees the reset count.
	/// </summary>
	public void Retry_Button(){
		Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
		GameOver_panel.transform.GetChild (6).GetComponent<Button> ().enabled = false;
		GameOver_panel.transform.GetChild (7).GetComponent<Button> ().enabled = false;
		GameOver_panel.GetComponent<Animator>().Play ("Game_Over_Rev_Anim",-1,0f);
		StartCoroutine (Retry_Button_1 ());
		Continue_Count = 0;
	}
	public IEnumerator Retry_Button_1(){
		// The 1.3 s wait lets the reverse animation play before the scene is rebuilt.
		yield return new WaitForSeconds (1.3f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position = new Vector3 (0.0f, 1.0f, 60.0f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
		// Only indices 0 and 1 of each track list are touched, so the run restarts on the first
		// track type alone.
		for (int i = 0; i < 2; i++) {
			Game_Controller.Instance.Track_1 [i].SetActive (true);
			Game_Controller.Instance.Track_2 [i].SetActive (false);
			Game_Controller.Instance.Track_3 [i].SetActive (false);
		}
		// Puts the two Track_1 pieces 535 units apart, at z 500 and z 1035, ahead of the car's
		// restart point at z 60.
		Game_Controller.Instance.Track_1[0].transform.position = new Vector3 (0.0f,0.0f, 500.0f);
		Game_Controller.Instance.Track_1[1].transform.position = new Vector3 (0.0f,0.0f, 1035.0f);
		Game_Controller.Instance.Traffic_object_Start_position ();
		GameOver_panel.SetActive (false);
		// Normal mode hides Night_Sky, and any other mode shows it and restarts through Mist_Mode.
		if (Game_Controller.Instance.normal_mode) {
			Game_Controller.Instance.Night_Sky.SetActive (false);
			StartCoroutine (Game_Controller.Instance.Normal_Mode ());
		} else {
			Game_Controller.Instance.Night_Sky.SetActive (true);
			StartCoroutine (Game_Controller.Instance.Mist_Mode ());
		}
	}
	/// <summary>
	/// Returns to the start menu. It hides whichever panels are open, swaps to the stage camera,
	/// clears both mode flags and re-enables Start_CS.
	/// </summary>
	public void Home_Button(){
		Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource> ().Play ();
		Game_Controller.Instance.gameObject.GetComponent<AudioSource> ().Play ();
		if (GameOver_panel.activeSelf) {
			GameOver_panel.transform.GetChild (6).GetComponent<Button> ().enabled = false;
			GameOver_panel.transform.GetChild (7).GetComponent<Button> ().enabled = false;
			GameOver_panel.SetActive (false);
		}
		if (Continue_panel.activeSelf) {
			Continue_panel.SetActive (false);
		}
		if (Game_Controller.Instance.Game_Play_Design.activeSelf) {
			Game_Controller.Instance.Game_Play_Design.SetActive (false);
		}
		Game_Controller.Instance.Start_Panel.SetActive (true);
		Game_Controller.Instance.Stage_Camera.SetActive (true);
		Game_Controller.Instance.Main_Camera.SetActive (false);
		Game_Controller.Instance.Camera2.SetActive (false);
		Game_Controller.Instance.Red_Alert.SetActive (false);
		Game_Controller.Instance.normal_mode = false;
		Game_Controller.Instance.mist_mode = false;
		GetComponent<Start_CS> ().enabled = true;
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		// Restores the fixed anchored positions of the seven children of Start_Panel's child 1,
		// with mirrored x offsets such as -61 and 61, and also resets its rotation.
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (0).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-61.0f, 120.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (1).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (61.0f, 120.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (2).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (133.0f, 32.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (3).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (111.0f, -80.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (4).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-111.0f, -80.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (5).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-133.0f, 32.0f);
		Game_Controller.Instance.Start_Panel.transform.GetChild (1).GetChild (6).GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0.0f, -130.0f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position = new Vector3 (0.0f, 1.0f, 60.0f);
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
		// The car at the current index is reset and hidden before Current_car_index is set to 0
		// below, so this order must be kept.
		Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].SetActive (false);
		for (int i = 0; i < 2; i++) {
			Game_Controller.Instance.Track_1 [i].SetActive (true);
			Game_Controller.Instance.Track_2 [i].SetActive (false);
			Game_Controller.Instance.Track_3 [i].SetActive (false);
		}
		Game_Controller.Instance.Track_1[0].transform.position = new Vector3 (0.0f,0.0f, 500.0f);
		Game_Controller.Instance.Track_1[1].transform.position = new Vector3 (0.0f,0.0f, 1035.0f);
		Game_Controller.Instance.Traffic_object_Start_position ();
		Continue_Count = 0;
		Game_Controller.Instance.Current_car_index = 0;
	}
}
