/*
 * Component with empty Start and Update hooks, so it adds no runtime behaviour of its own.
 */
using UnityEngine;

public class AnimationPhase : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
