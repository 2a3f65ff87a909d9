/*
 * Sets a calendar object's morning, afternoon and evening visuals from the current in-game month.
 * Entries keyed by month sit in a serialized list. On each enable, the entry for the current month
 * is found. Its three states are copied to a TimedButtonObject on the same GameObject, or, if
 * there is none, only the normal sprite names go to a TimedSpriteObject. Every month above 3 uses
 * the entry for month 3.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the month table. Each time-of-day slot holds a full set of button-state sprite names.
/// </summary>
[System.Serializable]
public class CalendarButtonByMonthStates
{
    public int month;

    [SerializeField]
    public ButtonStatesString morningState;

    [SerializeField]
    public ButtonStatesString afternoonState;

    [SerializeField]
    public ButtonStatesString eveningState;
}
public class CalendarImgSwitching : MonoBehaviour
{
    [SerializeField]
    private List<CalendarButtonByMonthStates> byMonthStates;

    private TimedButtonObject timedButtonObj;

    private TimedSpriteObject timedSpriteObj;

    /// <summary>
    /// The components are fetched in Awake so they exist before OnEnable runs. When both are
    /// present, the button component takes priority.
    /// </summary>
    private void Awake()
    {
        if (!timedButtonObj)
        {
            timedButtonObj = GetComponent<TimedButtonObject>();
        }
        if (!timedSpriteObj)
        {
            timedSpriteObj = GetComponent<TimedSpriteObject>();
        }
    }

    private void OnEnable()
    {
        if ((bool)timedButtonObj)
        {
            // The month is capped at 3: month 5 reads entry 3 and month 2 reads entry 2. If no
            // entry matches, Find returns null and reading its state throws, so the list needs a
            // row for every month value up to 3 that can occur.
            timedButtonObj.morningButtonStatesConfig = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).morningState;
            timedButtonObj.afternoonButtonStatesConfig = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).afternoonState;
            timedButtonObj.eveningButtonStatesConfig = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).eveningState;
        }
        else if ((bool)timedSpriteObj)
        {
            // The sprite object only takes names, so only normalSpriteName is copied from each
            // state.
            timedSpriteObj.morningSpriteName = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).morningState.normalSpriteName;
            timedSpriteObj.afternoonSpriteName = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).afternoonState.normalSpriteName;
            timedSpriteObj.eveningSpriteName = byMonthStates.Find((CalendarButtonByMonthStates x) => x.month == ((DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month <= 3) ? DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month : 3)).eveningState.normalSpriteName;
        }
    }
}
