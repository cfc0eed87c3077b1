/*
 * Runs the car-selection menu, the country-flag picker, the store and the in-race speed and brake
 * gauges, working through the separate Game_Controller singleton's panels, sound list and car
 * index. Start seeds PlayerPrefs on first launch, restores the saved flag and the music and sound
 * toggles, resets run state and fills a 4×4 sprite table. Each frame, Update grows or drains a
 * four-colour gauge according to Car_Speed_Up, and drains or refills the Break image according to
 * Car_Break, which Break_On and Break_Off set. Button handlers pick a flag, open and close the
 * store, step through cars with Prev and Next, and spend Total_Coin on car unlocks or an extra
 * Siren. Start dereferences Game_Controller.Instance, so that field must already be assigned when
 * this Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game_Controller_1 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so any script that reads it before this object's Start
    /// has run gets null.
    /// </summary>
    public static Game_Controller_1 Instance;
    public GameObject Store_Panel;
    public GameObject Warning_Panel;
    public GameObject Country_Panel;
    public GameObject Plus20;
    /// <summary>
    /// Indexed both by the saved Flag_num and by the numeric name of the clicked flag button, so
    /// list order must match the button names.
    /// </summary>
    public List<Texture> Flag_Sprite_List = new List<Texture>();
    [HideInInspector]
    public int Change_num ;
    [HideInInspector]
    public bool Car_Collide_To_Road;
    [HideInInspector]
    public bool Car_Collide_To_OtherCar;
    [HideInInspector]
    public bool Car_Speed_Up;
    [HideInInspector]
    public bool Car_Break;
    [HideInInspector]
    public float Distance ;
    [HideInInspector]
    public int Score;
    [HideInInspector]
    public int Coins;
    [HideInInspector]
    public float Car_Continue_Po;
    [HideInInspector]
    public bool car_break_sound_play;
    /// <summary>
    /// Column index into Pachhal_Nu that advances by one each frame while speeding up. The loop
    /// variables named i in Start and elsewhere shadow this field and never change it.
    /// </summary>
    int i;
    public Material Flag_Material;
    /// <summary>
    /// Each colour list needs at least two bars. Index 0's width drives the comparisons in Update,
    /// and both bars are resized by the same amount so they stay in step.
    /// </summary>
    public List<GameObject> Blue = new List<GameObject>();
    public List<GameObject> Green = new List<GameObject>();
    public List<GameObject> Yellow = new List<GameObject>();
    public List<GameObject> Red = new List<GameObject>();
    /// <summary>
    /// Row r holds the four frames for Current_car_index r + 1, so car index 0 has no row. The rows
    /// are copied in Start from the four lists below, each of which needs at least four sprites.
    /// </summary>
    public Sprite[,] Pachhal_Nu = new Sprite[4, 4];
    public List<Sprite> Pa6al_Nu_Car2 = new List<Sprite>();
    public List<Sprite> Pa6al_Nu_Car3 = new List<Sprite>();
    public List<Sprite> Pa6al_Nu_Car4 = new List<Sprite>();
    public List<Sprite> Pa6al_Nu_Car5 = new List<Sprite>();

    // Start is called before the first frame update
    void Start()
    {
        // Set before anything else so that handlers called later by UI events can use Instance.
        Instance = this;

        // Entry state: the country picker is shown and the store, warning and Plus20 objects are
        // hidden.
        Country_Panel.SetActive(true);
        Store_Panel.SetActive(false);
        Warning_Panel.SetActive(false);
        Plus20.SetActive(false);

        // A missing "first" key reads as 0, which marks a first launch. Defaults are then written
        // once: 3 Sirens, music and sound on, cars 2–5 locked as 0, and 13 achievements stored as
        // the string "false". Later launches skip this block and keep the saved values.
        if (PlayerPrefs.GetInt("first", 0) == 0)
        {
            PlayerPrefs.SetInt("first", 1);
            PlayerPrefs.SetInt("Flag_num", 0);
            PlayerPrefs.SetInt("Total_minite" , 0);
            PlayerPrefs.SetInt("Score", 0);
            PlayerPrefs.SetInt("High_Score", 0);
            PlayerPrefs.SetInt("Total_Coin", 0);
            PlayerPrefs.SetInt("Siren", 3);
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("volume", 1);
            PlayerPrefs.SetInt("Car_2", 0);
            PlayerPrefs.SetInt("Car_3", 0);
            PlayerPrefs.SetInt("Car_4", 0);
            PlayerPrefs.SetInt("Car_5", 0);
            PlayerPrefs.SetString("achiv_1", "false");
            PlayerPrefs.SetString("achiv_2", "false");
            PlayerPrefs.SetString("achiv_3", "false");
            PlayerPrefs.SetString("achiv_4", "false");
            PlayerPrefs.SetString("achiv_5", "false");
            PlayerPrefs.SetString("achiv_6", "false");
            PlayerPrefs.SetString("achiv_7", "false");
            PlayerPrefs.SetString("achiv_8", "false");
            PlayerPrefs.SetString("achiv_9", "false");
            PlayerPrefs.SetString("achiv_10", "false");
            PlayerPrefs.SetString("achiv_11", "false");
            PlayerPrefs.SetString("achiv_12", "false");
            PlayerPrefs.SetString("achiv_13", "false");
            
        }

        // The texture goes onto a shared material, so every renderer using Flag_Material shows the
        // saved flag. Flag_num must be a valid index into Flag_Sprite_List.
        Flag_Material.SetTexture("_MainTex", Flag_Sprite_List[PlayerPrefs.GetInt("Flag_num")]);

        // The 15 flag buttons are the children of Country_Panel's child 0/0/0. Disabling every
        // Image and then enabling only the saved one leaves a single highlighted choice; the same
        // scheme is used in Country_Select.
        for (int i = 0; i < 15; i++)
        {
            Country_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetComponent<Image>().enabled = false;
        }
        Country_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(PlayerPrefs.GetInt("Flag_num")).GetComponent<Image>().enabled = true;
        
        // Setting Point Button display
        if (PlayerPrefs.GetInt("music") == 0)
        {
            // Music off hides child 0 and shows child 1 of Setting_Panel's first group and mutes
            // this object's AudioSource. Music on does the reverse and sets the volume to 0.8.
            Game_Controller.Instance.Setting_Panel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            Game_Controller.Instance.Setting_Panel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            Game_Controller.Instance.Setting_Panel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            Game_Controller.Instance.Setting_Panel.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            GetComponent<AudioSource>().volume = 0.8f;
        }

        if (PlayerPrefs.GetInt("volume") == 0)
        {
            // Sound off zeroes every entry of Sounde_Contro_List. Sound on restores a fixed volume
            // for entries 0–7, so the list needs at least eight entries, and any entries after 7
            // keep whatever volume they already had.
            Game_Controller.Instance.Setting_Panel.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            Game_Controller.Instance.Setting_Panel.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            for (int i = 0; i < Game_Controller.Instance.Sounde_Contro_List.Count; i++)
            {
                Game_Controller.Instance.Sounde_Contro_List[i].GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            Game_Controller.Instance.Setting_Panel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            Game_Controller.Instance.Setting_Panel.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().volume = 1f;
            Game_Controller.Instance.Sounde_Contro_List[1].GetComponent<AudioSource>().volume = 0.2f;
            Game_Controller.Instance.Sounde_Contro_List[2].GetComponent<AudioSource>().volume = 0.5f;
            Game_Controller.Instance.Sounde_Contro_List[3].GetComponent<AudioSource>().volume = 0.15f;
            Game_Controller.Instance.Sounde_Contro_List[4].GetComponent<AudioSource>().volume = 0.35f;
            Game_Controller.Instance.Sounde_Contro_List[5].GetComponent<AudioSource>().volume = 1f;
            Game_Controller.Instance.Sounde_Contro_List[6].GetComponent<AudioSource>().volume = 1f;
            Game_Controller.Instance.Sounde_Contro_List[7].GetComponent<AudioSource>().volume = 1f;
        }

        // Clears run state so that a scene reload starts with no collision, speed-up or brake
        // flags and zero distance and score.
        Change_num = 0;
        Car_Collide_To_Road = false;
        Car_Collide_To_OtherCar = false;
        Car_Speed_Up = false;
        Car_Break = false;
        Distance = 0;
        Score = 0;
        i = 0;
        // Every bar starts at width 50 and height 90. Width 50 is the floor at which the drain
        // branch in Update stops, and 270 is the ceiling for filling.
        for (int i = 0; i < 2; i++)
        {
            Blue[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50, 90);
            Green[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50, 90);
            Yellow[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50, 90);
            Red[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50, 90);
        }

        // Copies each car's four frames into one 2-D table, so Update can select frames by car
        // index and frame number without branching.
        for (int i = 0; i < 4; i++)
        {
            Pachhal_Nu[0, i] = Pa6al_Nu_Car2[i];
        }
        for (int i = 0; i < 4; i++)
        {
            Pachhal_Nu[1, i] = Pa6al_Nu_Car3[i];
        }
        for (int i = 0; i < 4; i++)
        {
            Pachhal_Nu[2, i] = Pa6al_Nu_Car4[i];
        }
        for (int i = 0; i < 4; i++)
        {
            Pachhal_Nu[3, i] = Pa6al_Nu_Car5[i];
        }

    }

    // Update is called once per frame
    void Update()
    {
        // The gauge does nothing until the starting countdown reports that it has ended.
        if (Game_Controller.Instance.Starting_counter_End)
        {

            if (Car_Speed_Up)
            {

                // Fills one colour at a time, from Blue to Green to Yellow to Red, moving on only
                // when the current colour's width reaches 270. The rates are 50, 50, 45 and 40 per
                // second, so from 50 the colours take about 4.4, 4.4, 4.9 and 5.5 s, roughly 19 s
                // for a full gauge. The check runs before the addition, so a bar can end slightly
                // above 270; for example, 269 + 0.05 × 50 = 271.5.
                if (Blue[0].GetComponent<RectTransform>().rect.width<270)
                {
                    Blue[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Blue[0].GetComponent<RectTransform>().rect.width + Time.deltaTime * 50, 90);
                    Blue[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Blue[1].GetComponent<RectTransform>().rect.width + Time.deltaTime * 50, 90);
                }
                else if (Green[0].GetComponent<RectTransform>().rect.width < 270)
                {
                    Green[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Green[0].GetComponent<RectTransform>().rect.width + Time.deltaTime * 50, 90);
                    Green[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Green[1].GetComponent<RectTransform>().rect.width + Time.deltaTime * 50, 90);
                }
                else if (Yellow[0].GetComponent<RectTransform>().rect.width < 270)
                {
                    Yellow[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Yellow[0].GetComponent<RectTransform>().rect.width + Time.deltaTime * 45, 90);
                    Yellow[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Yellow[1].GetComponent<RectTransform>().rect.width + Time.deltaTime * 45, 90);
                }
                else if (Red[0].GetComponent<RectTransform>().rect.width < 270)
                {
                    Red[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Red[0].GetComponent<RectTransform>().rect.width + Time.deltaTime * 40, 90);
                    Red[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Red[1].GetComponent<RectTransform>().rect.width + Time.deltaTime * 40, 90);
                }

                // Index 0 is skipped because Pachhal_Nu has no row for it. For car index 2, both
                // child SpriteRenderers of the current player car show row 1, and the frame column
                // advances once per frame, so the animation speed follows the frame rate.
                if (i< 4 && Game_Controller.Instance.Current_car_index > 0)
                {
                    Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Pachhal_Nu[Game_Controller.Instance.Current_car_index - 1, i];
                    Game_Controller.Instance.Players_Car_list[Game_Controller.Instance.Current_car_index].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = Pachhal_Nu[Game_Controller.Instance.Current_car_index - 1, i];
                    i++;
                    // Wraps 0→1→2→3→0 so the four frames loop.
                    if (i >= 4)
                    {
                        i = 0;
                    }
                }

            }
            else 
            {
                
                // When Car_Speed_Up is false, the gauge drains in the reverse order, red
                // first, at 120 per second. That takes about 220 / 120 ≈ 1.8 s per bar back down
                // to 50.
                if (Red[0].GetComponent<RectTransform>().rect.width > 50)
                {
                    // The width test comes before the subtraction, so on the last frame a bar can
                    // end a little below 50.
                    Red[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Red[0].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                    Red[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Red[1].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                }
                else if(Yellow[0].GetComponent<RectTransform>().rect.width > 50)
                {
                    Yellow[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Yellow[0].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                    Yellow[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Yellow[1].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                }
                else if (Green[0].GetComponent<RectTransform>().rect.width > 50)
                {
                    Green[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Green[0].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                    Green[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Green[1].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                }
                else if (Blue[0].GetComponent<RectTransform>().rect.width > 50)
                {
                    Blue[0].GetComponent<RectTransform>().sizeDelta = new Vector2(Blue[0].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                    Blue[1].GetComponent<RectTransform>().sizeDelta = new Vector2(Blue[1].GetComponent<RectTransform>().rect.width - Time.deltaTime * 120, 90);
                }

            }

        }

        // The brake drains only while it is held, its fill is above 0, the Break object is active
        // and the countdown has ended. Break shrinks to 65×100 as a pressed look, which Break_Off
        // undoes with 70×110.
        if (Car_Break == true && Game_Controller.Instance.Break.GetComponent<Image>().fillAmount > 0 && Game_Controller.Instance.Break.activeSelf == true && Game_Controller.Instance.Starting_counter_End == true)
        {
            Game_Controller.Instance.Break.GetComponent<RectTransform>().sizeDelta = new Vector2(65, 100);
            // The main image and its first child move in opposite directions at 0.7 per second, so
            // they mirror each other. A full brake empties in about 1 / 0.7 ≈ 1.4 s of holding,
            // and Unity clamps fillAmount to the range 0–1.
            Game_Controller.Instance.Break.GetComponent<Image>().fillAmount -= Time.deltaTime * 0.7f;
            Game_Controller.Instance.Break.transform.GetChild(0).GetComponent<Image>().fillAmount += Time.deltaTime * 0.7f;

            if(Game_Controller.Instance.Break.GetComponent<Image>().fillAmount <= 0)
            {
                // When the fill runs out, the button is hidden and the flag is cleared, so the
                // brake cannot stay on past its fill.
                Game_Controller.Instance.Break.SetActive(false);
                Car_Break = false;
            }
        }
        else if(Car_Break == false && Game_Controller.Instance.Break.GetComponent<Image>().fillAmount < 1)
        {
            // stoper logic
            Game_Controller.Instance.Break.GetComponent<Image>().fillAmount += Time.deltaTime * 0.7f;
            // This refill does not check activeSelf or the countdown, so the fill recovers at the
            // same 0.7 per second even while Break is hidden or before the race starts.
            Game_Controller.Instance.Break.transform.GetChild(0).GetComponent<Image>().fillAmount -= Time.deltaTime * 0.7f;
        }
    }

    public void Break_On()
    {
        // Also raises car_break_sound_play; Break_Off does not clear it.
        car_break_sound_play = true;
        Car_Break = true;
    }

    public void Break_Off()
    {
        Car_Break = false;
        // Restores the size that the draining branch in Update sets to 65×100. The refill starts
        // in Update on the next frame because Car_Break is now false.
        Game_Controller.Instance.Break.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 110);
    }

    public void Country_Select(GameObject Obj)
    {
        // Obj must be one of the flag buttons, and its name must be an integer because int.Parse
        // throws on anything else. A button named "3" saves Flag_num 3 and applies
        // Flag_Sprite_List[3] straight away, so closing the panel needs no extra save.
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        for (int i = 0; i < 15 ;i ++)
        {
            Country_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetComponent<Image>().enabled = false;
        }
        Obj.GetComponent<Image>().enabled = true;
        int flag_index = int.Parse(Obj.name);
        PlayerPrefs.SetInt("Flag_num", flag_index);
        Flag_Material.SetTexture("_MainTex", Flag_Sprite_List[flag_index]);
    }

    public void Close_Country_Panel()
    {
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        // Only hides the picker; the choice was already saved by Country_Select.
        Country_Panel.SetActive(false);
    }



    // Buy Panel 
    public void Open_Store()
    {
        // Animator.Play with layer -1 and normalized time 0 restarts Store_Anim from its first
        // frame even if the panel was already open. The warning panel is hidden through Instance,
        // which is this object once Start has run.
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Store_Panel.SetActive(true);
        Instance.Warning_Panel.SetActive(false);
        Store_Panel.GetComponent<Animator>().Play("Store_Anim" , -1 , 0);
    }

    public void Close_Store()
    {
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        // The reverse clip plays first, and deactivation waits in the coroutine so the panel stays
        // visible while the clip runs.
        Store_Panel.GetComponent<Animator>().Play("Store_Rev_Anim", -1, 0);
        StartCoroutine(Close_Store_1());
        
    }

    IEnumerator Close_Store_1()
    {
        // The panel is turned off after a fixed 0.25 s. A longer Store_Rev_Anim would be cut
        // short, and the coroutine stops if this object is disabled first.
        yield return new WaitForSeconds(.25f);
        Store_Panel.SetActive(false);
    }

    public void Prev()
    {
        // Stage_Panel child (index + 1) is the per-car stage element. Children 11 and 12 are shown
        // together for a locked car, with child 11's Text holding the price. Child 6 is hidden at
        // the first car and child 7 at the last.
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Warning_Panel.SetActive(false);
        if (Game_Controller.Instance.Current_car_index > 0)
        {
            // Moves Current_car_index and Prev_Car_index down together while swapping the visible
            // display car and stage child. Stepping back always re-shows child 7, since the index
            // is no longer the last one.
            Game_Controller.Instance.Display_Cars_list[Game_Controller.Instance.Current_car_index].SetActive(false);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(Game_Controller.Instance.Current_car_index + 1).gameObject.SetActive(false);
            Game_Controller.Instance.Current_car_index--;
            Game_Controller.Instance.Prev_Car_index--;
            Game_Controller.Instance.Display_Cars_list[Game_Controller.Instance.Current_car_index].SetActive(true);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(Game_Controller.Instance.Current_car_index + 1).gameObject.SetActive(true);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(7).gameObject.SetActive(true);
            // After the decrement the index is between 0 and 3. Cases 1–3 refresh the lock
            // display, and index 0 is handled after the switch.
            switch (Game_Controller.Instance.Current_car_index)
            {
                case 1:
                    // car 2 locked or not 
                    if (PlayerPrefs.GetInt("Car_2") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        // Each shown price equals the coin threshold checked in Buy_Car for the
                        // same index.
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "100000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;

                case 2:
                    // car 3 locked or not 
                    if (PlayerPrefs.GetInt("Car_3") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "500000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    // car 4 locked or not 
                    if (PlayerPrefs.GetInt("Car_4") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "1200000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;


            }
        }

        // Check if 1st car selection then disable the previouw btn 
        if (Game_Controller.Instance.Current_car_index == 0)
        {
            // Locked cars ( by price ) 
            Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
            // Car index 0 is never locked, so the price text and its companion are hidden before
            // child 6 is turned off.
            Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);

            Game_Controller.Instance.Stage_Panel.transform.GetChild(6).gameObject.SetActive(false);
        }
    }

    public void Next()
    {
        // Mirrors Prev: the index is capped at 4, and stepping forward re-shows child 6. Cases 1–3
        // refresh the lock display here, and index 4 is handled below.
        Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Warning_Panel.SetActive(false);
        if (Game_Controller.Instance.Current_car_index < 4)
        {
            Game_Controller.Instance.Display_Cars_list[Game_Controller.Instance.Current_car_index].SetActive(false);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(Game_Controller.Instance.Current_car_index + 1).gameObject.SetActive(false);
            Game_Controller.Instance.Current_car_index++;
            Game_Controller.Instance.Prev_Car_index++;
            Game_Controller.Instance.Display_Cars_list[Game_Controller.Instance.Current_car_index].SetActive(true);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(Game_Controller.Instance.Current_car_index + 1).gameObject.SetActive(true);
            // Re-shows child 6 because after a forward step the index is at least 1.
            Game_Controller.Instance.Stage_Panel.transform.GetChild(6).gameObject.SetActive(true);
            switch (Game_Controller.Instance.Current_car_index)
            {
                case 1:
                    // car 2 locked or not 
                    if (PlayerPrefs.GetInt("Car_2") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "100000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                 
                case 2:
                    // car 3 locked or not 
                    if (PlayerPrefs.GetInt("Car_3") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "500000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    // car 4 locked or not 
                    if (PlayerPrefs.GetInt("Car_4") == 0)
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "1200000";
                    }
                    else
                    {
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;

            }
        }

        // Check if last car selection then disable the next btn 
        if (Game_Controller.Instance.Current_car_index == 4)
        {
            // car 5 locked or not 
            if (PlayerPrefs.GetInt("Car_5") == 0)
            {
                // Runs whenever the index is 4, including a press while already at the last car,
                // so the lock display and the hidden child 7 are refreshed even though the index
                // did not move.
                Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                Game_Controller.Instance.Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "2000000";
            }
            else
            {
                Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
            }
            Game_Controller.Instance.Stage_Panel.transform.GetChild(7).gameObject.SetActive(false);
        }


    }

    // Buy Stuff in the game
    public void Buy_Car()
    {
        // Each case checks the price for Current_car_index. If there are enough coins, it plays
        // the click, sets that car's flag to 1, subtracts the price and hides the lock display;
        // otherwise it opens the store. For example, 150000 coins at index 1 leaves 50000. Index 0
        // matches no case, so nothing happens and no sound plays.
        switch (Game_Controller.Instance.Current_car_index)
        {
            case 1:
                // car 2 ce7
                if (PlayerPrefs.GetInt("Total_Coin") >= 100000)
                { // khod le flouss
                    Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
                    PlayerPrefs.SetInt("Car_2", 1);
                    PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") - 100000);
                    // Refreshes the coin counter under Stage_Panel's child 0/0/0 from the value
                    // just saved, so the text matches PlayerPrefs.
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin").ToString();
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                }
                else
                    Open_Store();
                break;

            case 2:
                // car 3 ce7
                if (PlayerPrefs.GetInt("Total_Coin") >= 500000)
                { // khod le flouss
                    Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
                    PlayerPrefs.SetInt("Car_3", 1);
                    PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") - 500000);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin").ToString();
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                }
                else
                    Open_Store();
                break;

            case 3:
                // car 4 ce7
                if (PlayerPrefs.GetInt("Total_Coin") >= 1200000)
                { // khod le flouss
                    Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
                    PlayerPrefs.SetInt("Car_4", 1);
                    PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") - 1200000);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin").ToString();
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                }
                else
                    Open_Store();
                break;

            case 4:
                // car 5 ce7
                if (PlayerPrefs.GetInt("Total_Coin") >= 2000000)
                { // khod le flouss
                    Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
                    PlayerPrefs.SetInt("Car_5", 1);
                    PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") - 2000000);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin").ToString();
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                    Game_Controller.Instance.Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                }
                else
                    Open_Store();
                break;
        }
    }
    // Add Plus 
    public void Add_Siren_F()
    {
        // The warning panel is hidden whether or not the purchase succeeds.
        Warning_Panel.SetActive(false);
        // A Siren costs 4000 coins. For example, 10000 coins and 3 Sirens become 6000 coins and 4
        // Sirens, and the coin counter, the stage Siren label and Siren_Count are all refreshed.
        // With fewer coins, the store opens instead.
        if (PlayerPrefs.GetInt("Total_Coin") >= 4000)
        {
            Game_Controller.Instance.Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
            PlayerPrefs.SetInt("Total_Coin", PlayerPrefs.GetInt("Total_Coin") - 4000);
            PlayerPrefs.SetInt("Siren", PlayerPrefs.GetInt("Siren") + 1);
            Game_Controller.Instance.Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin").ToString();
            Game_Controller.Instance.Stage_Panel.transform.GetChild(9).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Siren").ToString();
            Game_Controller.Instance.Siren_Count.GetComponent<Text>().text = PlayerPrefs.GetInt("Siren").ToString();
        }
        else
            Open_Store();
    }

}
