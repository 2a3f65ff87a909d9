using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;
public class CalendarCellUI : MonoBehaviour
{
    public int cell;
    public Transform iconPanel;
    public Text date;
    public GameObject icon;
    public Sprite[] iconSprites;
    public Dictionary<string, List<string>> description;
    public List<string> events;

    public UnityEngine.Events.UnityAction clickAction;
    public MedivalDateTime cellDate;
    public List<Icons> iconsUsed;

    void Awake()
    {
        description = new Dictionary<string, List<string>>();
        iconsUsed = new List<Icons>();
    }

    public void SelectCell()
    {
        if(clickAction != null) {
            clickAction();
        }

        var popupTitle = cellDate.GetCurrentDayString(cellDate.Day) + " " + cellDate.GetDayString(cellDate.Day) + ", " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("monthText") + " " + cellDate.GetMonthString();
        BELRENEXSingletonBase<PopupService>.Instance.ShowCalendarEventDescription(description, iconSprites, popupTitle, cellDate);
    }
}
