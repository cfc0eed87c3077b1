/*
 * Moves a road segment forward as the run advances, and ends the run when the player's car touches
 * it. Once the start countdown has ended, Update checks each frame whether the segment has fallen
 * behind the camera (normal mode) or behind the player's car (mist mode). While the shared
 * Change_num counter is between 8 and 19, it then jumps the segment 1070 units ahead and switches
 * track pieces on or off when the counter reaches its first and last values. Update also turns a
 * warning object on or off based on where the car's children are. OnTriggerEnter sets the shared
 * collision flags, clears the countdown flag that gates all of this, and opens the continue panel.
 */
using UnityEngine;

public class Road_2_loop : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it holds whichever instance of this script started last and is null before
	/// any has started.
	/// </summary>
	public static Road_2_loop Instance;

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()  {
		
		// Starting_counter_End gates everything below; the collision handler clears it, which
		// stops recycling and the warning check after a crash.
		if (Game_Controller.Instance.Starting_counter_End ) {

			if (Game_Controller.Instance.normal_mode) {

				// The segment counts as passed once its z plus 100 is at or behind the camera's z,
				// e.g. a segment at z 500 with the camera at 600.
				if ((gameObject.transform.position.z + 100) <= Game_Controller.Instance.Main_Camera.transform.position.z) {
					
					// Only counter values 8 to 19 move a segment, so there are at most 12 moves in
					// all; outside that range a passed segment stays where it is.
					if (Game_Controller_1.Instance.Change_num >= 8 && Game_Controller_1.Instance.Change_num < 20) {
						
						// Checked before the increment, so the old track pieces are hidden only on
						// the first move, when the counter is still 8.
						if (Game_Controller_1.Instance.Change_num == 8) {
							
							Game_Controller.Instance.Track_1 [0].SetActive (false);
							Game_Controller.Instance.Track_1 [1].SetActive (false);
							
						}
						
						Game_Controller_1.Instance.Change_num++;
						// Only z changes; x and y are kept.
						gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070f);
						
						// Checked after the increment, so this runs on the twelfth and last move.
						// Example: with Track_2[1] at z 1000, the tunnel goes to 1039, Track_3[0]
						// to 1535 and Track_3[1] to 2070, each at x and y zero.
						if (Game_Controller_1.Instance.Change_num == 20) {
							
							Game_Controller.Instance.Tunnel_2.SetActive (true);
							Game_Controller.Instance.Track_3 [0].SetActive (true);
							Game_Controller.Instance.Track_3 [1].SetActive (true);
							
							Game_Controller.Instance.Tunnel_2.transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_2 [1].transform.position.z + 39f);
							Game_Controller.Instance.Track_3 [0].transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_2 [1].transform.position.z + 535f);
							Game_Controller.Instance.Track_3 [1].transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_3 [0].transform.position.z + 535f);
							
						}
						
					}
					
					
				}
			} else if (Game_Controller.Instance.mist_mode) {
				
				// Mist mode measures against the current player car instead of the camera, with a
				// 75-unit margin instead of 100.
				if ((gameObject.transform.position.z + 75f) <= Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.position.z) {
					
					if (Game_Controller_1.Instance.Change_num >= 8 && Game_Controller_1.Instance.Change_num < 20) {
						
						if (Game_Controller_1.Instance.Change_num == 8) {
							
							Game_Controller.Instance.Track_1 [0].SetActive (false);
							Game_Controller.Instance.Track_1 [1].SetActive (false);
							
						}
						
						Game_Controller_1.Instance.Change_num++;
						gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070f);
						
						if (Game_Controller_1.Instance.Change_num == 20) {
							
							Game_Controller.Instance.Tunnel_2.SetActive (true);
							Game_Controller.Instance.Track_3 [0].SetActive (true);
							Game_Controller.Instance.Track_3 [1].SetActive (true);
							
							Game_Controller.Instance.Tunnel_2.transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_2 [1].transform.position.z + 39f);
							Game_Controller.Instance.Track_3 [0].transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_2 [1].transform.position.z + 535f);
							Game_Controller.Instance.Track_3 [1].transform.position = new Vector3 (0, 0, Game_Controller.Instance.Track_3 [0].transform.position.z + 535f);
							
						}
						
					}
					
					
				}

			}
				
			// The warning is off only while child 2 of the current car has x of at least -5.6 and
			// child 3 has x of at most 6; either child past its limit turns it on.
			if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (2).transform.position.x >= -5.6f) {
				
				if (Game_Controller.Instance.Players_Car_list [Game_Controller.Instance.Current_car_index].transform.GetChild (3).transform.position.x <= 6f) {
					
					Game_Controller.Instance.Red_Alert.SetActive(false);
					
				} else {
					
					Game_Controller.Instance.Red_Alert.SetActive(true);
				}
				
			} else {
				
				Game_Controller.Instance.Red_Alert.SetActive(true);
			}
			
		
		}
	}

	/// <summary>
	/// Runs once per crash: the two shared flags block re-entry here and also block the other-car
	/// handler.
	/// </summary>
	void OnTriggerEnter(Collider other){

		print ("Collision Get" + other.gameObject.tag);

		if (other.gameObject.tag == "Main_Car") {
			if (!Game_Controller_1.Instance.Car_Collide_To_OtherCar) {
				if (!Game_Controller_1.Instance.Car_Collide_To_Road) {

					print ("Car Road sathe Bhadakani....yeeeeehh..");

					Game_Controller.Instance.Sounde_Contro_List [5].GetComponent<AudioSource> ().Play ();
					// Records the car's z at impact in shared state.
					Game_Controller_1.Instance.Car_Continue_Po = other.transform.position.z;
					Game_Controller_1.Instance.Car_Collide_To_Road = true;
					// Clearing this stops the Update logic here and in the other-car script.
					Game_Controller.Instance.Starting_counter_End = false;			

					// Sound Stop.......
					Game_Controller.Instance.Sounde_Contro_List [1].GetComponent<AudioSource> ().Stop ();
					Game_Controller.Instance.Sounde_Contro_List [7].GetComponent<AudioSource> ().Stop ();				

					// Main car.....
					other.transform.GetChild (0).gameObject.SetActive (false);
					other.transform.GetChild (1).gameObject.SetActive (false);
					other.transform.GetChild (4).gameObject.SetActive (false);
					other.transform.GetChild (6).gameObject.SetActive (false);				

					// Damp if car going very fast.........
					if (Game_Controller_1.Instance.Car_Speed_Up) {

						// The sign of the car's x decides which way it is pushed along its own
						// right axis and which way it is tilted around z; the two cases mirror
						// each other.
						if (other.transform.position.x < 0f) {

							other.GetComponent<Rigidbody> ().AddForce (other.transform.forward * Random.Range (13000, 16000));
							other.GetComponent<Rigidbody> ().AddForce (other.transform.right * Random.Range (1500, 1700));
							other.transform.rotation = Quaternion.Euler (other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range (-70, -50));
						} else { 

							other.GetComponent<Rigidbody> ().AddForce (other.transform.forward * Random.Range (13000, 16000));
							other.GetComponent<Rigidbody> ().AddForce (-other.transform.right * Random.Range (1500, 1700));
							other.transform.rotation = Quaternion.Euler (other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range (50, 70));
						}

					} else {

						if (other.transform.position.x < 0f) {
							
							other.GetComponent<Rigidbody> ().AddForce (other.transform.forward * Random.Range (10000, 12000));
							other.GetComponent<Rigidbody> ().AddForce (other.transform.right * Random.Range (1000, 1200));
							other.transform.rotation = Quaternion.Euler (other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range (-60, -40));
							
						} else { 
							
							other.GetComponent<Rigidbody> ().AddForce (other.transform.forward * Random.Range (10000, 12000));
							other.GetComponent<Rigidbody> ().AddForce (-other.transform.right * Random.Range (1000, 1200));
							other.transform.rotation = Quaternion.Euler (other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range (40, 60));
							
						}
					}

					// Removes the handler from whichever camera the current mode uses, so it no
					// longer runs there.
					if (Game_Controller.Instance.normal_mode) {

						Destroy (Game_Controller.Instance.Main_Camera.GetComponent<CameraHandler> ());

					} else {
						
						Destroy (Game_Controller.Instance.Camera2.GetComponent<Camera_Handler_2> ());

					}

					// The coroutine is started on this component, so it stops if this object is
					// disabled or destroyed.
					StartCoroutine(Game_Over.Instance.Open_Continue_Panel());
				}
			}
		}

	}



}
