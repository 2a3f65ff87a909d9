/*
 * Builds a calendar popup as a grid of thirty day cells, gives each cell event icons and per-icon
 * description lists, and lets the player page between months. OnEnable takes the current month
 * from the town clock and loads the calendar data. Init then rebuilds the grid, adds the events,
 * swaps the month's backer art and, if asked, sets up controller navigation one frame later.
 * Paging repeats the same order: release input, rebuild cells, add events, swap art, set up input
 * again. All of these steps share the cellsOnGrid map, which is cleared and refilled on each
 * rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

public class CalendarUIScript : BELRENEXSingletonBase<CalendarUIScript>
{
    /// <summary>
    /// Set in OnEnable; PopulateEvents and GetStaticEventsForDate read it, so Init has to run after
    /// the object is enabled.
    /// </summary>
    private DSCalendarData m_CalendarData;

    [SerializeField]
    private GameObject genericTooltip;

    public Transform cellParent;

    public GameObject calendarCell;

    public Text monthText;

    public Image backerImg, backerNameTag;

    /// <summary>
    /// Scratch reference to the cell being built in the current PopulateCalendar iteration.
    /// </summary>
    private GameObject cellObj;

    [HideInInspector]
    public InputManager inpManager;

    public InputManager tutInputManager;

    /// <summary>
    /// Zero-based month on display, shown and matched against event dates as month + 1; paging
    /// keeps it between 0 and 3, and it indexes backerImgs.
    /// </summary>
    int currentMonth;
    int currentDate;

    private UnityAction closeAction;
    private UnityAction clickAction;
    [HideInInspector]
    public GameObject tutorialHoverTarget;

    /// <summary>
    /// Day cells keyed by zero-based day 0..29, cleared and refilled by every PopulateCalendar.
    /// </summary>
    Dictionary<int, GameObject> cellsOnGrid;

    /// <summary>
    /// Key of the cell the tutorial targets (day 18); PopulateCalendar uses the same 17 for the
    /// only clickable cell when a click action is set.
    /// </summary>
    int tutorialTarget = 17;


    public Button backButton;

    public Button nextMonthButton;
    public Button prevMonthButton;

    /// <summary>
    /// Sprite names per month, indexed by currentMonth in ChangeBackerChar, so the list needs an
    /// entry for each month that can be reached.
    /// </summary>
    [SerializeField]
    private List<BackerSprites> backerImgs;

    /// <summary>
    /// Runs on every enable, so a reopened calendar starts on the town's current month rather than
    /// the last month paged to.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

        currentMonth = TownController.Instance.CurrentDateTime.Month;
        currentDate = TownController.Instance.CurrentDateTime.Day;

        m_CalendarData = GameLoader.Instance.CalendarData;
    }

    public void Init(UnityAction closeExtraAction, UnityAction clickExtraAction, bool initInputManager)
    {
        // Gives the backer image's canvas this canvas's order and lowers this canvas by one, so
        // the backer art draws above the grid.
        backerImg.GetComponent<Canvas>().sortingOrder = this.GetComponent<Canvas>().sortingOrder;
        GetComponent<Canvas>().sortingOrder = GetComponent<Canvas>().sortingOrder - 1;
        // A null argument keeps any action already stored instead of clearing it.
        if (closeExtraAction != null)
        {
            closeAction = closeExtraAction;
        }

        if (clickExtraAction != null)
        {
            clickAction = clickExtraAction;
        }

        // Created before PopulateCalendar because that method calls Clear on it.
        cellsOnGrid = new Dictionary<int, GameObject>();

        // PopulateEvents reads the events list each cell gets in PopulateCalendar, so this order
        // matters; the forced layout rebuild gives cells their final positions before navigation
        // is set up.
        PopulateCalendar();
        PopulateEvents();
        ChangeBackerChar();

        LayoutRebuilder.ForceRebuildLayoutImmediate(cellParent.GetComponent<RectTransform>());

        if (initInputManager)
        {
            inpManager = this.GetComponentInChildren<InputManager>();
            StartCoroutine(InitInputManager());
        }

        // The key always exists because PopulateCalendar builds 30 cells; the tutorial profile
        // points all four start directions at that one cell.
        tutorialHoverTarget = cellsOnGrid[tutorialTarget];

        var nav = tutorialHoverTarget.GetComponent<Selectable>();

        NavStartProfile tutNav = new NavStartProfile(nav, nav, nav, nav);
        tutInputManager.navProfile = tutNav;
    }


    IEnumerator InitInputManager()
    {
        // Waiting for end of frame lets the cells destroyed in PopulateCalendar actually go away
        // before navigation is wired to the new ones.
        yield return new WaitForEndOfFrame();
        if (inpManager != null)
        {
            List<GameObject> navButtons = new List<GameObject>();
            foreach (var item in cellsOnGrid)
            {
                navButtons.Add(item.Value);
            }

            // The two grid sizes multiply to the 30 cells PopulateCalendar creates, and the back
            // button is added after this, so it stays outside the grid.
            ObriTroUtilities.SetupGridNav(ref navButtons, 5, 6, ObriTroUtilities.NavOrientation.Horizontal);

            // Start entries: up and left go to day 1, right to day 6, down to the last cell.
            NavStartProfile navProfile = new NavStartProfile
            {
                m_SelectUp = cellsOnGrid[0].GetComponent<Button>(),
                m_SelectLeft = cellsOnGrid[0].GetComponent<Button>(),
                m_SelectRight = cellsOnGrid[5].GetComponent<Button>(),
                m_SelectDown = cellsOnGrid[cellsOnGrid.Count - 1].GetComponent<Button>(),
            };

            //extra next month button
            var extraNextMonthButton = inpManager.CreateNavButton(0, 0, nextMonthButton);
            // Extra nav entries for the month buttons; each leaves down to automatic navigation
            // and points sideways at the other month button.
            extraNextMonthButton.objSelectDown.isAuto = true;
            extraNextMonthButton.objSelectLeft.obj = prevMonthButton;
            inpManager.navButtons.Add(extraNextMonthButton);

            //extra prev month button
            var extraPrevMonthButton = inpManager.CreateNavButton(0, 1, prevMonthButton);
            extraPrevMonthButton.objSelectDown.isAuto = true;
            extraPrevMonthButton.objSelectRight.obj = nextMonthButton;
            inpManager.navButtons.Add(extraPrevMonthButton);

            //back button
            navButtons.Add(backButton.gameObject);
            inpManager.navProfile = navProfile;
            inpManager.Init(navButtons, true);
            // Escape closes the calendar and the left and right triggers page months, with the
            // given hint keys.
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, new UnityAction(OnClickBack), "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, new UnityAction(OnClickPrevMonth), "hintPrevPage");
            inpManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, new UnityAction(OnClickNextMonth), "hintNextPage");

            // Up from the first six cells goes to next month if it is enabled, else previous
            // month, else nowhere; this runs after Init, so it overrides the grid setup for those
            // cells.
            for (int i = 0; i < 6; i++)
            {
                var button = navButtons[i].GetComponent<Button>();

                Navigation newNav = button.navigation;
                newNav.selectOnUp = nextMonthButton.interactable ? nextMonthButton : prevMonthButton.interactable ? prevMonthButton : null;
                button.navigation = newNav;
            }
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    /// <summary>
    /// If no manager has been found yet it only looks one up and skips DeInit; otherwise it
    /// releases the current one before the grid is rebuilt.
    /// </summary>
    private void DeInitInputManager()
    {
        if (inpManager == null)
        {
            inpManager = this.GetComponentInChildren<InputManager>();
            return;
        }

        inpManager.DeInit();
    }

    /// <summary>
    /// For each cell, adds an icon for every dynamic event whose vnVariable matches an entry in the
    /// cell's events list, then makes one pass over the static events dated on that cell.
    /// </summary>
    private void PopulateEvents()
    {
        List<DSEvent> eventList = m_CalendarData.DSEvents;
        List<DSUnlockedEvent> unlockedEventList = m_CalendarData.DSUnlockedEvents;


        foreach (var item in cellsOnGrid)
        {
            CalendarCellUI cellScript = item.Value.GetComponent<CalendarCellUI>();
            bool staticEventsAdded = false;
            // A cell's entries are dynamic event variables from the data container followed by the
            // "month|day" strings added by GetStaticEventsForDate.
            foreach (var vnVar in cellScript.events)
            {
                foreach (var evnt in eventList.FindAll(x => x.vnVariable == vnVar))
                {
                    if (DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar))
                    {
                        Debug.Log("Poi");
                    }
                    CreateIcon(cellScript, item.Value, evnt.eventIcon, BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(evnt.vnVariable), DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar));
                }

                // A '|' marks a static date string; the flag runs the static pass once per cell
                // even when several static entries share the day.
                if (!staticEventsAdded && vnVar.Split('|').Length > 1)
                {
                    // Matches one-based dates, for example currentMonth 2 and cell 9 match "3|10".
                    staticEventsAdded = true;
                    //Static events
                    foreach (var evnt in unlockedEventList.FindAll(x => x.date.Split('|')[0] == (currentMonth + 1).ToString() && x.date.Split('|')[1] == (cellScript.cell + 1).ToString()))
                    {
                        // Events with no unlock variable are always shown; here vnVar is the date
                        // string, so it is also the localization key.
                        if (evnt.variableUnlock.IsNullOrEmpty())
                        {
                            if (DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar))
                            {
                                Debug.Log("Poi");
                            }
                            CreateIcon(cellScript, item.Value, evnt.eventIcon, BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(vnVar), DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar));
                        }
                        else
                        {
                            // Gated events are shown only once their unlock variable is set, and
                            // their description text is left out while the change variable reports
                            // a change.
                            if (DataContainerBase<CalendarDataContainer>.Instance.IsUnlocked(evnt.variableUnlock))
                            {
                                // Stripping "_ng" makes a plain event and its NG+ variant parse to
                                // the same Icons value; a name that is not an Icons member throws.
                                Icons newIcon = (Icons)System.Enum.Parse(typeof(Icons), evnt.eventIcon.Replace("_ng", "").ToUpperInvariant());

                                //Get Icon sprite

                                if (!cellScript.iconsUsed.Contains(newIcon))
                                {
                                    // iconsUsed keeps one image per Icons value per cell, and
                                    // iconSprites is indexed by the enum's integer value, so
                                    // sprite order must follow the enum.
                                    var image = Instantiate(cellScript.icon, cellScript.iconPanel).GetComponent<Image>();
                                    image.gameObject.SetActive(true);
                                    image.sprite = cellScript.iconSprites[(int)newIcon];
                                    cellScript.iconsUsed.Add(newIcon);
                                }

                                string newIconStr = newIcon.ToString().ToLower();
                                string newIconStrNG = newIconStr + "_ng";
                                //Create description dictionary key for the icon

                                if (DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar))
                                {
                                    Debug.Log("Poi");
                                }
                                // An existing list is reused, plain key first and then the "_ng"
                                // key.
                                if (cellScript.description.ContainsKey(newIconStr))
                                {
                                    if (!DataContainerBase<CalendarDataContainer>.Instance.IsChanged(evnt.variableChange))
                                    {
                                        cellScript.description[newIcon.ToString().ToLower()].Add(BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(vnVar));
                                    }
                                }
                                else if (cellScript.description.ContainsKey(newIconStrNG))
                                {
                                    if (!DataContainerBase<CalendarDataContainer>.Instance.IsChanged(evnt.variableChange))
                                    {
                                        cellScript.description[newIconStrNG].Add(BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(vnVar));
                                    }
                                }
                                else
                                {
                                    // The new key is added even when the text is held back, so the
                                    // icon keeps an empty list.
                                    List<string> tempYNI = new List<string>();
                                    if (!DataContainerBase<CalendarDataContainer>.Instance.IsChanged(evnt.variableChange))
                                    {
                                        tempYNI.Add(BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(vnVar));
                                    }

                                    // An NG+ variable gets the "_ng" suffix, which keeps its list
                                    // separate from the plain list for the same icon.
                                    string newIconKey = newIcon.ToString().ToLower() + (DataContainerBase<CalendarDataContainer>.Instance.FromNGPlus(vnVar) == true ? "_ng" : "");

                                    cellScript.description.Add(newIconKey, tempYNI);

                                }


                            }
                        }
                    }
                }
            }

        }




    }

    /// <summary>
    /// Adds at most one image per icon to the cell, then adds the description to a list keyed by
    /// the lowercase icon string, with "_ng" added for NG+ events, so plain and NG+ entries for one
    /// icon stay apart.
    /// </summary>
    private void CreateIcon(CalendarCellUI cellScript, GameObject cell, string icon, string description, bool fromNG)
    {
        Icons newIcon = (Icons)System.Enum.Parse(typeof(Icons), icon.Replace("_ng", "").ToUpperInvariant());

        if (!cellScript.iconsUsed.Contains(newIcon))
        {
            var image = Instantiate(cellScript.icon, cellScript.iconPanel).GetComponent<Image>();
            image.gameObject.SetActive(true);
            image.sprite = cellScript.iconSprites[(int)newIcon];
            cellScript.iconsUsed.Add(newIcon);
        }

        string descriptionKey = icon.ToLowerInvariant();
        
        if(fromNG == true)
        {
            descriptionKey += "_ng";
        }

        if (cellScript.description.ContainsKey(descriptionKey))
        {
            cellScript.description[descriptionKey].Add(description);
        }
        else
        {
            List<string> tempYN = new List<string>()
            {
                description
            };

            // Builds the same string as descriptionKey.
            string newIconKey = icon.ToString().ToLowerInvariant() + (fromNG == true ? "_ng" : "");

            cellScript.description.Add(newIconKey, tempYN);
        }
    }

    private void PopulateCalendar()
    {
        // Shows the month as a Roman numeral, for example currentMonth 0 shows "I".
        this.monthText.text = ObriTroUtilities.ToRoman(currentMonth + 1);

        // Only disables a button at an edge month; the paging handlers turn both back on before
        // calling this.
        if (currentMonth == 0)
        {
            prevMonthButton.interactable = false;
        }
        else
        if (currentMonth == 3)
        {
            nextMonthButton.interactable = false;
        }

        cellsOnGrid.Clear();


        #region Destroy Current Cells Objects
        // Destroy takes effect at end of frame, so childCount stays the same while this loop runs.
        for (int x = 0; x < cellParent.childCount; x++)
        {
            Destroy(cellParent.GetChild(x).gameObject);
        }
        #endregion

        int cellCount = 0;

        // Always 30 cells, and the loop index doubles as the zero-based day.
        for (int i = 0; i < 30; i++)
        {
            var calendarCellScript = Instantiate(calendarCell, cellParent).GetComponent<CalendarCellUI>();
            cellObj = calendarCellScript.gameObject;
            calendarCellScript.cell = cellCount;

            calendarCellScript.date.text = (calendarCellScript.cell + 1).ToString();

            // Month and day are zero-based, with hour and minute set to zero.
            MedivalDateTime tempDate = new MedivalDateTime(currentMonth, cellCount, 0, 0);

            calendarCellScript.events = DataContainerBase<CalendarDataContainer>.Instance.GetEventsForDate(tempDate);

            calendarCellScript.events.AddRange(GetStaticEventsForDate(tempDate));

            calendarCellScript.cellDate = tempDate;

            // Days 6, 12, 18, 24 and 30 get red date text.
            if ((calendarCellScript.cell + 1) % 6 == 0)
            {
                Color temp = calendarCellScript.date.color;
                temp.r = 1f;
                temp.g = 0.25f;
                temp.b = 0.25f;

                calendarCellScript.date.color = temp;
            }

            // With a click action set, only day 18 gets it and every other cell is made
            // non-interactable.
            if (clickAction != null)
            {
                if (calendarCellScript.cell == 17)
                {
                    calendarCellScript.clickAction = clickAction;
                }
                else
                {
                    cellObj.GetComponent<Button>().interactable = false;
                }
            }

            cellsOnGrid.Add(calendarCellScript.cell, cellObj);
            cellCount++;
        }
    }

    /// <summary>
    /// Returns the raw "month|day" string of each unlocked event on the date, one per matching
    /// event, so repeats can occur; the stored dates are one-based, so Month 1, Day 4 matches
    /// "2|5". Every stored date must contain '|'.
    /// </summary>
    public List<string> GetStaticEventsForDate(MedivalDateTime date)
    {
        List<string> datesIncluded = new List<string>();
        foreach (var evnt in m_CalendarData.DSUnlockedEvents.FindAll(x => x.date.Split('|')[0] == (date.Month + 1).ToString() && x.date.Split('|')[1] == (date.Day + 1).ToString()))
        {
            datesIncluded.Add(evnt.date);
        }
        return datesIncluded;
    }

    /// <summary>
    /// Does nothing while the back button is disabled; otherwise it closes the top popup and then
    /// runs the extra close action.
    /// </summary>
    public void OnClickBack()
    {
        if (backButton.interactable)
        {
            PopupService.Instance.CloseTopestPopup();
            closeAction?.Invoke();
        }
    }

    /// <summary>
    /// Clears both button locks, moves to the next month and locks next again at month 3, then
    /// rebuilds in Init's order with input released first.
    /// </summary>
    public void OnClickNextMonth()
    {
        if (nextMonthButton.interactable)
        {
            SoundService.Instance.PlaySFX("MouseButtonClick");
            if (currentMonth >= 3)
            {
                return;
            }
            currentMonth++;
            prevMonthButton.interactable = true;
            nextMonthButton.interactable = true;

            if (currentMonth == 3)
            {
                nextMonthButton.interactable = false;
            }

            DeInitInputManager();
            PopulateCalendar();
            PopulateEvents();
            ChangeBackerChar();

            StartCoroutine(InitInputManager());
        }
    }


    /// <summary>
    /// Mirror of OnClickNextMonth that moves down and locks previous again at month 0.
    /// </summary>
    public void OnClickPrevMonth()
    {
        if (prevMonthButton.interactable)
        {
            SoundService.Instance.PlaySFX("MouseButtonClick");
            if (currentMonth <= 0)
            {
                return;
            }
            currentMonth--;
            prevMonthButton.interactable = true;
            nextMonthButton.interactable = true;

            if (currentMonth == 0)
            {
                prevMonthButton.interactable = false;
            }

            DeInitInputManager();
            PopulateCalendar();
            PopulateEvents();
            ChangeBackerChar();
            StartCoroutine(InitInputManager());
        }
    }

    /// <summary>
    /// Loads both backer sprites for the current month by name from the sprite asset bundle.
    /// </summary>
    public void ChangeBackerChar()
    {

        backerImg.sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, backerImgs[currentMonth].backerSprite, false, AssetUse.DEFAULT);
        backerNameTag.sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, backerImgs[currentMonth].backerSpriteNameTag, false, AssetUse.DEFAULT);

    }

}

[System.Serializable]
public class BackerSprites
{
    public string backerSprite;
    public string backerSpriteNameTag;
}
