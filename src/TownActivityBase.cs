/*
 * Base for town activities. SelectActivity calls the virtual Do, which by default advances game
 * time by the activity's elapsed time, tweened over timeTweenDuration. Subclasses override Do to
 * extend or replace this step.
 */
using UnityEngine;

public class TownActivityBase : MonoBehaviour
{
    [SerializeField]
    private ActivityData _activityData;

    private TownController _townController;

    public float timeTweenDuration;

    public ActivityData ActivityData => _activityData;

    /// <summary>
    /// The singleton is looked up on first use and cached after that.
    /// </summary>
    protected TownController TownController
    {
        get
        {
            if (_townController == null)
            {
                _townController = TownController.Instance;
            }
            return _townController;
        }
    }

    public void Initialized()
    {
    }

    public void SetTimeDuration(int mins)
    {
        _activityData.SetTime(mins);
    }

    public void SelectActivity()
    {
        Debug.Log((object)("Selected activity " + ActivityData.name));
        Do();
    }

    public virtual void Do()
    {
        DataContainerBase<TimeDataContainer>.Instance.AddTime(ActivityData.TimeElapsed, timeTweenDuration);
        Debug.Log((object)("Doing activity " + ActivityData.name));
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
