/// <summary>
/// Base for time-of-day objects; by default it ignores the status and calls the parameterless
/// LoadSprite.
/// </summary>
public class TimedLocationObject : LocationObjectBase
{
	public virtual void LoadSprite(DayStatuses timeOfDay)
	{
		LoadSprite();
	}
}
