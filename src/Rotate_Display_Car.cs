using UnityEngine;

public class Rotate_Display_Car : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Game_Controller.Instance.Start_Panel.activeSelf == true)
        {
            // The start panel spins the car around its local z axis at 150 degrees a second.
            transform.Rotate(0, 0, -Time.deltaTime * 150);

        }
        else if (Game_Controller.Instance.Stage_Panel.activeSelf == true)
        {
            // The stage panel spins the car around its y axis at 40 degrees a second.
            transform.Rotate(0, Time.deltaTime * 40, 0);
        }



    }
}
