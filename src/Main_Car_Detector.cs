/*
 * Makes this car pull aside into another lane when it touches a trigger tagged Detector, once the
 * start countdown has ended. OnTriggerEnter hands the detector's parent to a coroutine and sets
 * Main_Car_detected, which is not cleared here, so later contacts are ignored while it stays true.
 * The coroutine compares x with that parent to pick a target, steps the rigidbody sideways every
 * 0.01 s while easing the yaw, lights one of two child objects for the direction, and finally
 * turns both off and straightens the car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main_Car_Detector : MonoBehaviour
{
    Vector3 Movement = Vector3.zero;
    /// <summary>
    /// Target yaw built up 0.7 degrees per step while turning; reset to zero when the move ends.
    /// </summary>
    Vector3 rotateDir = Vector3.zero;
    public bool Main_Car_detected;

    void Start()
    {
        Main_Car_detected = false;
    }

    //Main Car detect other car true then other car itself gone side and and main car will be cross by other car

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Detector" && Main_Car_detected==false && Game_Controller.Instance.Starting_counter_End)
        {
            StartCoroutine(Other_Car_Give_Side(other.gameObject.transform.parent.gameObject));
            Main_Car_detected=true;
        }
    }

    public IEnumerator Other_Car_Give_Side(GameObject obj)
    {
        // Parent at higher x: from x ≤ -5 move right to 1.75, from x ≤ -1.8 move left to -4.9,
        // from x ≤ 1.75 move left to -1.8. Otherwise: from x ≥ 5.25 move left to -1.8, from x ≥
        // 1.75 move right to 5.2, from x ≥ -1.8 move right to 1.75. Any other position goes
        // straight to the reset at the end.
        if (transform.position.x - obj.transform.position.x < 0)                        
        {
            // Example: at x -5.2 with the parent further right, the car steps right until x
            // reaches 1.75.
            if(transform.position.x<=-5f)
            {
                while(transform.position.x<1.75f)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(2).gameObject.SetActive(true);
                        Movement = new Vector3(9 * Time.fixedDeltaTime, 0, 0);
                    // With a 0.02 fixed step this is 0.18 units per step (0.16 in the 8-speed
                    // branches); each step waits at least 0.01 s.
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + Movement);
                    // Yaw grows only while under 10 degrees, which caps the turn to the right.
                    if (transform.eulerAngles.y < 10)
                    {

                        rotateDir.y = rotateDir.y + 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }
                }
            }
            else if(transform.position.x<=-1.8f)
            {
                while(transform.position.x>-4.9)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(1).gameObject.SetActive(true);
                    Movement = new Vector3(8 * Time.fixedDeltaTime, 0, 0);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position - Movement);
                    // Turning left wraps the yaw to just under 360, so the cap is above 350;
                    // exactly 0 lets the first step begin.
                    if (transform.eulerAngles.y > 350 || transform.eulerAngles.y <= 0)
                    {

                        rotateDir.y = rotateDir.y - 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }

                }
            }
            else if(transform.position.x<=1.75f)
            {
                while(transform.position.x>-1.8f)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(1).gameObject.SetActive(true);
                    Movement = new Vector3(8 * Time.fixedDeltaTime, 0, 0);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position - Movement);
                    if (transform.eulerAngles.y > 350 || transform.eulerAngles.y <= 0)
                    {

                        rotateDir.y = rotateDir.y - 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }
                }
            }
        }
        else
        {
            if (transform.position.x >= 5.25)
            {

                while (transform.position.x>-1.8f)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(1).gameObject.SetActive(true);
                    Movement = new Vector3(9 * Time.fixedDeltaTime, 0, 0);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position - Movement);
                    if (transform.eulerAngles.y > 350 || transform.eulerAngles.y <= 0)
                    {

                        rotateDir.y = rotateDir.y - 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }
                }

            }
            else if (transform.position.x >= 1.75)
            {

                while (transform.position.x<5.2)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(2).gameObject.SetActive(true);
                    Movement = new Vector3(8 * Time.fixedDeltaTime, 0, 0);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + Movement);
                    if (transform.eulerAngles.y < 10)
                    {

                        rotateDir.y = rotateDir.y + 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }
                }
            }
            else if (transform.position.x >= -1.8)
            {
                while (transform.position.x < 1.75)
                {
                    yield return new WaitForSeconds(0.01f);
                    transform.GetChild(2).gameObject.SetActive(true);
                    Movement = new Vector3(8 * Time.fixedDeltaTime, 0, 0);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + Movement);
                    if (transform.eulerAngles.y < 10)
                    {

                        rotateDir.y = rotateDir.y + 0.7f;
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotateDir), Time.fixedDeltaTime * 50);
                    }
                }
            }
        }
        // Runs after any branch, or none: both direction children go off and rotation and
        // rotateDir return to zero.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        rotateDir = Vector3.zero;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
