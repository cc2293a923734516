/*
 * The first key press on the title screen starts play. It activates the kraken and game manager,
 * removes the wave ambience and starts the music. The start graphic falls and is removed after 3
 * s. The controller then destroys itself so this runs once.
 */
using UnityEngine;

public class MasterController : MonoBehaviour
{
    public GameObject kraken;
    public GameObject gameManager;
    public AudioSource music;

    public GameObject start;
    public AudioSource waves;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            kraken.gameObject.SetActive(true);
            gameManager.gameObject.SetActive(true);
            Destroy(waves.gameObject);
            music.Play();
            start.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            Destroy(start, 3f);
            Destroy(gameObject);
        }
    }
}
