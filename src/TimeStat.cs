/// <summary>
/// The stats a condition of StatType.Environment reads from the current date and time.
/// </summary>
public enum TimeStat
{
    Time,
    DayOfWeek,
    Month,
    MoonPhase
}
