/*
 * Shows the score as sprites[boat.score], so sprites needs an entry for every score from 0 up.
 */
using UnityEngine;

public class Number : MonoBehaviour
{
    public Sprite[] sprites;
    public Boat boat;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[0];
    }

    void Update()
    {
        
    }

    public void incrementSprite()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[boat.score];
    }
}
