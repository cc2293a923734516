/*
 * Holds no behaviour: its Start and Update are empty.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
