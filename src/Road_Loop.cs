/*
 * Moves a road piece forward by 1070 units each time it falls behind the view while the shared
 * Change_num counter is below 8, and raises the counter on every move. On the move that brings the
 * counter to 8, it activates and places the tunnel and both Track_2 pieces ahead of Track_1[1].
 * Road_3_Loop only starts moving its pieces from a counter of 20 and hides Track_2 again at that
 * point. Like Road_3_Loop, this class also drives the Red_Alert object and ends the run when the
 * main car enters its trigger. All of this depends on Starting_counter_End, which the trigger
 * handler turns off.
 */
using UnityEngine;

public class Road_Loop : MonoBehaviour
{
    /// <summary>
    /// Every instance overwrites this in Start, so it points at the piece whose Start ran last.
    /// </summary>
    public static Road_Loop Instance;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {

        // Nothing moves and the alert is left as it is unless the starting count has ended; a
        // crash clears the flag.
        if (Game_Controller.Instance.Starting_counter_End == true)
        {
            if (Game_Controller.Instance.normal_mode == true)
            {
                // The piece moves once its z plus 100 is at or behind the camera's z. For example,
                // a piece at z 500 moves when the camera reaches z 600, and it lands at z 1570.
                if (gameObject.transform.position.z + 100 <= Game_Controller.Instance.Main_Camera.transform.position.z)
                {
                    // Once the counter reaches 8, pieces with this script stop moving and stay
                    // where they are.
                    if (Game_Controller_1.Instance.Change_num < 8)
                    {
                        Game_Controller_1.Instance.Change_num++;
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070);

                        // Unlike Road_3_Loop, the increment comes first, so this block runs on the
                        // move that takes the counter from 7 to 8.
                        if (Game_Controller_1.Instance.Change_num == 8)
                        {
                            Game_Controller.Instance.Tunnel_1.SetActive(true);
                            Game_Controller.Instance.Track_2[0].SetActive(true);
                            Game_Controller.Instance.Track_2[1].SetActive(true);
                            // Track_1[1] is the anchor for the tunnel, placed 37 ahead of it, and
                            // for Track_2[0], placed 535 ahead. Track_2[1] is placed 535 beyond
                            // Track_2[0]'s new position, so these two lines must stay in this
                            // order. With Track_1[1] at z 2000, the results are 2037, 2535 and
                            // 3070.
                            Game_Controller.Instance.Tunnel_1.transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_1[1].transform.position.z + 37f);
                            Game_Controller.Instance.Track_2[0].transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_1[1].transform.position.z + 535);
                            Game_Controller.Instance.Track_2[1].transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_2[0].transform.position.z + 535);
                        }

                    }
                }


            }
            else if (Game_Controller.Instance.mist_mode == true)
            {
                // Mist mode compares against the current player car with a 75-unit margin instead
                // of the camera.
                if (gameObject.transform.position.z + 75 <= Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z)
                {
                    if (Game_Controller_1.Instance.Change_num < 8)
                    {
                        Game_Controller_1.Instance.Change_num++;
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 1070);

                        // This repeats the normal-mode placement, so any change to the offsets
                        // must be made in both branches.
                        if (Game_Controller_1.Instance.Change_num == 8)
                        {
                            Game_Controller.Instance.Tunnel_1.SetActive(true);
                            Game_Controller.Instance.Track_2[0].SetActive(true);
                            Game_Controller.Instance.Track_2[1].SetActive(true);
                            Game_Controller.Instance.Tunnel_1.transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_1[1].transform.position.z + 37f);
                            Game_Controller.Instance.Track_2[0].transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_1[1].transform.position.z + 535);
                            Game_Controller.Instance.Track_2[1].transform.position = new Vector3(0, 0, Game_Controller.Instance.Track_2[0].transform.position.z + 535);
                        }
                    }
                }

            }

            // The alert is cleared only when child 2 is at x ≥ -5.6 and child 3 is at x ≤ 6;
            // leaving either bound turns it on.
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

            // The car's z at impact is kept in Car_Continue_Po, and clearing Starting_counter_End
            // stops both road scripts' Update work.
            Game_Controller_1.Instance.Car_Continue_Po = other.transform.position.z;
            Game_Controller_1.Instance.Car_Collide_To_Road = true;
            Game_Controller.Instance.Starting_counter_End = false;
            Game_Controller.Instance.Sounde_Contro_List[1].GetComponent<AudioSource>().Stop();
            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
            // Children 2 and 3 are left active because the alert check above reads their
            // positions.
            other.transform.GetChild(0).gameObject.SetActive(false);
            other.transform.GetChild(1).gameObject.SetActive(false);
            other.transform.GetChild(4).gameObject.SetActive(false);
            other.transform.GetChild(6).gameObject.SetActive(false);

            // With Car_Speed_Up set, the push and the tilt use larger ranges. With int arguments
            // the maximum is excluded, so the tilt is -70 to -51 or 50 to 69.
            if (Game_Controller_1.Instance.Car_Speed_Up == true)
            {
                // The sideways push follows the car's own right axis and its sign depends on which
                // side of x 0 the car is on: positive for a car on the left, negative for a car on
                // the right.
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
            // Destroys the handler on the camera that matches the current mode, so it no longer
            // runs after the crash.
            if (Game_Controller.Instance.normal_mode == true)
            {
                Destroy(Game_Controller.Instance.Main_Camera.GetComponent<CameraHandler>());
            }
            else
            {
                Destroy(Game_Controller.Instance.Camera2.GetComponent<Camera_Handler_2>());
            }

            // The coroutine belongs to this road piece, so disabling or destroying the piece stops
            // the panel sequence partway.
            StartCoroutine(Game_Over.Instance.Open_Continue_Panel());
        }
    }




}
