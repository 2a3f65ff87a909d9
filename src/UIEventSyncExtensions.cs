using UnityEngine.UI;

/// <summary>
/// Extensions to the UI event calling logic that execute "in time" rather than by continuously
/// registering / unregistering with events.  Also syncs with the event listeners
/// </summary>
public static class UIEventSyncExtensions
{
    /// <summary>
    /// Similar like slider.value = .., but don't call the event handler
    /// </summary>
    /// <param name="instance">The target object</param>
    /// <param name="value">Value to set to</param>
    public static void SetValue(this Slider instance, float value)
    {
        var backup = instance.onValueChanged;
        instance.onValueChanged = emptySliderEvent;
        instance.value = value;
        instance.onValueChanged = backup;
    }
    private static Slider.SliderEvent emptySliderEvent = new Slider.SliderEvent();

}
