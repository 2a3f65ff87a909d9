using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class CalendarEventDescScript : MonoBehaviour {

    [SerializeField]
    private GameObject eventCell;
    [SerializeField]
    private GameObject eventDescCell;
    [SerializeField]
    private GameObject skipButton;

    [SerializeField]
    private GameObject noRecText;
    [SerializeField]
    private GameObject noEntryText;

    Dictionary<string, List<string>> events;
    Sprite[] iconSprites;
    [SerializeField]
    private Text dateText;

    private List<GameObject> eventDescriptions;
    private int eventDescCount;
    private MedivalDateTime calendarDate;
    private List<GameObject> buttonsToAdd;
    void Awake()
    {
        eventDescriptions = new List<GameObject>();
    }

	public void Init(Dictionary<string, List<string>> _events, Sprite[] _iconSprites, string cellDate,MedivalDateTime skipTimeTo)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        this.calendarDate = skipTimeTo;
        var currTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        var saveSlot = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded");
        SaveDataContainer sd = new SaveDataContainer();
        sd.FromDict(GameUtility.GetGameData().GetSaveData(saveSlot));
        if (sd.hasClearData != "1")
        {
            this.skipButton.SetActive(false);
        }
        if (currTime.Month == 0 && currTime.Day < 4)
        {
            this.skipButton.SetActive(false);
        }
        if (calendarDate.Month < currTime.Month)
        {
            this.skipButton.SetActive(false);
        }
        if (calendarDate.Month == currTime.Month && calendarDate.Day <= currTime.Day)
        {
            this.skipButton.SetActive(false);
        }
        dateText.text = cellDate;
        events = _events;
        iconSprites = _iconSprites;

        if (events.IsNullOrEmpty())
        {
            this.noRecText.SetActive(true);
            this.noEntryText.SetActive(true);
        }

        PopulateEvents();

        foreach(var item in events)
        {
            SelectEvent(item.Key);
            break;
        }

        StartCoroutine(InitInputManager());
    }

    private IEnumerator InitInputManager()
    {
        yield return new WaitForEndOfFrame();
        InputManager inputManager = this.GetComponentInChildren<InputManager>();
        if(inputManager != null)
        {
            inputManager.Init();
            inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, this.Close, "closeText");
            if (skipButton.activeSelf)
            {
                inputManager.AssignFunctions(KBKeyTypes.OnBackspacePressed, this.SkipTimeToThisDate, "jumpToDateText");
            }
            inputManager.AddSection(buttonsToAdd);
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    public void SelectEvent(string key)
    {
        eventDescCount = 1;
        if (!eventDescriptions.IsNullOrEmpty())
        {
            foreach (var item in eventDescriptions)
            {
                Destroy(item);
            }
            eventDescriptions.Clear();
        }
        for (int i = 0; i < events[key].Count; i++)
        {
            var cellInstance = GameObject.Instantiate(eventDescCell, eventDescCell.transform.parent).GetComponent<CalendarEventDescCellScript>();
            cellInstance.gameObject.SetActive(true);
            cellInstance.Init(events[key][i], i == events[key].Count - 1);
            eventDescriptions.Add(cellInstance.gameObject);
            eventDescCount++;
        }
    }
    
    void PopulateEvents() {
        var firstTime = false;
        buttonsToAdd = new List<GameObject>(); 
        foreach (var item in events)
        {
            var cellInstance = GameObject.Instantiate(eventCell, eventCell.transform.parent).GetComponent<CalendarEventCellScript>();
            cellInstance.gameObject.SetActive(true);
            var iconEnum = (Icons)Enum.Parse(typeof(Icons),item.Key.Replace("_ng","").ToUpperInvariant());
            var databaseKey = item.Key.Split(new char[] { '_' })[1] + (item.Key.Contains("_ng")? " ng+" :"") ;
            cellInstance.Init(this,item.Key, this.iconSprites[(int)iconEnum],
                databaseKey);
            cellInstance.GetComponent<Toggle>().isOn = !firstTime;
            buttonsToAdd.Add(cellInstance.gameObject);
            firstTime = true;
        }
    }

    public void SkipTimeToThisDate()
    {
        BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(
            ()=> { BELRENEXSingletonBase<PopupService>.Instance.CloseAllPopups();
                BELRENEXSingletonBase<TownController>.Instance.ProcessSkipToDay(calendarDate); },
            ()=> {; }, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("jumpToDateText"));

    }

    public void Close()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }

}
