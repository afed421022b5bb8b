/*
 * Counts remaningTime down from waitTime; once it reaches zero, triger stays set and the time is
 * held at waitTime.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public float waitTime = 300;
	public float remaningTime;
	public bool triger;

	void Start ()
	{
		remaningTime = waitTime;
	}

	void Update ()
	{
		if (triger) {
			remaningTime = waitTime;
		} else {
			remaningTime -= Time.deltaTime;
			triger = remaningTime <= 0;
		}
	}
}
