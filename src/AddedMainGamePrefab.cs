/*
 * On start, spawns the main prefab as a child of this object, then deactivates each camera object
 * that has no GameCamera component and turns the last GameCamera found fully on, enabling its
 * object, Camera and GameCamera.
 */
using UnityEngine;

public class AddedMainGamePrefab : MonoBehaviour
{
    public GameObject mainPrefab;

    void Start()
    {
        Instantiate(mainPrefab, transform);
        GameCamera gameCamera = null;
        Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
        foreach(Camera camera in cameras)
        {
            GameCamera gameCameraSelect = camera.GetComponent<GameCamera>();
            if(gameCameraSelect == null)
            {
                camera.gameObject.SetActive(false);
            }
            else
            {
                gameCamera = gameCameraSelect;
            }
        }

        // If no camera carries a GameCamera, every camera found ends up inactive.
        if(gameCamera)
        {
            Debug.Log("Find Game Camera");
            gameCamera.gameObject.SetActive(true);
            gameCamera.GetComponent<Camera>().enabled = true;
            gameCamera.enabled = true;
        }
    }
}
