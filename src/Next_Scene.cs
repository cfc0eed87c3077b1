/*
 * Shows a spinning loader while the Main scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Next_Scene : MonoBehaviour
{
    public GameObject loader;
    void Start()
    {
        loader.SetActive(true);
        SceneManager.LoadSceneAsync("Main");
    }
    void Update()
    {
        // Spins 200 degrees per second whatever the frame rate.
        loader.transform.Rotate(Vector3.back * Time.deltaTime * 200);

    }

}
