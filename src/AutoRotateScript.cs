/*
 * Spins the object about its local Z axis, adding speed × frame time in degrees to the angle every
 * frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class AutoRotateScript : MonoBehaviour
{
    public float speed = 6f;

    private float t;

	void Start () 
	{

	}

	void Update () 
	{
        t += speed * Time.deltaTime;
        transform.localEulerAngles = new Vector3(0f, 0f, t);
	}
}
