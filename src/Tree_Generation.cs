using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps two pools of trees beside the road, one for normal mode and one for mist mode. Like the
/// coins, the pool is kept in z order and the rearmost tree goes round to stand past the last one.
/// </summary>
public class Tree_Generation : MonoBehaviour
{
    public static Tree_Generation Instance;
    public GameObject Normal_Tree_Prefabs, Mist_Tree_Prefabs;

    [HideInInspector]
    public List<GameObject> Normal_Trees = new List<GameObject>(), Mist_Trees = new List<GameObject>();

    void Start()
    {
        Instance = this;
        for (int i = 0; i < 10; i++)
        {
            GameObject temp = Instantiate(Normal_Tree_Prefabs);
            temp.SetActive(false);
            Normal_Trees.Add(temp);
            temp = Instantiate(Mist_Tree_Prefabs);
            temp.SetActive(false);
            Mist_Trees.Add(temp);
        }
    }

    public void Tree_Start_position_Normal()
    {
        Tree_Start_position(Normal_Trees, Mist_Trees);
    }

    public void Tree_Start_position_Mist()
    {
        Tree_Start_position(Mist_Trees, Normal_Trees);
    }

    /// <summary>
    /// Shows one pool and hides the other. Trees stand 40 units apart from the car's start at z 60,
    /// on alternate sides of the road.
    /// </summary>
    void Tree_Start_position(List<GameObject> shown, List<GameObject> hidden)
    {
        for (int i = 0; i < hidden.Count; i++)
        {
            hidden[i].SetActive(false);
        }
        for (int i = 0; i < shown.Count; i++)
        {
            shown[i].transform.position = new Vector3(i % 2 == 0 ? -12f : 12f, 0f, 60f + i * 40f);
            shown[i].SetActive(true);
        }
    }

    void Update()
    {
        List<GameObject> trees;
        if (Game_Controller.Instance.normal_mode)
        {
            trees = Normal_Trees;
        }
        else if (Game_Controller.Instance.mist_mode)
        {
            trees = Mist_Trees;
        }
        else
        {
            return;
        }
        if (trees[0].transform.position.z < (Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.position.z - 15))
        {
            GameObject tree = trees[0];
            trees.Remove(tree);
            trees.Add(tree);
            tree.transform.position = new Vector3(-trees[trees.Count - 2].transform.position.x, 0f, trees[trees.Count - 2].transform.position.z + 40f);
        }
    }
}
