/*
 * Holds a named activity and its elapsed time, which SetTime rebuilds from a zeroed
 * MedivalDateTime plus a minute count.
 */
using UnityEngine;

[System.Serializable]
public class ActivityData
{
    public string name = "Activity";

    [SerializeField]
    private MedivalDateTime _timeElapsed;

    public MedivalDateTime TimeElapsed
    {
        get
        {
            return _timeElapsed;
        }
    }

    public void SetTime(int mins)
    {
        _timeElapsed = new MedivalDateTime(0, 0, 0, 0);
        _timeElapsed += mins;
    }
}
