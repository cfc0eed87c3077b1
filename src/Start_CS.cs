using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start screen helper on the controller object: shows a saved promotion image and fills the
/// achievement panel from the totals the game saves.
/// </summary>
public class Start_CS : MonoBehaviour
{
    public static Start_CS Instance;
    public GameObject Achivement_Panel;
    public Image adImage;

    void Start()
    {
        Instance = this;
        Achivement_Panel.SetActive(false);
        adImage.gameObject.SetActive(false);

        // JsonParsing saves the images as "texture" + i and counts them in "totalcount"; only the
        // files that exist are offered.
        if (PlayerPrefs.GetString("HaveAd") == "1")
        {
            List<string> paths = new List<string>();
            for (int i = 0; i < PlayerPrefs.GetInt("totalcount"); i++)
            {
                string path = Application.persistentDataPath + "/texture" + i;
                if (File.Exists(path))
                {
                    paths.Add(path);
                }
            }
            if (paths.Count > 0)
            {
                Texture2D texture = new Texture2D(480, 800);
                texture.LoadImage(File.ReadAllBytes(paths[Random.Range(0, paths.Count)]));
                adImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0f, 0f));
                adImage.gameObject.SetActive(true);
            }
        }
    }

    public void Close_Offline_Ads()
    {
        adImage.gameObject.SetActive(false);
    }

    public void Manage_Achivement()
    {
        Achivement_Panel.SetActive(true);
        Achivement_Panel.GetComponent<Animator>().Play("Achivement_Anim", -1, 0f);

        // Rows 1-5 are score goals, 6-9 minutes played and 10-13 the bought cars 2 to 5.
        int[] scores = { 10000, 50000, 100000, 500000, 1000000 };
        int[] minutes = { 10, 30, 60, 120 };
        for (int i = 0; i < 13; i++)
        {
            bool reached;
            if (i < 5)
            {
                reached = PlayerPrefs.GetInt("Score") >= scores[i];
            }
            else if (i < 9)
            {
                reached = PlayerPrefs.GetInt("Total_minite") >= minutes[i - 5];
            }
            else
            {
                reached = PlayerPrefs.GetInt("Car_" + (i - 7)) == 1;
            }
            if (reached)
            {
                PlayerPrefs.SetString("achiv_" + (i + 1), "true");
            }
            Achivement_Panel.transform.GetChild(i).GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("achiv_" + (i + 1)) == "true");
        }
    }
}
