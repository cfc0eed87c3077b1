/*
 * Drives one traffic car forward, recycles it ahead of the other cars once it drops behind the
 * view, and ends the run when the player's car touches it. While the car is ahead of the active
 * camera, FixedUpdate moves it at a fixed speed. After that, it reuses the car by placing it
 * beyond the last car in the shared Other_cars_1 list, with a gap that shrinks as the player
 * travels farther. The reused car is moved to the end of the list, so the last entry is always the
 * newest placement. OnTriggerEnter mirrors the road crash handler and shares its flags, so only
 * one crash is handled.
 */
using UnityEngine;
using System.Collections.Generic;

public class other_cars_Moving : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it refers to the car whose Start ran most recently.
	/// </summary>
	public static other_cars_Moving Instance;

	[HideInInspector]
	public bool Car_Collide_to_OtherCar;

	float Other_Car_speed;
	/// <summary>
	/// Entries 0 and 1 are read as the lower and upper x bounds; the list needs at least two
	/// entries or the clamp throws.
	/// </summary>
	public List<float> boundary_For_Other_cars = new List<float>();

	Vector3 movement;

	void Start(){

		Instance = this;
		// Halved when applied, giving 30 units per second; at a 0.02 s fixed step that is 0.6
		// units per step.
		Other_Car_speed = 60f;
		Car_Collide_to_OtherCar = false;
	}

	void FixedUpdate ()
	{
		if (Game_Controller.Instance.Starting_counter_End) {

			if (Game_Controller.Instance.normal_mode) {

				// Normal mode compares against the main camera; the else branch uses Camera2.
				if (GetComponent<Rigidbody> ().position.z > Game_Controller.Instance.Main_Camera.transform.position.z) {
		
					movement = new Vector3 (0, 0, (Other_Car_speed / 2f) * Time.fixedDeltaTime);
					gameObject.GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + movement);
					// Keeps the car inside the x bounds and pinned to y zero; z keeps its current
					// value.
					gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Mathf.Clamp (GetComponent<Rigidbody> ().position.x, boundary_For_Other_cars [0], boundary_For_Other_cars [1]), 0f, GetComponent<Rigidbody> ().position.z);

				} else {

					// Read before this car is moved; if this car is itself the last entry, the new
					// spot is measured from its own old z.
					var Last_Car_Pos = Game_Controller.Instance.Other_cars_1[Game_Controller.Instance.Other_cars_1.Count - 1].transform.position.z;
					// Clears any tilt left over from being knocked.
					gameObject.GetComponent<Rigidbody> ().rotation = Quaternion.Euler (0f, 0f, 0f);

					// Thresholds on the player's z choose the gap: e.g. the last car at 2400 with
					// the player at 6000 gives a new z of 2410 to 2479. Random.Range(0, 4) picks
					// one of the first four x positions.
					if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position.z > 10000) {
				
						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 60));

					} else if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position.z > 5000) {
				
						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 80));

					} else {

						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 100));
				
					}

						// DEactive its all Children which containt tail light, smoke, snow flake..........
						gameObject.transform.GetChild (1).gameObject.SetActive (false);
						// Children 1 and 2 are switched off each time the car is reused.
						gameObject.transform.GetChild (2).gameObject.SetActive (false);
					
						// Add to list and remove s-side...........
						Game_Controller.Instance.Other_cars_1.Add (gameObject);						
						// List.Remove drops the first match, which is the older entry because Add
						// has just appended one, so this pair moves the car to the end; if the car
						// was not in the list, the pair leaves the list unchanged.
						Game_Controller.Instance.Other_cars_1.Remove (gameObject);					

						// Now , once again caught by the Person.......
						GetComponent<Main_Car_Detector> ().Main_Car_detected = false;


				}
	
			} else {
		
				if (GetComponent<Rigidbody> ().position.z > Game_Controller.Instance.Camera2.transform.position.z) {

					movement = new Vector3 (0, 0, (Other_Car_speed / 2f) * Time.fixedDeltaTime);
					gameObject.GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + movement);
					gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Mathf.Clamp (GetComponent<Rigidbody> ().position.x, boundary_For_Other_cars [0], boundary_For_Other_cars [1]), 0f, GetComponent<Rigidbody> ().position.z);

				} else {					

					// Same reuse steps as the normal-mode branch, but the trigger point is set by
					// Camera2.
					var Last_Car_Pos = Game_Controller.Instance.Other_cars_1[Game_Controller.Instance.Other_cars_1.Count - 1].transform.position.z;
					gameObject.GetComponent<Rigidbody> ().rotation = Quaternion.Euler (0f, 0f, 0f);
				

					if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position.z > 10000) {

						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 60));

					} else if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position.z > 5000) {

						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 80));

					} else {

						gameObject.GetComponent<Rigidbody> ().position = new Vector3 (Game_Controller.Instance.Other_car_X_position [Random.Range (0, 4)], 0f, Last_Car_Pos + Random.Range (10, 100));
					
					}
					

					// DEactive its all Children which containt tail light, smoke, snow flake..........
					gameObject.transform.GetChild (1).gameObject.SetActive (false);
					gameObject.transform.GetChild (2).gameObject.SetActive (false);

					// Add to list and remove s-side...........
					Game_Controller.Instance.Other_cars_1.Add (gameObject);						
					Game_Controller.Instance.Other_cars_1.Remove (gameObject);					

					// Lets the detector component react to the player's car again after the car is
					// reused.
					GetComponent<Main_Car_Detector> ().Main_Car_detected = false;
				}

			}
		}
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == "Main_Car") {
	
			print ("Main Car Collide With the Other Car-----------");

			// The shared flags make this run once per crash and also block the road handler.
			if (!Game_Controller_1.Instance.Car_Collide_To_OtherCar) {
				if (!Game_Controller_1.Instance.Car_Collide_To_Road) {

					Game_Controller.Instance.Sounde_Contro_List [5].GetComponent<AudioSource> ().Play ();
					Game_Controller_1.Instance.Car_Continue_Po = other.transform.position.z;
					Game_Controller_1.Instance.Car_Collide_To_OtherCar = true;
					Game_Controller.Instance.Starting_counter_End = false;
					
					Game_Controller.Instance.Sounde_Contro_List[1].GetComponent<AudioSource>().Stop();
					Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
					
					// Its Other Car
					gameObject.GetComponent<BoxCollider>().isTrigger = false;     
					// The trigger was turned off just before, so the car now collides solidly;
					// clearing the constraints lets physics move and spin it freely.
					gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

					// Main car.....
					other.transform.GetChild(0).gameObject.SetActive(false);
					other.transform.GetChild(1).gameObject.SetActive(false);
					other.transform.GetChild(4).gameObject.SetActive(false);
					other.transform.GetChild(6).gameObject.SetActive(false);

					// Rotate Car if heat from sides.......
					
					if (gameObject.transform.position.x > other.transform.position.x) {
						
							// The side is chosen by comparing this car's x with the player's.
							// Slerp is applied only once here, scaled by frame time: with
							// deltaTime 0.02 the factor is 0.6, so the car turns 60 percent of the
							// way to the target rather than all the way.
							other.transform.rotation = Quaternion.Slerp (other.transform.rotation, Quaternion.Euler (15f, 30f, 0f), Time.deltaTime * 30f);
						
					}else{
						
						other.transform.rotation = Quaternion.Slerp (other.transform.rotation, Quaternion.Euler (-15f, -30f, 0f), Time.deltaTime * 30f);
							
						
					}

					// Damp if car going very fast.........
					if (Game_Controller_1.Instance.Car_Speed_Up) {
						
							// These forces use world axes, unlike the road handler's local axes;
							// the upper bounds are excluded.
							other.GetComponent<Rigidbody> ().AddForce (Vector3.forward * Random.Range (25000, 35000));
							other.GetComponent<Rigidbody> ().AddForce (Vector3.up * Random.Range (2000, 3000));
						
					} else {
						
							other.GetComponent<Rigidbody> ().AddForce (Vector3.forward * Random.Range (15000, 25000));
							other.GetComponent<Rigidbody> ().AddForce (Vector3.up * Random.Range (1000, 1800));
						
					}

					// Removes the camera script from whichever camera the current mode uses.
					if (Game_Controller.Instance.normal_mode) {
						
							Destroy (Game_Controller.Instance.Main_Camera.GetComponent<CameraHandler> ());
						
					} else {
						
						Destroy (Game_Controller.Instance.Camera2.GetComponent<Camera_Handler_2> ());
						
					}

					// Opens the continue panel through a coroutine hosted on this car.
					StartCoroutine (Game_Over.Instance.Open_Continue_Panel ());
				}

			}
		}

	}
}
