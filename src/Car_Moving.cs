/*
 * Drives the player's car each physics step. FixedUpdate reads sideways device tilt
 * (Input.acceleration.x) for steering and a single held touch for throttle. It moves Car_Speed
 * toward Car_Max_Speed, toward a braking floor or toward Car_Min_Speed, then moves the Rigidbody
 * forward in proportion to that speed. Each step also adds to Distance and Score on
 * Game_Controller_1, switches the engine and brake audio (Sounde_Contro_List indices 3 and 7) and
 * shows or hides the car's first two children. Update mirrors the speed on the speedometer, and
 * the Car_Speed_Increase coroutine raises both speed bounds by 10 about every 20 seconds until
 * Car_Max_Speed reaches 230 or the run stops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Car_Moving: MonoBehaviour
{
    /// <summary>
    /// Static handle to the most recently enabled car; it is reassigned in OnEnable, so after cars
    /// are switched it points at whichever one was enabled last.
    /// </summary>
    public static Car_Moving Instance;

    /// <summary>
    /// Cached in OnEnable and used by FixedUpdate's MovePosition, so the object must carry a
    /// Rigidbody.
    /// </summary>
    Rigidbody Car_Rigidbody;

    /// <summary>
    /// All three speeds share one unit. Car_Speed is shown as-is on the speedometer and halved to
    /// give forward units per second in FixedUpdate. Car_Speed_Increase raises min and max
    /// together, so the gap between them stays constant.
    /// </summary>
    [HideInInspector]
    public float Car_Min_Speed;
    [HideInInspector]
    public float Car_Speed;
    [HideInInspector]
    public float Car_Max_Speed;

    /// <summary>
    /// True once the engine loop (source 3) has been started, so later throttle steps do not call
    /// Play again and restart it. Every branch that stops the engine clears it, so the next
    /// throttle step plays the loop afresh.
    /// </summary>
    [HideInInspector]
    public bool car_sound;

    /// <summary>
    /// Runs each time the car is enabled, not just once, so re-enabling a car also resets its
    /// visuals and its sound flag.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        Car_Rigidbody = GetComponent<Rigidbody>();
        // Children 0 and 1 are shown only while a stationary touch is accelerating the car, so
        // they start hidden.
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        car_sound = false;
    }

    /// <summary>
    /// Target rotation in Euler degrees; only y is ever written, from device tilt.
    /// </summary>
    Vector3 rotateDir = Vector3.zero;
    /// <summary>
    /// Per-step displacement handed to MovePosition. When a single touch is held but not
    /// stationary, no branch rewrites it, so the previous step's value is applied again.
    /// </summary>
    [HideInInspector]
    public Vector3 movement = new Vector3();
    [HideInInspector]
    public Vector3 movement_1 = new Vector3();

    /// <summary>
    /// Per-frame display and audio housekeeping; speed, movement and scoring are handled in
    /// FixedUpdate.
    /// </summary>
    void Update()
    {
        if (Game_Controller.Instance.Starting_counter_End)
        {
            // The int cast truncates, so a speed of 99.9 shows as "99".
            Game_Controller.Instance.Speed_in_Speedometer.GetComponent<Text>().text = ((int)Car_Speed).ToString();
            // The needle angle is 360 minus the speed, in degrees around z, so it turns clockwise
            // one degree per speed unit. Speed 0 gives 360 (the same as 0), and speed 90 gives
            // 270, a quarter turn.
            Game_Controller.Instance.Speed_Kato.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 360 - Car_Speed);
        }


        // Forces child 4 back to world identity rotation every frame, so it does not follow the
        // car's tilt-driven yaw.
        transform.GetChild(4).rotation = Quaternion.Euler(0, 0, 0);

        // While the countdown has not finished or the pause panel is showing, the engine loop is
        // stopped and car_sound is cleared, so the first throttle step after resuming starts the
        // sound again.
        if (!Game_Controller.Instance.Starting_counter_End || Back_Controller.Instance.Pause_Panel.activeSelf)
        {
            car_sound = false;

            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Nothing here runs until Starting_counter_End is true. Cases 0 to 4 each split three ways:
    /// throttle (exactly one touch, not braking), brake (Game_Controller_1.Car_Break), or coasting.
    /// </summary>
    void FixedUpdate()
    {
        if (Game_Controller.Instance.Starting_counter_End)
        {
            // A full 1 g sideways tilt gives a 25 degree yaw target, and 0.5 g gives 12.5 degrees.
            rotateDir.y = Input.acceleration.x * 25;

            // The car index picks the handling. Throttle and coasting step is 0.1, 0.2, 0.3, 0.4
            // or 0.5 per physics step for cases 0 to 4, and the braking step is 0.2, 0.3, 0.3, 0.4
            // or 0.5. The tilt multipliers also differ, and case 4 brakes to 50 instead of 55.
            switch (Game_Controller.Instance.Current_car_index)
            {
                case 0:

                    // Car 0 also refuses throttle while Game_Controller.Is_siren is set. With
                    // Car_Break false, that situation lands in the coasting branch below.
                    if (Input.touchCount == 1 && !Game_Controller_1.Instance.Car_Break && !Game_Controller.Instance.Is_siren)
                    {

                        // Only a held, unmoving touch accelerates; a touch in any other phase
                        // leaves speed and movement as they were.
                        if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            Game_Controller_1.Instance.Distance += 2;
                            Game_Controller_1.Instance.Score += 4;

                            // The check runs before adding, so speed can end up to one step above
                            // Car_Max_Speed. With max 150 and speed 149.95 it becomes 150.05 and
                            // then stops rising.
                            if (Car_Speed <= Car_Max_Speed)
                            {
                                Car_Speed += 0.1f;
                            }

                            Game_Controller_1.Instance.Car_Speed_Up = true;
                            // Forward distance per step is Car_Speed / 2 * fixedDeltaTime, so
                            // speed 100 with a 0.02 s step gives 1 unit per step, or 50 units per
                            // second. The sideways offset is tilt times 0.45 per step and is not
                            // scaled by time.
                            movement = new Vector3(Input.acceleration.x * 0.45f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);

                            gameObject.transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.transform.GetChild(1).gameObject.SetActive(true);

                            // In car 0 the engine sound starts only once the touch is stationary,
                            // and the brake sound (source 7) is stopped at the same moment.
                            if (!car_sound)
                            {
                                car_sound = true;
                                Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Play();
                                Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
                            }
                        }

                    }

                    else if (Game_Controller_1.Instance.Car_Break)
                    {
                        car_sound = false;
                        // car_break_sound_play acts as a one-shot latch. Clearing it here makes
                        // the brake sound play once per brake rather than every physics step, and
                        // it plays again only after the flag is set true again.
                        if (Game_Controller_1.Instance.car_break_sound_play)
                        {
                            Game_Controller_1.Instance.car_break_sound_play = false;
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Play();
                        }
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();

                        // Braking still scores, at half the throttle rate: distance 1 and score 2,
                        // against 2 and 4 while accelerating.
                        Game_Controller_1.Instance.Distance += 1;
                        Game_Controller_1.Instance.Score += 2;

                        // Braking slows by 0.2 per step down to a floor of 55. From 55.1 the speed
                        // drops to 54.9, and the next step snaps it to 55. A speed already below
                        // 55 is raised to 55.
                        if (Car_Speed > 55)
                        {
                            Car_Speed -= 0.2f;
                        }
                        else
                        {
                            Car_Speed = 55;
                        }

                        movement = new Vector3(Input.acceleration.x * 0.3f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    else
                    {
                        car_sound = false;

                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
                        // Coasting counts full distance (2) but only half the throttle score (2
                        // against 4).
                        Game_Controller_1.Instance.Distance += 2;
                        Game_Controller_1.Instance.Score += 2;

                        // Coasting eases speed back to Car_Min_Speed. Above min + 1 it drops by
                        // the step, below min it rises by the step, and inside [min, min + 1] it
                        // snaps to min. With min 60 and step 0.1, 61.05 becomes 60.95 and then
                        // snaps to 60.
                        if (Car_Speed > Car_Min_Speed + 1)
                        {
                            Car_Speed -= 0.1f;
                        }
                        else if (Car_Speed < Car_Min_Speed)
                        {
                            Car_Speed += 0.1f;
                        }
                        else
                        {
                            Car_Speed = Car_Min_Speed;
                        }

                        // Car_Speed_Up is set true only on a stationary throttle step and false
                        // while coasting; the brake branch leaves it unchanged.
                        Game_Controller_1.Instance.Car_Speed_Up = false;

                        movement = new Vector3(Input.acceleration.x * 0.4f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                // Same structure as case 0, with a step of 0.2 and no siren check.
                case 1:

                    if (Input.touchCount == 1 && !Game_Controller_1.Instance.Car_Break)
                    {

                        if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            Game_Controller_1.Instance.Distance += 2;
                            Game_Controller_1.Instance.Score += 4;

                            if (Car_Speed <= Car_Max_Speed)
                            {
                                Car_Speed += 0.2f;
                            }

                            Game_Controller_1.Instance.Car_Speed_Up = true;
                            movement = new Vector3(Input.acceleration.x * 0.5f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);

                            gameObject.transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.transform.GetChild(1).gameObject.SetActive(true);
                        }

                        // Unlike case 0, this check sits outside the stationary test, so any
                        // single touch starts the engine sound, while speed rises only on a
                        // stationary touch. Cases 2 to 4 work the same way.
                        if (!car_sound)
                        {
                            car_sound = true;
                            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Play();
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
                        }
                    }

                    else if (Game_Controller_1.Instance.Car_Break)
                    {
                        car_sound = false;
                        if (Game_Controller_1.Instance.car_break_sound_play)
                        {
                            Game_Controller_1.Instance.car_break_sound_play = false;
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Play();
                        }
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();

                        Game_Controller_1.Instance.Distance += 1;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > 55)
                        {
                            Car_Speed -= 0.3f;
                        }
                        else
                        {
                            Car_Speed = 55;
                        }

                        movement = new Vector3(Input.acceleration.x * 0.3f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    else
                    {
                        car_sound = false;
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
                        Game_Controller_1.Instance.Distance += 2;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > Car_Min_Speed + 1)
                        {
                            Car_Speed -= 0.2f;
                        }
                        else if (Car_Speed < Car_Min_Speed)
                        {
                            Car_Speed += 0.2f;
                        }
                        else
                        {
                            Car_Speed = Car_Min_Speed;
                        }

                        Game_Controller_1.Instance.Car_Speed_Up = false;

                        movement = new Vector3(Input.acceleration.x * 0.45f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                // Step 0.3 for throttle and coasting, and braking is also 0.3 per step.
                case 2:

                    if (Input.touchCount == 1 && !Game_Controller_1.Instance.Car_Break)
                    {

                        if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            Game_Controller_1.Instance.Distance += 2;
                            Game_Controller_1.Instance.Score += 4;

                            if (Car_Speed <= Car_Max_Speed)
                            {
                                Car_Speed += 0.3f;
                            }

                            Game_Controller_1.Instance.Car_Speed_Up = true;
                            movement = new Vector3(Input.acceleration.x * 0.55f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);

                            gameObject.transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.transform.GetChild(1).gameObject.SetActive(true);
                        }

                        if (!car_sound)
                        {
                            car_sound = true;
                            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Play();
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
                        }
                    }

                    else if (Game_Controller_1.Instance.Car_Break)
                    {
                        car_sound = false;
                        if (Game_Controller_1.Instance.car_break_sound_play)
                        {
                            Game_Controller_1.Instance.car_break_sound_play = false;
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Play();
                        }
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();

                        Game_Controller_1.Instance.Distance += 1;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > 55)
                        {
                            Car_Speed -= 0.3f;
                        }
                        else
                        {
                            Car_Speed = 55;
                        }

                        movement = new Vector3(Input.acceleration.x * 0.3f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    else
                    {
                        car_sound = false;
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
                        Game_Controller_1.Instance.Distance += 2;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > Car_Min_Speed + 1)
                        {
                            Car_Speed -= 0.3f;
                        }
                        else if (Car_Speed < Car_Min_Speed)
                        {   
                            Car_Speed += 0.3f;
                        }
                        else
                        {
                            Car_Speed = Car_Min_Speed;
                        }

                        Game_Controller_1.Instance.Car_Speed_Up = false;

                        movement = new Vector3(Input.acceleration.x * 0.5f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                // Step 0.4; the tilt multipliers are 0.58 under throttle, 0.35 braking and 0.55
                // coasting.
                case 3:

                    if (Input.touchCount == 1 && !Game_Controller_1.Instance.Car_Break)
                    {

                        if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            Game_Controller_1.Instance.Distance += 2;
                            Game_Controller_1.Instance.Score += 4;

                            if (Car_Speed <= Car_Max_Speed)
                            {
                                Car_Speed += 0.4f;
                            }

                            Game_Controller_1.Instance.Car_Speed_Up = true;
                            movement = new Vector3(Input.acceleration.x * 0.58f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);

                            gameObject.transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.transform.GetChild(1).gameObject.SetActive(true);
                        }

                        if (!car_sound)
                        {
                            car_sound = true;
                            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Play();
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
                        }
                    }

                    else if (Game_Controller_1.Instance.Car_Break)
                    {
                        car_sound = false;
                        if (Game_Controller_1.Instance.car_break_sound_play)
                        {
                            Game_Controller_1.Instance.car_break_sound_play = false;
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Play();
                        }
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();

                        Game_Controller_1.Instance.Distance += 1;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > 55)
                        {
                            Car_Speed -= 0.4f;
                        }
                        else
                        {
                            Car_Speed = 55;
                        }
                        movement = new Vector3(Input.acceleration.x * 0.35f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    else
                    {
                        car_sound = false;
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
                        Game_Controller_1.Instance.Distance += 2;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > Car_Min_Speed + 1)
                        {
                            Car_Speed -= 0.4f;
                        }
                        else if (Car_Speed < Car_Min_Speed)
                        {
                            Car_Speed += 0.4f;
                        }
                        else
                        {
                            Car_Speed = Car_Min_Speed;
                        }

                        Game_Controller_1.Instance.Car_Speed_Up = false;

                        movement = new Vector3(Input.acceleration.x * 0.55f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                // Step 0.5, the largest of the five cars.
                case 4:

                    if (Input.touchCount == 1 && !Game_Controller_1.Instance.Car_Break)
                    {

                        if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                        {
                            Game_Controller_1.Instance.Distance += 2;
                            Game_Controller_1.Instance.Score += 4;

                            if (Car_Speed <= Car_Max_Speed)
                            {
                                Car_Speed += 0.5f;
                            }

                            Game_Controller_1.Instance.Car_Speed_Up = true;
                            movement = new Vector3(Input.acceleration.x * 0.6f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);

                            gameObject.transform.GetChild(0).gameObject.SetActive(true);
                            gameObject.transform.GetChild(1).gameObject.SetActive(true);
                        }

                        if (!car_sound)
                        {
                            car_sound = true;
                            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Play();
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Stop();
                        }
                    }

                    else if (Game_Controller_1.Instance.Car_Break)
                    {
                        car_sound = false;
                        if (Game_Controller_1.Instance.car_break_sound_play)
                        {
                            Game_Controller_1.Instance.car_break_sound_play = false;
                            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().Play();
                        }
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();

                        Game_Controller_1.Instance.Distance += 1;
                        Game_Controller_1.Instance.Score += 2;

                        // Car 4 brakes down to a lower floor of 50 rather than 55.
                        if (Car_Speed > 50)
                        {
                            Car_Speed -= 0.5f;
                        }
                        else
                        {
                            Car_Speed = 50;
                        }

                        movement = new Vector3(Input.acceleration.x * 0.4f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    else
                    {
                        car_sound = false;
                        Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().Stop();
                        Game_Controller_1.Instance.Distance += 2;
                        Game_Controller_1.Instance.Score += 2;

                        if (Car_Speed > Car_Min_Speed + 1)
                        {
                            Car_Speed -= 0.5f;
                        }
                        else if (Car_Speed < Car_Min_Speed)
                        {
                            Car_Speed += 0.5f;
                        }
                        else
                        {
                            Car_Speed = Car_Min_Speed;
                        }

                        Game_Controller_1.Instance.Car_Speed_Up = false;


                        movement = new Vector3(Input.acceleration.x * 0.58f, 0f, Car_Speed / 2 * Time.fixedDeltaTime);
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    }

                    break;

                // An index outside 0 to 4 only logs a message; movement keeps its last value and
                // is still applied below.
                default:
                    print("Default Case in Car_Moving........");
                    break;
            }

            // Applied after the switch for every index. MovePosition takes the Rigidbody to its
            // current position plus movement.
            Car_Rigidbody.MovePosition(GetComponent<Rigidbody>().position + movement);
            // The interpolation factor fixedDeltaTime * 30 is 0.6 with a 0.02 s step, so each step
            // closes most of the remaining gap to the tilt yaw.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 30);
        }
    }

    /// <summary>
    /// Runs until the run stops. Once it exits it does not restart on its own and must be started
    /// again with StartCoroutine.
    /// </summary>
    public IEnumerator Car_Speed_Increase()
    {
        while (true)
        {
            // 200 waits of 0.1 s make a period of about 20 s of scaled game time; checking after
            // each wait lets the coroutine stop promptly.
            for (int i = 0; i < 200; i++)
            {
                yield return new WaitForSeconds(0.1f);

                // Leaves the wait early once the continue or game-over panel is shown, or while
                // the countdown has not ended.
                if (Game_Over.Instance.Continue_panel.activeSelf || Game_Over.Instance.GameOver_panel.activeSelf || !Game_Controller.Instance.Starting_counter_End)
                {
                    break;
                }
            }

            // Re-tests the same conditions, so an early exit from the wait ends the coroutine
            // instead of raising the bounds.
            if(!Game_Over.Instance.Continue_panel.activeSelf && !Game_Over.Instance.GameOver_panel.activeSelf && Game_Controller.Instance.Starting_counter_End)
            {
                // The bounds rise only while max is under 230: from 200 they go to 210, 220 and
                // 230 and then stay. The loop keeps waiting without changing them. Min rises by
                // the same 10, so the coasting speed climbs too.
                if (Car_Max_Speed < 230)
                {
                    Car_Min_Speed += 10;
                    Car_Max_Speed += 10;
                }
            }
            else
            {
                break;
            }

        }
    }
}
