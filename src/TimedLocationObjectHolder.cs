/*
 * Passes one time-of-day status to every listed object and skips empty slots; each object's own
 * override decides what the status changes.
 */
using UnityEngine;

public class TimedLocationObjectHolder : MonoBehaviour
{
	public TimedLocationObject[] objects;

	public void Init(DayStatuses dayStatus)
	{
		for (int index = 0; index < objects.Length; index++)
		{
			if (objects[index])
			{
				objects[index].LoadSprite(dayStatus);
			}
		}
	}
}
