/*
 * Controls the squire room place. While enabled, it locks the player in place when the oversleep
 * flag is set and unlocks the player on TownController end-of-day and new-day events. Its public
 * methods are button targets that end the day or open popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class SquireRoomPlaceController : MonoBehaviour
{
    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a hidden room does not react to day
        // changes.
        BELRENEXSingletonBase<TownController>.Instance.OnProcessEndDay += new TownController.OnProcessEndDayHandler(Instance_OnProcessEndDay);
        BELRENEXSingletonBase<TownController>.Instance.OnProcessNewDay += new TownController.OnProcessNewDayHandler(Instance_OnProcessNewDay);

        // IsOversleep is set by PlayerTownController.Move when a move arrives between midnight and
        // six.
        this.GetComponent<NewTownPlaceController>().LockPlayerInPlace(DataContainerBase<PlayerDataContainer>.Instance.IsOversleep);
    }

    private void OnDisable()
    {
        BELRENEXSingletonBase<TownController>.Instance.OnProcessEndDay -= new TownController.OnProcessEndDayHandler(Instance_OnProcessEndDay);
        BELRENEXSingletonBase<TownController>.Instance.OnProcessNewDay -= new TownController.OnProcessNewDayHandler(Instance_OnProcessNewDay);
    }

    private void Instance_OnProcessNewDay(object[] param)
    {
        // The new-day parameters are ignored; both events only unlock the player.
        this.Instance_OnProcessEndDay();
    }

    private void Instance_OnProcessEndDay()
    {
        this.GetComponent<NewTownPlaceController>().LockPlayerInPlace(false);
    }

    [SerializeField]
    private Button prevPlaceButton;
    [SerializeField]
    private Button nextPlaceButton;

    public bool isPlayerLockedIn = false;

    public void Rest()
    {
        BELRENEXSingletonBase<TownController>.Instance.EndDay();
    }
    public void OpenCalendar()
    {
        BELRENEXSingletonBase<PopupService>.Instance.ShowCalendarPopup();
    }
    public void OpenCharacterStats()
    {
        BELRENEXSingletonBase<PopupService>.Instance.ShowStatsPopup();
    }
    public void OpenJournal()
    {
        BELRENEXSingletonBase<PopupService>.Instance.ShowJournalPopup();
    }
}
