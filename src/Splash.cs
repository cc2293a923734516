/*
 * Holds no behaviour: its Start and Update are empty.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
