/*
 * Reloads MainScene when any key is pressed on this screen.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        }
    }
}
