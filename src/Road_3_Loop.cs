/*
 * Moves one road piece forward by 1070 units each time it falls behind the view, but only once the
 * shared Change_num counter has reached 20. It also turns the Red_Alert object on or off each
 * frame from the x positions of two of the player's car's children, and it ends the run when the
 * main car touches its trigger. Normal mode measures against the main camera and mist mode against
 * the current player car. The counter is also read and raised by Road_Loop, which moves pieces
 * while the counter is below 8. Every frame's work stops once Starting_counter_End goes false, and
 * the collision handler does that itself.
 */
using UnityEngine;

public class Road_3_Loop : MonoBehaviour
{
    /// <summary>
    /// Each instance sets this in Start, so when several pieces carry this script it holds
    /// whichever one ran Start last.
    /// </summary>
    public static Road_3_Loop Instance;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        // OnTriggerEnter clears this flag, so after a crash the piece stops moving and Red_Alert
        // is no longer updated.
        if (Game_Controller.Instance.Starting_counter_End == true)
        {
            if (Game_Controller.Instance.normal_mode == true)
            {
                // The piece moves once it is 100 units behind the camera: a piece at z 0 moves
                // when the camera reaches z 100, and it lands at z 1070.
                if (gameObject.transform.position.z + 100 <= Game_Controller.Instance.Main_Camera.transform.position.z)
                {
                    // While the counter is below 20 this piece stays where it is, even when far
                    // behind the view.
                    if (Game_Controller_1.Instance.Change_num >= 20)
                    {
                        // The check comes before the increment, so both Track_2 pieces are hidden
                        // exactly once, on the move that takes the counter from 20 to 21.
                        if (Game_Controller_1.Instance.Change_num == 20)
                        {
                            Game_Controller.Instance.Track_2[0].SetActive(false);
                            Game_Controller.Instance.Track_2[1].SetActive(false);

                        }

                        Game_Controller_1.Instance.Change_num++;
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070);
                    }
                }


            }
            else if (Game_Controller.Instance.mist_mode == true)
            {
                // Mist mode compares against the current player car with a 75-unit margin instead
                // of the camera.
                if (gameObject.transform.position.z + 75 <= Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z)
                {
                    if (Game_Controller_1.Instance.Change_num >= 20)
                    {
                        if (Game_Controller_1.Instance.Change_num == 20)
                        {
                            Game_Controller.Instance.Track_2[0].SetActive(false);
                            Game_Controller.Instance.Track_2[1].SetActive(false);

                        }

                        Game_Controller_1.Instance.Change_num++;
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070);
                    }
                }

            }


            // The alert is off only when child 2 is at x ≥ -5.6 and child 3 is at x ≤ 6. For
            // example, child 3 at x 6.2 turns it on.
            if (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.GetChild(2).transform.position.x >= -5.6f)
            {
                if (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.GetChild(3).transform.position.x <= 6f)
                {
                    Game_Controller.Instance.Red_Alert.SetActive(false);

                }

                else
                {
                    Game_Controller.Instance.Red_Alert.SetActive(true);

                }


            }

            else
            {
                Game_Controller.Instance.Red_Alert.SetActive(true);

            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Car_Collide_To_Road is set just below, so later touches are ignored, and nothing happens
        // if the car has already hit another car.
        if (other.gameObject.tag == "Main_Car" && Game_Controller_1.Instance.Car_Collide_To_OtherCar == false && Game_Controller_1.Instance.Car_Collide_To_Road == false)
        {
            print("Car Road sathe Bhadakani....yeeeeehh..");

            Game_Controller.Instance.Sounde_Contro_List[5].GetComponent<AudioSource>().Play();

            // Stores the car's z at the moment of impact in Car_Continue_Po.
            Game_Controller_1.Instance.Car_Continue_Po = other.transform.position.z;
            Game_Controller_1.Instance.Car_Collide_To_Road = true;
            Game_Controller.Instance.Starting_counter_End = false;
            Game_Controller.Instance.Sounde_Contro_List[1].GetComponent<AudioSource>().Stop();
            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
            // Children 0, 1, 4 and 6 of the car are hidden; children 2 and 3, used for the alert
            // check, stay active.
            other.transform.GetChild(0).gameObject.SetActive(false);
            other.transform.GetChild(1).gameObject.SetActive(false);
            other.transform.GetChild(4).gameObject.SetActive(false);
            other.transform.GetChild(6).gameObject.SetActive(false);

            // With Car_Speed_Up set, the push and the tilt use larger ranges. Random.Range with
            // int arguments excludes its maximum, so forward force is 13000–15999.
            if (Game_Controller_1.Instance.Car_Speed_Up == true)
            {
                // A car left of x 0 is pushed along its own right and tilted to a negative z
                // angle; a car on the right gets the mirrored push and a positive angle.
                if (other.transform.position.x < 0)
                {
                    other.GetComponent<Rigidbody>().AddForce(other.transform.forward * Random.Range(13000, 16000));
                    other.GetComponent<Rigidbody>().AddForce(other.transform.right * Random.Range(1500, 1700));
                    other.transform.rotation = Quaternion.Euler(other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range(-70, -50));
                }
                else
                {
                    other.GetComponent<Rigidbody>().AddForce(other.transform.forward * Random.Range(13000, 16000));
                    other.GetComponent<Rigidbody>().AddForce(-other.transform.right * Random.Range(1500, 1700));
                    other.transform.rotation = Quaternion.Euler(other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range(50, 70));
                }
            }
            else
            {
                if (other.transform.position.x < 0)
                {
                    other.GetComponent<Rigidbody>().AddForce(other.transform.forward * Random.Range(10000, 12000));
                    other.GetComponent<Rigidbody>().AddForce(other.transform.right * Random.Range(1000, 1200));
                    other.transform.rotation = Quaternion.Euler(other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range(-60, -40));
                }
                else
                {
                    other.GetComponent<Rigidbody>().AddForce(other.transform.forward * Random.Range(10000, 12000));
                    other.GetComponent<Rigidbody>().AddForce(-other.transform.right * Random.Range(1000, 1200));
                    other.transform.rotation = Quaternion.Euler(other.transform.eulerAngles.x, other.transform.eulerAngles.y, Random.Range(40, 60));
                }
            }
            // Destroys the handler component of whichever camera the current mode uses, so that
            // handler no longer runs after the crash.
            if (Game_Controller.Instance.normal_mode == true)
            {
                Destroy(Game_Controller.Instance.Main_Camera.GetComponent<CameraHandler>());
            }
            else
            {
                Destroy(Game_Controller.Instance.Camera2.GetComponent<Camera_Handler_2>());
            }

            // The coroutine is started on this road piece, so it stops if this object is disabled
            // or destroyed before it finishes.
            StartCoroutine(Game_Over.Instance.Open_Continue_Panel());
        }
    }




}
