/*
 * Spins each coin and, while Magnet_CS reports a magnet, pulls nearby coins toward the car. On
 * contact with an object tagged Main_Car it shows a pooled particle, adds 50 coins and hands the
 * coin back to Coin_Generation to be placed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin_Rotation : MonoBehaviour
{
    Vector3 po;

    void Start()
    {
        po = Vector3.zero;
    }

    void Update ()
    {
        gameObject.transform.Rotate(0, Time.deltaTime * 140, 0);

        // Only coins less than 10 units ahead of the car (or already behind it) move, at 30 units
        // per second toward a point 3 units in front of the car at height 1.2.
        if (Magnet_CS.Instance.Magnet_Get)
        {
            if(gameObject.transform.position.z < (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z + 10))
            {
                po = Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position;
                po.y = 1.2f;
                po.z += 3;
                gameObject.transform.position = Vector3.MoveTowards(this.transform.position, po, Time.deltaTime * 30);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Main_Car")
        {
            // Uses the first inactive particle in the pool and deactivates it again after one
            // second; if all are active, no particle is shown.
            for(int i = 0; i < Game_Controller.Instance.Coin_Distroy_Particles.Count; i++)
            {
                if (!Game_Controller.Instance.Coin_Distroy_Particles[i].activeSelf)
                {
                    Game_Controller.Instance.Coin_Distroy_Particles[i].SetActive(true);
                    Vector3 p = gameObject.transform.position;
                    p.y = 1.3f;
                    Game_Controller.Instance.Coin_Distroy_Particles[i].transform.position = p;
                    StartCoroutine(Set_Diactive_Coin_particle(i));
                    break;
                }
            }
            Game_Controller.Instance.Sounde_Contro_List[2].GetComponent<AudioSource>().Play();
            Game_Controller_1.Instance.Plus20.SetActive(true);
            Game_Controller_1.Instance.Plus20.GetComponent<Animator>().Play("Plus_50_Anim", -1, 0f);
            Game_Controller_1.Instance.Coins += 50;
            // Moving the coin to the end before Coin_X_Position makes it the farthest coin, placed
            // past the current last one.
            Coin_Generation.instance.Coins_List.Remove(this.gameObject);
            Coin_Generation.instance.Coins_List.Add(this.gameObject);
            Coin_Generation.instance.Coin_X_Position(Coin_Generation.instance.Coins_List.Count - 1);
        }
    }
    IEnumerator Set_Diactive_Coin_particle(int j)
    {
        yield return new WaitForSeconds(1);
        Game_Controller.Instance.Coin_Distroy_Particles[j].SetActive(false);
    }
}
