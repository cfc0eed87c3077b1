/*
 * Keeps a fixed pool of six coins ahead of the player's car and reuses them instead of creating
 * new ones. Coins_List runs from nearest to farthest, because each coin gets a random lane and a
 * random gap beyond the coin before it in the list. In normal or mist mode, Update moves the front
 * coin to the back once it falls more than 15 units behind the car, then places it past the coin
 * now before it. Coin_Rotation does the same when a coin is collected. Coin_Start_position lays
 * out the whole chain; on an empty list, before Start runs, it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coin_Generation: MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run. Coin_Rotation reaches
    /// the coin list through it.
    /// </summary>
    public static Coin_Generation instance;
    public GameObject Coin_Prefabs;

    [HideInInspector]
    public List<GameObject> Coins_List = new List<GameObject>();

    /// <summary>
    /// Creates six active copies of Coin_Prefabs; their positions mean nothing until
    /// Coin_Start_position or a reuse places them.
    /// </summary>
    void Start ()
    {
        instance = this;
        for(int i = 0; i < 6; i++)
        {
            GameObject temp = Instantiate(Coin_Prefabs);
            temp.SetActive(true);
            Coins_List.Add(temp);
        }
	}

    /// <summary>
    /// Coins are placed in index order, so each can be set relative to the one before it. Coin 0 is
    /// measured from its own freshly reset z (the prefab's z), so the chain starts one gap beyond
    /// the prefab.
    /// </summary>
    public void Coin_Start_position()
    {
        for(int i = 0; i < Coins_List.Count; i++)
        {
            Coin_X_Position(i);
        }
    }

	/// <summary>
	/// Reuses at most one coin per frame, and only in normal or mist mode.
	/// </summary>
	void Update ()
    {
        if (Game_Controller.Instance.normal_mode)
        {
            // Reads index 0, so the pool must already be filled. A coin counts as passed once its
            // z is more than 15 units behind the current car's z.
            if (Coins_List[0].transform.position.z < (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z - 15))
            {
                // Add followed by Remove moves the front coin to the back. Remove drops the first
                // match, which is index 0, and leaves the copy at the end, which is then placed
                // past the coin before it.
                Coins_List.Add(Coins_List[0]);
                Coins_List.Remove(Coins_List[0]);
                Coin_X_Position(Coins_List.Count - 1);
            }
        }

        else if (Game_Controller.Instance.mist_mode)
        {
            if (Coins_List[0].transform.position.z < (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z - 15))
            {
                Coins_List.Add(Coins_List[0]);
                Coins_List.Remove(Coins_List[0]);
                Coin_X_Position(Coins_List.Count - 1);
            }
        }

    }

    /// <summary>
    /// Picks a lane, resets the coin to the prefab's height and z, then lets Coin_Z_Position push
    /// it ahead of the coin before it.
    /// </summary>
    public void Coin_X_Position(int current)
    {
        // The int overload of Random.Range excludes its upper bound, so x is 1 to 5, mapping to
        // lanes at x = -5, -3, 0, 3 and 5.
        int x = Random.Range(1, 6);

        switch (x)
        {
            case 1:

                Coins_List[current].transform.position = new Vector3(-5, Coin_Prefabs.transform.position.y, Coin_Prefabs.transform.position.z);
                Coin_Z_Position(current);
                break;

            case 2:
                Coins_List[current].transform.position = new Vector3(-3, Coin_Prefabs.transform.position.y, Coin_Prefabs.transform.position.z);
                Coin_Z_Position(current);
                break;

            case 3:
                Coins_List[current].transform.position = new Vector3(0, Coin_Prefabs.transform.position.y, Coin_Prefabs.transform.position.z);
                Coin_Z_Position(current);
                break;

            case 4:
                Coins_List[current].transform.position = new Vector3(3, Coin_Prefabs.transform.position.y, Coin_Prefabs.transform.position.z);
                Coin_Z_Position(current);
                break;

            case 5:
                Coins_List[current].transform.position = new Vector3(5, Coin_Prefabs.transform.position.y, Coin_Prefabs.transform.position.z);
                Coin_Z_Position(current);
                break;

            default:
                print("Default Case..");
                break;
        }

    }

    /// <summary>
    /// Sets z to the previous list entry's z plus a random gap, then activates the coin.
    /// </summary>
    void Coin_Z_Position(int curr)
    {
        // x is 1 to 19, and the cases weight the gaps: 10 comes up in 6 of 19 cases, 20 in 4, and
        // 30, 50 and 100 in 3 each.
        int x = Random.Range(1, 20);
        // For curr 0 and 1 the reference is index 0, and at index 0 that is the coin itself, so it
        // lands one gap beyond its own current z. For example, curr 5 with coin 4 at z 120 and x =
        // 6 gives z 220.
        int last = curr - 1;

        if(last <= 0)
        {
            last = 0;
        }

        switch (x)
        {
            case 1:

                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;

            case 2:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;

            case 3:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 20);
                break;

            case 4:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 30);
                break;

            case 5:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 30);
                break;

            case 6:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 100);
                break;

            case 7:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 50);
                break;

            case 8:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;

            case 9:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 20);
                break;

            case 10:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 30);
                break;

            case 11:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 20);
                break;

            case 12:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;

            case 13:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 50);
                break;

            case 14:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 50);
                break;

            case 15:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;

            case 16:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 100);
                break;

            case 17:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 20);
                break;

            case 18:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 100);
                break;

            case 19:
                Coins_List[curr].transform.position = new Vector3(Coins_List[curr].transform.position.x, Coin_Prefabs.transform.position.y, Coins_List[last].transform.position.z + 10);
                break;
            default:
                print("Default Case..");
                break;
        }
        // SetActive(true) after placement makes every placed coin visible, whatever its state
        // before.
        Coins_List[curr].SetActive(true);
    }
}
