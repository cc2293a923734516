/*
 * Holds no behaviour: its Start and Update are empty.
 */
using UnityEngine;

public class Whale : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
