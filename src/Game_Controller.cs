/*
 * Runs the menus of a Unity racing game and the start of each run. Start shows the start panel,
 * clones the gates, tunnels, traffic cars and coin particles, and places the traffic. Button
 * handlers then move the player from the start panel to the stage (car choice) panel, the level
 * mode panel and finally gameplay. Normal_Mode or Mist_Mode picks the camera and sky,
 * Ready_For_Game_Start resets the run, and Starting_Counter counts down, opens the gates, releases
 * physics and sets Starting_counter_End, after which Update refreshes the HUD each frame. The
 * siren power-up is spent through Start_Siren and drains in Siren, with state shared through
 * static Instance fields of this and other scripts and through PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Game_Controller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts that read it before this Start has run see null.
    /// </summary>
    public static Game_Controller Instance;

    public GameObject Main_Camera, Camera2, Stage_Camera, Start_Panel, Stage_Panel, Help_Panel, Setting_Panel, Level_Mode_panel, Night_Sky, Game_Play_Design, Speedometer , Speed_in_Speedometer , Speed_Kato, Red_Alert;
    public Text Starting_Counter_T;
    public GameObject Break , Siren_R, Siren_B ,Siren_Count;
    [HideInInspector]
    public GameObject Tunnel_1, Tunnel_2;
    /// <summary>
    /// PreviousCar holds the last placed traffic car so the next one can be spaced ahead of it;
    /// CurrentCar holds each fresh clone in Start.
    /// </summary>
    private GameObject PreviousCar, CurrentCar;

    public GameObject Coin_particle_prefabs;

    [HideInInspector]
    public GameObject Gate1, Gate2;
    [HideInInspector]
    public bool Down, normal_mode,mist_mode, Starting_counter_End;
    [HideInInspector]
    public int Current_car_index, Prev_Car_index;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public string m, s;
    [HideInInspector]
    public float seconds;
    [HideInInspector]
    public bool siren_Get , Is_siren;

    /// <summary>
    /// These lists are read at fixed indices. Button_List needs six entries, Sounde_Contro_List
    /// eight, Gates and Tunnels two, each Track list two, and the display and player car lists
    /// five.
    /// </summary>
    public List<GameObject> Button_List = new List<GameObject>(),
        Sounde_Contro_List = new List<GameObject>(),
        Display_Cars_list = new List<GameObject>(),
        Players_Car_list = new List<GameObject>(),
        Siren_List = new List<GameObject>(),
        Gates = new List<GameObject>(),
        Tunnels = new List<GameObject>(),
        Track_1 = new List<GameObject>(),
        Track_2 = new List<GameObject>(),
        Track_3 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> Other_cars = new List<GameObject>(), Other_cars_1 = new List<GameObject>();
    /// <summary>
    /// Lane x positions. Random.Range(0, 4) on ints gives 0 to 3, so at least four entries are
    /// needed.
    /// </summary>
    public List<float> Other_car_X_position = new List<float>();
    public List<GameObject> Coin_Distroy_Particles = new List<GameObject>();
    /// <summary>
    /// Read by Current_car_index in Ready_For_Game_Start, so both lists need an entry per car.
    /// </summary>
    public List<int> Cars_Min_Speed_list = new List<int>() , Cars_Max_Speed_list = new List<int>();
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        Start_Panel.SetActive(true);
        // Child 1 at zero scale marks that the home animation has not played yet; Open_Start reads
        // this scale to decide between playing the animation and starting the game.
        Start_Panel.transform.GetChild(1).localScale = new Vector3(0f, 0f, 0f);
        Stage_Panel.SetActive(false);
        Help_Panel.SetActive(false);
        Setting_Panel.SetActive(false);
        Level_Mode_panel.SetActive(false);
        Night_Sky.SetActive(false);
        Game_Play_Design.SetActive(false);
        Red_Alert.SetActive(false);
        Starting_Counter_T.gameObject.SetActive(false);
        Siren_B.SetActive(false);
        Down = false;
        normal_mode = false;
        mist_mode = false;
        Starting_counter_End = false;
        siren_Get = false;
        Is_siren = false;
        Current_car_index = 0;
        Prev_Car_index = 0;
        // The gates and tunnels are cloned at their prefabs' own positions. Later code moves the
        // clones, not the list entries.
        Gate1 = Instantiate(Gates[0], Gates[0].transform.position, Gates[0].transform.rotation);
        Gate2 = Instantiate(Gates[1], Gates[1].transform.position, Gates[1].transform.rotation);
        Tunnel_1 = Instantiate(Tunnels[0], Tunnels[0].transform.position, Tunnels[0].transform.rotation);
        Tunnel_2 = Instantiate(Tunnels[1], Tunnels[1].transform.position, Tunnels[1].transform.rotation);
        // The loop has a fixed count of five, matching the five cars.
        for (int i = 0; i < 5; i++)
        {
            Display_Cars_list[i].SetActive(false);
            Players_Car_list[i].SetActive(false);
        }

        for (int i = 0; i <Other_cars.Count; i++)
        {
            CurrentCar = Instantiate(Other_cars[i]);
            Other_cars_1.Add(CurrentCar);
            // The track pieces are set only for i of 0 and 1. With fewer than two traffic prefabs,
            // some track pieces keep whatever state the scene gave them.
            if (i < 2)
            {
                Track_1[i].SetActive(true);
                Track_2[i].SetActive(false);
                Track_3[i].SetActive(false);
            }
        }
        // Runs after the cloning loop because it walks Other_cars_1.
        Traffic_object_Start_position();

        // Four pooled particle clones are appended to whatever the Inspector list already holds.
        for (int i = 0; i < 4; i++)
        {
            Coin_Distroy_Particles.Add(Instantiate(Coin_particle_prefabs));
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer and HUD only update once the countdown has finished.
        if (Starting_counter_End)
        {
            timer += Time.deltaTime;
            // The minutes and seconds come from the time rounded to hundredths, so 59.996 shows
            // as 1:00:00, not as 60 in the seconds place.
            float rounded = Mathf.RoundToInt(timer * 100) / 100f;
            // For example, rounded = 75.46 gives (int)75.46 = 75 and 75 / 60 = 1, so m = "1".
            m = ((int)rounded / 60).ToString();
            s = (rounded % 60).ToString("f2");

            seconds = float.Parse(s);

            // Score and Distance come from Game_Controller_1. Distance is cut to an integer for
            // display.
            Game_Play_Design.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = Game_Controller_1.Instance.Score.ToString();
            Game_Play_Design.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = ((int)Game_Controller_1.Instance.Distance).ToString();
            // The time string is built from the "f2" text of the seconds. For example, timer =
            // 75.456 gives m = "1", s = "15.46" and seconds = 15.46, so the HUD shows 1:15:46. The
            // float.Parse of s follows the current culture, so the text from ToString and the
            // parse must use the same decimal separator.
            Game_Play_Design.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = string.Format("{0:0}:{1:00}:{2:00}",int.Parse(m),(int)seconds, Mathf.RoundToInt((seconds - (int)seconds) * 100));
        }
        
    }
    /// <summary>
    /// Lays the traffic out as a chain along z. The first car lands at z = 60 + 100..149, and each
    /// later car lands 15..99 past the previous one (int Random.Range excludes the max). For
    /// example, with a first car at 180 and a gap of 40, the second sits at 220. Each car gets a
    /// random lane from the first four x positions and a zero rotation. It is then made a kinematic
    /// trigger, with Y position and X/Z rotation frozen, until Starting_Counter turns physics back
    /// on.
    /// </summary>
    public void Traffic_object_Start_position()
    {

        for (int i = 0; i < Other_cars_1.Count; i++)
        {

            // Children 1 and 2 of every traffic car are switched off on each reset.
            Other_cars_1[i].transform.GetChild(1).gameObject.SetActive(false);
            Other_cars_1[i].transform.GetChild(2).gameObject.SetActive(false);

            if (i > 0)
            {
                // PreviousCar still holds car i - 1 from the last pass, which is why this branch
                // needs i > 0.
                Other_cars_1[i].transform.position = new Vector3(Other_car_X_position[Random.Range(0, 4)], 0f, PreviousCar.transform.position.z + Random.Range(15, 100));
                Other_cars_1[i].transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else
            {
                Other_cars_1[i].transform.position = new Vector3(Other_car_X_position[Random.Range(0, 4)], 0f, 60f+Random.Range(100,150));
                Other_cars_1[i].transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            PreviousCar = Other_cars_1[i];
            // Making the car kinematic lets setup place cars without physics pushing them.
            // Starting_Counter later clears isKinematic, but isTrigger stays true.
            PreviousCar.GetComponent<BoxCollider>().isTrigger = true;
            PreviousCar.GetComponent<Rigidbody>().isKinematic = true;
            PreviousCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }
    }
    /// <summary>
    /// Works in two steps. The first tap (child 1 at zero scale, and the country and exit panels
    /// closed) lights button 0 and plays Home_Anim, which stop_Anim freezes after 0.7 s. Once the
    /// animation leaves child 1 at this object's own scale, the next tap closes settings and calls
    /// Start_Game. At any other scale, the tap only plays the click sound.
    /// </summary>
    public void Open_Start()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        if (Start_Panel.transform.GetChild(1).localScale == gameObject.transform.localScale)
        {
            if (Setting_Panel.activeSelf)
            {

                Setting_Panel.SetActive(false);
            }
            Start_Game();
        }
        else if (Start_Panel.transform.GetChild(1).localScale.x==0f&&!Game_Controller_1.Instance.Country_Panel.activeSelf && !Back_Controller.Instance.Exit_Panel.activeSelf)
        {
            Button_List[0].transform.GetChild(0).gameObject.SetActive(true);
            Button_List[0].transform.GetChild(1).gameObject.SetActive(true);
            Start_Panel.GetComponent<Animator>().enabled = true;
            Start_Panel.GetComponent<Animator>().Play("Home_Anim", -1, 0f);
            StartCoroutine(stop_Anim());
        }
    }
    /// <summary>
    /// Turning the animator off freezes the panel at its end pose, so child 1 keeps the scale that
    /// Open_Start later compares.
    /// </summary>
    IEnumerator stop_Anim()
    {
        yield return new WaitForSeconds(0.7f);
        Start_Panel.GetComponent<Animator>().enabled = false;
    }
    /// <summary>
    /// All six press handlers follow the same pattern. Each sets Down, closes settings (except
    /// Setting_Down), turns off both children of all six buttons, and then turns on child 0 of its
    /// own button. The loop needs six entries in Button_List.
    /// </summary>
    public void Start_Game_Down()
    {
        Down = true;
        if (Setting_Panel.activeSelf)
        {

            Setting_Panel.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }

        Button_List[0].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Same pattern, highlighting button 1.
    /// </summary>
    public void Achivement_Down()
    {
        Down = true;
        if (Setting_Panel.activeSelf)
        {

            Setting_Panel.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        Button_List[1].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Same pattern, highlighting button 2.
    /// </summary>
    public void Help_Down()
    {
        Down = true;
        if (Setting_Panel.activeSelf)
        {

            Setting_Panel.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        Button_List[2].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Leaves the settings panel alone, since Settings toggles it on the release.
    /// </summary>
    public void Setting_Down()
    {
        Down = true;
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        Button_List[3].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Same pattern, highlighting button 4.
    /// </summary>
    public void More_Game_Down()
    {
        Down = true;
        if (Setting_Panel.activeSelf)
        {

            Setting_Panel.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        Button_List[4].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Same pattern, highlighting button 5.
    /// </summary>
    public void Leader_Board_Down()
    {
        Down = true;
        if (Setting_Panel.activeSelf)
        {

            Setting_Panel.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            Button_List[i].transform.GetChild(0).gameObject.SetActive(false);
            Button_List[i].transform.GetChild(1).gameObject.SetActive(false);
        }
        Button_List[5].transform.GetChild(0).gameObject.SetActive(true);

    }
    /// <summary>
    /// Does nothing while the settings or exit panel is open. Otherwise it restores the last chosen
    /// car, swaps the start panel and Camera2 for the stage panel and stage camera, and shows that
    /// car's model and stage child (index + 1). It then fills in the coin and siren counts and sets
    /// up the per-car children and the layout for the screen shape.
    /// </summary>
    public void Start_Game()
    {
        if (!Setting_Panel.activeSelf && !Back_Controller.Instance.Exit_Panel.activeSelf)
        {
            Current_car_index = Prev_Car_index;
            Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
            Down = false;
            Start_Panel.GetComponent<Animator>().enabled = false;
            GetComponent<Start_CS>().enabled = false;
            Start_Panel.SetActive(false);
            Camera2.SetActive(false);
            Stage_Panel.SetActive(true);
            Stage_Camera.SetActive(true);
            Display_Cars_list[Current_car_index].SetActive(true);
            Stage_Panel.transform.GetChild(Current_car_index + 1).gameObject.SetActive(true);

            Stage_Panel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Total_Coin", 0).ToString();
            // With no saved key, the siren count shows 3.
            Stage_Panel.transform.GetChild(9).GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetInt("Siren", 3).ToString();
            // Children 6 and 7 hide at the ends: car 0 hides 6, car 4 hides 7, and the middle cars
            // show both. Children 11 and 12 show only while that car's "Car_n" key is 0, with 11
            // set to a fixed number per car. Play_Game reads child 12 to block play.
            switch (Current_car_index)
            {
                case 0:
                    Stage_Panel.transform.GetChild(6).gameObject.SetActive(false);
                    Stage_Panel.transform.GetChild(7).gameObject.SetActive(true );
                    Stage_Panel.transform.GetChild(11).gameObject.SetActive( false);
                    Stage_Panel.transform.GetChild(12).gameObject.SetActive( false);
                    break;
                case 1:
                    Stage_Panel.transform.GetChild(6).gameObject.SetActive(true);
                    Stage_Panel.transform.GetChild(7).gameObject.SetActive(true);



                    // GetInt without a default returns 0 for a missing key, so the car is treated
                    // as not owned until the key is set to a nonzero value.
                    if (PlayerPrefs.GetInt("Car_2") == 0)
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "100000";
                    }
                    else
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                case 2:
                    Stage_Panel.transform.GetChild(6).gameObject.SetActive(true);
                    Stage_Panel.transform.GetChild(7).gameObject.SetActive(true);

                    if (PlayerPrefs.GetInt("Car_3") == 0)
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "500000";
                    }
                    else
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    Stage_Panel.transform.GetChild(6).gameObject.SetActive(true);
                    Stage_Panel.transform.GetChild(7).gameObject.SetActive(true);
                    if (PlayerPrefs.GetInt("Car_4") == 0)
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "1200000";
                    }
                    else
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
                    case 4:
                    Stage_Panel.transform.GetChild(6).gameObject.SetActive(true);
                    Stage_Panel.transform.GetChild(7).gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt("Car_5") == 0)
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(true);
                        Stage_Panel.transform.GetChild(11).GetComponent<Text>().text = "2000000";
                    }
                    else
                    {
                        Stage_Panel.transform.GetChild(11).gameObject.SetActive(false);
                        Stage_Panel.transform.GetChild(12).gameObject.SetActive(false);
                    }
                    break;
            }

            // Width over height, cast to float first so the division is not an integer one. For
            // example, 1080x1920 gives 0.5625 and takes the last branch, and 1536x2048 gives
            // exactly 0.75 and takes the first. The loop resizes both children of stage children 1
            // to 5.
            if ((float)Screen.width / Screen.height >= 0.75f)
            {
                for (int i = 1; i < 6; i++)
                {
                    Stage_Panel.transform.GetChild(i).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(450f, 185f);
                    Stage_Panel.transform.GetChild(i).transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(160f, 185f);
                }
            }
            else if ((float)Screen.width / Screen.height >= 0.66f && (float)Screen.width / Screen.height < 0.75f)
            {
                for (int i = 1; i < 6; i++)
                {
                    Stage_Panel.transform.GetChild(i).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(435f, 200f);
                    Stage_Panel.transform.GetChild(i).transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 200f);
                }
            }
            else
            {
                for (int i = 1; i < 6; i++)
                {
                    Stage_Panel.transform.GetChild(i).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(416f, 185f);
                    Stage_Panel.transform.GetChild(i).transform.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(132f, 185f);
                }
            }
        }
        
    }
    /// <summary>
    /// Only opens achievements while the settings panel is closed; the click sound plays either
    /// way.
    /// </summary>
    public void Achivement()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        if (!Setting_Panel.activeSelf)
        {
            Start_CS.Instance.Manage_Achivement();
        }
    }
    public void Help()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Help_Panel.SetActive(true);
        Help_Panel.GetComponent<Animator>().Play("Help_Anim", -1, 0f);
    }
    /// <summary>
    /// Plays the reverse animation, and Close_Help_Panel hides the panel 0.34 s later. The click
    /// sound is started here and again in the coroutine.
    /// </summary>
    public void Help_Close()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Help_Panel.GetComponent<Animator>().Play("Help_Rev_Anim", -1, 0f);
        StartCoroutine(Close_Help_Panel());
    }
    IEnumerator Close_Help_Panel()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.34f);
        Help_Panel.SetActive(false);
    }
    /// <summary>
    /// Opens or closes the settings panel.
    /// </summary>
    public void Settings()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        if (Setting_Panel.activeSelf)
        {
            Setting_Panel.SetActive(false);
        }
        else
        {
            Setting_Panel.SetActive(true);
        }
    }
    /// <summary>
    /// The active icon child is the only record of the current state. Child 0 showing means music
    /// is on, so the tap stores 0 in "music", swaps the icons and mutes this object's AudioSource;
    /// the other branch restores 0.8.
    /// </summary>
    public void Music_On_Off()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        if (Setting_Panel.transform.GetChild(0).GetChild(0).gameObject.activeSelf)
        {
            PlayerPrefs.SetInt("music", 0);
            Setting_Panel.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            Setting_Panel.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            gameObject.GetComponent<AudioSource>().volume = 0f;
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
            Setting_Panel.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            Setting_Panel.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            gameObject.GetComponent<AudioSource>().volume = 0.8f;
        }
    }
    /// <summary>
    /// Child 0 of settings child 1 showing means sound is on. Muting zeroes every entry in
    /// Sounde_Contro_List. Unmuting plays the click and then sets fixed volumes on entries 0 to 7
    /// only, so any later entries stay at zero.
    /// </summary>
    public void Volume_On_Off()
    {
        if (Setting_Panel.transform.GetChild(1).GetChild(0).gameObject.activeSelf)
        {
            PlayerPrefs.SetInt("volume", 0);
            Setting_Panel.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            Setting_Panel.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            foreach (var item in Sounde_Contro_List)
            {
                item.GetComponent<AudioSource>().volume = 0f;
            }
        }
        else
        {
            Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
            PlayerPrefs.SetInt("volume", 1);
            Setting_Panel.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            Setting_Panel.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            Sounde_Contro_List[0].GetComponent<AudioSource>().volume = 1f;
            Sounde_Contro_List[1].GetComponent<AudioSource>().volume = 0.2f;
            Sounde_Contro_List[2].GetComponent<AudioSource>().volume = 0.5f;
            Sounde_Contro_List[3].GetComponent<AudioSource>().volume = 0.15f;
            Sounde_Contro_List[4].GetComponent<AudioSource>().volume = 0.35f;
            Sounde_Contro_List[5].GetComponent<AudioSource>().volume = 1f;
            Sounde_Contro_List[6].GetComponent<AudioSource>().volume = 1f;
            Sounde_Contro_List[7].GetComponent<AudioSource>().volume = 1f;
        }
    }
    public void More_Game()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        StartCoroutine(check_Net());
    }
    /// <summary>
    /// Opens the store page only when a test request to a web page comes back with no error; on
    /// failure it does nothing and shows no message.
    /// </summary>
    IEnumerator check_Net()
    {
        WWW www = new WWW("https://www.google.com");
        yield return www;
        if (www.error == null)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Brisavio%20Game%20Studios&hl=en");
        }
    }
    public void Leader_Board_Show()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        Leader_Board.Instance.OpenLEaderboard();
    }
    /// <summary>
    /// Child 12 of the stage panel showing means Start_Game marked the car as not owned, so only
    /// the warning appears. Otherwise it saves the car index, hides the display car, opens the mode
    /// panel, and re-enables the three mode buttons that the previous mode coroutine disabled.
    /// </summary>
    public void Play_Game()
    {
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        if (!Stage_Panel.transform.GetChild(12).gameObject.activeSelf)
        {
            Prev_Car_index = Current_car_index;
            Display_Cars_list[Current_car_index].SetActive(false);
            Stage_Panel.SetActive(false);
            Level_Mode_panel.SetActive(true);

            Level_Mode_panel.transform.GetChild(1).GetComponent<Button>().enabled = true;
            Level_Mode_panel.transform.GetChild(3).GetComponent<Button>().enabled = true;
            Level_Mode_panel.transform.GetChild(4).GetComponent<Button>().enabled = true;
            Level_Mode_panel.GetComponent<Animator>().Play("Mode_Anim", -1, 0f);
        }
        else
        {
            Game_Controller_1.Instance.Warning_Panel.SetActive(true);
        }
    }
    /// <summary>
    /// Pauses this object's own AudioSource, which the music toggle also controls.
    /// </summary>
    public void Normal_Mode_0()
    {
        GetComponent<AudioSource>().Pause();
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        StartCoroutine(Normal_Mode());
    }
    public IEnumerator Normal_Mode()
    {
        // The mode buttons are disabled first, so a fast second tap cannot start a second setup;
        // the setup then waits the length of the click clip so that the click sound finishes.
        Level_Mode_panel.transform.GetChild(1).GetComponent<Button>().enabled = false;
        Level_Mode_panel.transform.GetChild(3).GetComponent<Button>().enabled = false;
        Level_Mode_panel.transform.GetChild(4).GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(Sounde_Contro_List[0].GetComponent<AudioSource>().clip.length);

        // The player car is placed at x 0, z 60, keeping its y. That puts it behind the first
        // traffic car, which starts at z 160 or more.
        Players_Car_list[Current_car_index].SetActive(true);

        Players_Car_list[Current_car_index].transform.position = new Vector3(0f, Players_Car_list[Current_car_index].transform.position.y, 60f);
        Players_Car_list[Current_car_index].transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Players_Car_list[Current_car_index].transform.GetChild(6).gameObject.SetActive(true);
        mist_mode = false;
        normal_mode = true;
        Night_Sky.SetActive(false);
        if (Camera2.activeSelf)
        {
            Camera2.SetActive(false);
        }
        Main_Camera.SetActive(true);
        // Replacing the CameraHandler component gives the new run a fresh one instead of reusing
        // the last run's.
        Destroy(Main_Camera.GetComponent<CameraHandler>());
        Main_Camera.AddComponent<CameraHandler>();
        Stage_Camera.SetActive(false);
        Coin_Generation.instance.Coin_Start_position();
        Tree_Generation.Instance.Tree_Start_position_Normal();

        // The gates are reset to closed (y of 0) so Starting_Counter can swing them open again.
        Gate1.transform.GetChild(0).transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Gate2.transform.GetChild(0).transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Ready_For_Game_Start();
        StartCoroutine(Starting_Counter());
    }
    public void Mist_Mode_0()
    {
        GetComponent<AudioSource>().Pause();
        Sounde_Contro_List[0].GetComponent<AudioSource>().Play();
        StartCoroutine(Mist_Mode());
    }
    /// <summary>
    /// Mirrors Normal_Mode, but with the night sky, Camera2 with a fresh Camera_Handler_2, and the
    /// mist tree layout.
    /// </summary>
    public IEnumerator Mist_Mode()
    {
        Level_Mode_panel.transform.GetChild(1).GetComponent<Button>().enabled = false;
        Level_Mode_panel.transform.GetChild(3).GetComponent<Button>().enabled = false;
        Level_Mode_panel.transform.GetChild(4).GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(Sounde_Contro_List[0].GetComponent<AudioSource>().clip.length);

        Players_Car_list[Current_car_index].SetActive(true);
        Players_Car_list[Current_car_index].transform.position = new Vector3(0f, Players_Car_list[Current_car_index].transform.position.y, 60f);
        Players_Car_list[Current_car_index].transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Players_Car_list[Current_car_index].transform.GetChild(6).gameObject.SetActive(true);
        normal_mode = false;
        mist_mode = true;
        Night_Sky.SetActive(true);
        if (Main_Camera.activeSelf)
        {
            Main_Camera.SetActive(false);
        }
        Camera2.SetActive(true);
        Destroy(Camera2.GetComponent<Camera_Handler_2>());
        Camera2.AddComponent<Camera_Handler_2>();
        Stage_Camera.SetActive(false);
        Coin_Generation.instance.Coin_Start_position();
        Tree_Generation.Instance.Tree_Start_position_Mist();
        Gate1.transform.GetChild(0).transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Gate2.transform.GetChild(0).transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Ready_For_Game_Start();
        StartCoroutine(Starting_Counter());

    }
    /// <summary>
    /// Resets everything a run reads. It hides the mode panel, shows the HUD, resets the break
    /// fills and the siren count, places the magnet, sets the car speeds, sizes the colour bars,
    /// and zeroes the timer, distance, score and coins.
    /// </summary>
    void Ready_For_Game_Start()
    {
        Level_Mode_panel.SetActive(false);
        Game_Play_Design.SetActive(true);
        Break.SetActive(true);
        Break.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 110f);
        Break.GetComponent<Image>().fillAmount = 1f;
        Break.transform.GetChild(0).GetComponent<Image>().fillAmount = 0f;
        // With no saved "Siren" key this shows 0, while Start_Game shows 3 for the same case.
        Siren_Count.GetComponent<Text>().text = PlayerPrefs.GetInt("Siren").ToString() ;
        // The int Random.Range excludes the max, so the magnet starts at z 500..1999 and x -5..4.
        Magnet_CS.Instance.z = Random.Range(500, 2000);
        Magnet_CS.Instance.gameObject.transform.position = new Vector3(Random.Range(-5,5), 2f, Magnet_CS.Instance.z);
        // The speed limits come from the chosen car, and every run starts at speed 40.
        Car_Moving.Instance.Car_Min_Speed = Cars_Min_Speed_list[Current_car_index];
        Car_Moving.Instance.Car_Speed = 40f;
        Car_Moving.Instance.Car_Max_Speed = Cars_Max_Speed_list[Current_car_index];
        Speed_in_Speedometer.GetComponent<Text>().text = ((int)Car_Moving.Instance.Car_Speed).ToString();
        // The needle turns one degree per speed unit. For example, speed 40 gives z = 360 - 40 =
        // 320.
        Speed_Kato.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, 360f - Car_Moving.Instance.Car_Speed);
        // Blue, Green, Yellow and Red on Game_Controller_1 each need two entries.
        for (int i = 0; i < 2; i++)
        {
            Game_Controller_1.Instance.Blue[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 90f);
            Game_Controller_1.Instance.Green[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 90f);
            Game_Controller_1.Instance.Yellow[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 90f);
            Game_Controller_1.Instance.Red[i].GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 90f);
        }
        timer = 0f;
        Game_Controller_1.Instance.Distance = 0f;
        Game_Controller_1.Instance.Score = 0;
        Game_Controller_1.Instance.Coins = 0;
        foreach (var item in Siren_List)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Shows 3, 2 and 1 a second apart after a 0.2 s delay, then swings the gates open. Only after
    /// that does it release physics, set Starting_counter_End, and start speed increase and any
    /// magnet or siren carried over.
    /// </summary>
    public IEnumerator Starting_Counter()
    {
        Starting_counter_End = false;
        Sounde_Contro_List[4].GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.2f);
        Starting_Counter_T.gameObject.SetActive(true);
        Starting_Counter_T.text = "3";
        yield return new WaitForSeconds(1f);
        Starting_Counter_T.text = "2";
        yield return new WaitForSeconds(1f);
        Starting_Counter_T.text = "1";
        yield return new WaitForSeconds(1f);
        Starting_Counter_T.gameObject.SetActive(false);
        // Each step waits about 0.01 s (at least one frame) and turns both gate children 50
        // degrees per second of frame time, in opposite directions. Only Gate2 is checked because
        // eulerAngles.y runs from 0 to 360, so Gate1's negative turn reads near 360.
        while (Gate2.transform.GetChild(0).eulerAngles.y < 90f)
        {
            yield return new WaitForSeconds(0.01f);
            Gate1.transform.GetChild(0).transform.Rotate(-Vector3.up * Time.deltaTime * 50f);
            Gate2.transform.GetChild(0).transform.Rotate(Vector3.up * Time.deltaTime * 50f);
        }
       
        // Physics are released only once the gates are open, so no car moves during the countdown.
        Players_Car_list[Current_car_index].GetComponent<Rigidbody>().isKinematic = false;

        foreach (var item in Other_cars_1)
        {
            item.GetComponent<Rigidbody>().isKinematic = false;
        }

        // Setting this before the siren restarts lets Siren's loop condition, Start_Siren and
        // Update's timer all run.
        Starting_counter_End = true;
        Players_Car_list[Current_car_index].transform.GetChild(4).gameObject.SetActive(false);
        StartCoroutine(Car_Moving.Instance.Car_Speed_Increase());
        if (Magnet_CS.Instance.Magnet_Get)
        {
            StartCoroutine(Magnet_CS.Instance.Magnet_Deactive());
        }
        // siren_Get is still true when an earlier siren stopped with fill left. Siren_B's fill is
        // not reset here, so the siren resumes from where it stopped, after each traffic car's
        // detection flag is cleared.
        if (siren_Get)
        {
            foreach (var item in Other_cars_1)
            {
                item.GetComponent<Main_Car_Detector>().Main_Car_detected = false;
            }
            StartCoroutine(Siren());
        }
    }
    /// <summary>
    /// Set on press; Start_Siren clears it on release.
    /// </summary>
    public void Siren_Down()
    {
        Is_siren = true;

    }
    /// <summary>
    /// Needs at least one stored siren, a finished countdown, and no siren already showing. Then it
    /// refills the bar, starts Siren, and saves the count one lower.
    /// </summary>
    public void Start_Siren()
    {
        Is_siren = false;
        if (PlayerPrefs.GetInt("Siren") > 0&&Starting_counter_End&&!Siren_B.activeSelf)
        {
            Siren_B.GetComponent<Image>().fillAmount = 1f;
            StartCoroutine(Siren());
            PlayerPrefs.SetInt("Siren",PlayerPrefs.GetInt("Siren")-1);
            Siren_Count.GetComponent<Text>().text = PlayerPrefs.GetInt("Siren").ToString();
            siren_Get = true;
        }
    }
    /// <summary>
    /// Each step waits about 0.01 s (at least one frame), spins the car's siren 30 degrees and
    /// drains 0.001 of fill. A full bar therefore lasts at least 1000 steps, about 10 s or longer
    /// at low frame rates. If the continue panel opens or the countdown flag drops, the loop stops
    /// early, but Siren_B stays visible and siren_Get stays true for Starting_Counter to resume.
    /// </summary>
    IEnumerator Siren()
    {
        Sounde_Contro_List[1].GetComponent<AudioSource>().Play();
        Siren_B.SetActive(true);
        Siren_List[Current_car_index].SetActive(true);
        Players_Car_list[Current_car_index].transform.GetChild(4).gameObject.SetActive(true);
        while (Siren_B.GetComponent<Image>().fillAmount > 0f&&!Game_Over.Instance.Continue_panel.activeSelf&&Starting_counter_End)
        {
            yield return new WaitForSeconds(0.01f);
            Siren_List[Current_car_index].transform.Rotate(Vector3.up * 30f);
            Siren_B.GetComponent<Image>().fillAmount -= 0.001f;

            // Unity clamps Image.fillAmount to 0..1, so repeated subtraction ends at exactly 0 and
            // this check is reached.
            if (Siren_B.GetComponent<Image>().fillAmount == 0f)
            {
                Siren_B.SetActive(false);
                Siren_List[Current_car_index].SetActive(false);
                Players_Car_list[Current_car_index].transform.GetChild(4).gameObject.SetActive(false);
                Sounde_Contro_List[1].GetComponent<AudioSource>().Stop();
                siren_Get = false;
                break;
            }
        }
        // Stops the siren sound on either exit path, including an early stop.
        Sounde_Contro_List[1].GetComponent<AudioSource>().Stop();
    }

}
