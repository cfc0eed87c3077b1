/*
 * Places a magnet pickup on the road ahead of the player's car and runs the timed power-up it
 * grants. Each placement uses a random x from -5 to 4, height 2 and a growing z; the pickup jumps
 * ahead when the car is more than 5 units past it or collects it. A pickup sets Magnet_Get, resets
 * the 15-second timer UI and restarts the countdown coroutine, which clears Magnet_Get when the
 * count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Magnet_CS : MonoBehaviour
{


    /// <summary>
    /// Distance of the current placement; it only grows, so each new spot lies ahead of the last.
    /// </summary>
    [HideInInspector]
    public int z;

    public GameObject magnet_Timer;
    int timer;
    [HideInInspector]
    public bool Magnet_Get;


    public static Magnet_CS Instance;
    void Start()
    {
        Instance=this;
        z = Random.Range(500, 2000);
        timer = 15;
        transform.position = new Vector3(Random.Range(-5, 5), 2f, z);
        magnet_Timer.GetComponent<RectTransform>().anchoredPosition = new Vector2(205, -110);
        magnet_Timer.transform.GetChild(0).GetComponent<Text>().text = timer.ToString();
        Magnet_Get = false;
    }
    void Update()
    {
        transform.GetChild(0).Rotate(Vector3.back * Time.deltaTime * 100);
        // Example: car at z 1200, magnet at 1190; 1190 < 1195, so the magnet moves 1000 to 2999
        // units further on.
        if (transform.position.z < Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z-5f)
        {
            z+=Random.Range(1000,3000);
            transform.position = new Vector3(Random.Range(-5, 5), 2f,z);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Main_Car")
        {
            Magnet_Get = true;
            timer = 15;
            magnet_Timer.SetActive(true);
            magnet_Timer.GetComponent<RectTransform>().anchoredPosition = new Vector2(205, -110);
            magnet_Timer.transform.GetChild(0).GetComponent<Text>().text = timer.ToString();
            z += Random.Range(2000, 4000);
            transform.position = new Vector3(Random.Range(-5, 5), 2f, z);
            // The countdown of an earlier pickup is stopped, so only one runs.
            StopCoroutine("Magnet_Deactive");
            StartCoroutine("Magnet_Deactive");
        }
    }
    /// <summary>
    /// Phase one slides the timer panel left 10 units per step from x 205 to -85, 29 steps; phase
    /// two counts down once a second. Either loop stops once Starting_counter_End is false, and a
    /// collision flag on Game_Controller_1 ends the countdown without clearing Magnet_Get.
    /// </summary>
    public IEnumerator Magnet_Deactive()
    {
        while(magnet_Timer.GetComponent<RectTransform>().anchoredPosition.x>-85 && Game_Controller.Instance.Starting_counter_End)
        {
            yield return new WaitForSeconds(0.01f);
            magnet_Timer.GetComponent<RectTransform>().anchoredPosition = new Vector2(magnet_Timer.GetComponent<RectTransform>().anchoredPosition.x-10, -110);

        }
        while (timer > 0 && Game_Controller.Instance.Starting_counter_End)
        {
            yield return new WaitForSeconds(1f);
            timer--;
            magnet_Timer.transform.GetChild(0).GetComponent<Text>().text = timer.ToString();
            if(timer==0)
            {
                magnet_Timer.SetActive(false);
                Magnet_Get = false;
                break;
            }
            if (Game_Controller_1.Instance.Car_Collide_To_Road || Game_Controller_1.Instance.Car_Collide_To_OtherCar)
            {
                break;
            }
        }
    }
}
