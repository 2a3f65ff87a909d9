/*
 * Drives a paged save and load slot screen. Init picks the title from the mode, builds nine page
 * objects, restores the last viewed page from PlayerPrefs and fills its six slots. Changing page
 * creates slot objects on demand for the target page and its neighbours, fills them from save
 * data, and rebuilds controller navigation whenever any of those pages first gets slots. A slot
 * click branches on the SaveLoadType into a confirmation popup or a direct action. The chosen slot
 * waits in pendingSlot until the callback saves, starts new game plus, or loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;
using UnityEngine.EventSystems;

public class LoadGame : MonoBehaviour
{
    /// <summary>
    /// Fetched on the first run of UpdateInputNavigation; NextPage, PrevPage and ChangePage
    /// dereference it, so navigation must have been built once before they run.
    /// </summary>
    private InputManager inpManager;
    
    #region Editor References
    [SerializeField] private GameObject pageObjSource;
    [SerializeField] private Text titleText;
    [SerializeField] private List<Image> currentPageHighlights = new List<Image>();
    #endregion

    #region Global Variables
    /// <summary>
    /// Set from the restored page in Init; UpdateInputNavigation lowers it whenever openPage falls
    /// below it.
    /// </summary>
    private int firstPage = 1;
    /// <summary>
    /// One-based page index; ChangePage reads currentPageHighlights at openPage - 1, so that list
    /// needs one image per page.
    /// </summary>
    private int openPage = 1;
    /// <summary>
    /// Slots per page, so page p holds slot ids (p - 1) * 6 + 1 through p * 6; for example, page 3
    /// holds 13 to 18. LoadGamePage keeps its own copy of this count, and both must agree.
    /// </summary>
    private static int totalSlots = 6;
    #endregion

    #region Containers
    private List<LoadGamePage> pages = new List<LoadGamePage>();
    /// <summary>
    /// Keyed by pageId and filled only by UpdateInputNavigation, with one profile per complete
    /// group of six slot buttons.
    /// </summary>
    private Dictionary<int, NavStartProfile> pageNavProfiles = new Dictionary<int, NavStartProfile>();
    #endregion

    private SaveLoadType saveLoadType;

    /// <summary>
    /// Set by EnterGame and cleared by ClosePopup or at the end of SetupData; SetupData does
    /// nothing while it is false.
    /// </summary>
    private bool isLoading;
    private GameObject timeTransitionPopup;
    /// <summary>
    /// Slot picked in OnClickSlot, held across the confirmation popup for whichever callback then
    /// acts on it.
    /// </summary>
    private int pendingSlot;

    #region Setup
    public void Init(SaveLoadType _saveLoadType)
    {
        EventSystem.current.SetSelectedGameObject(null);

        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

        saveLoadType = _saveLoadType;

        // Every mode other than Load shows the slot selection title.
        if(saveLoadType != SaveLoadType.Load)
        {
            titleText.text = LocalizationService.Instance.GetLocalizedText("selectSlotText");
        } 
        else
        {
            titleText.text = LocalizationService.Instance.GetLocalizedText("loadGameText");
        }

        InstanciatePages();

        // The key carries the prefs version prefix, the same key that OnPageChange and
        // LoadGamePage.ActivateSlots write; with no stored value it falls back to page 1.
        firstPage = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SavePage", 1);
        openPage = firstPage;

        // The first fill is not tweened, so the row jumps straight to the restored page.
        InitializeSlots(openPage, false);
    }

    /// <summary>
    /// Rebuilds controller and keyboard navigation over every slot button created so far. The
    /// buttons are collected after the end of the frame, then handed to InputManager after a
    /// further 0.1 seconds, together with the close and page-change bindings.
    /// </summary>
    private IEnumerator UpdateInputNavigation()
    {
        yield return new WaitForEndOfFrame();

        // On later runs the existing manager is torn down before re-initialising; the first run
        // only fetches the component.
        if (inpManager != null)
        {
            inpManager.DeInit(false);
        }
        else
        {
            inpManager = GetComponent<InputManager>();
        }

        List<GameObject> buttonsToAdd = new List<GameObject>();

        foreach(LoadGamePage pageElem in pages)
        {
            // pages[pageId - 1] is the same page as pageElem, because InstanciatePages adds pages
            // in pageId order. Pages with no slots yet contribute nothing, so the list holds
            // created slots page by page.
            foreach(SlotComponentsHolder slotElem in pages[pageElem.pageId - 1].SlotObjects)
            {
                buttonsToAdd.Add(slotElem.gameObject);
            }
        }
        
        yield return new WaitForSeconds(.1f);

        inpManager.Init(buttonsToAdd, false);

        inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnSelectClose, "closeText");
        inpManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, PrevPage, "hintPrevPage");
        inpManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, NextPage, "hintNextPage");

        ObriTroUtilities.SetupGridNav(ref buttonsToAdd, 3, 18, ObriTroUtilities.NavOrientation.Vertical);

        NavStartProfile _navStartProfile = new NavStartProfile();

        // Keeps firstPage at the lowest page opened so far.
        if(openPage < firstPage)
        {
            firstPage = openPage;
        }

        // j counts buttons within each group of six. The first button becomes the start target in
        // all four directions, and at the sixth button the profile is stored under that button's
        // page. For example, with pages 2 to 4 created, buttons 0 to 5 give page 2's profile, 6 to
        // 11 give page 3's and 12 to 17 give page 4's.
        int j = 0;

        pageNavProfiles.Clear();

        for (int i = 0; i < buttonsToAdd.Count; i++)
        {
            j++;
            if (j == 1)
            {
                _navStartProfile.m_SelectUp = buttonsToAdd[i].GetComponent<Selectable>();
                _navStartProfile.m_SelectLeft = _navStartProfile.m_SelectUp;
                _navStartProfile.m_SelectRight = _navStartProfile.m_SelectUp;
                _navStartProfile.m_SelectDown = _navStartProfile.m_SelectUp;
            }
            if (j == totalSlots)
            {
                // Add throws on a duplicate key, which is why the dictionary is cleared before the
                // loop.
                pageNavProfiles.Add(buttonsToAdd[i].GetComponentInParent<LoadGamePage>().pageId, _navStartProfile);
                _navStartProfile = new NavStartProfile();
                j = 0;
            }
        }

        // Throws KeyNotFoundException if the open page had no created slots among the collected
        // buttons.
        inpManager.navProfile = pageNavProfiles[openPage];
    }

    /// <summary>
    /// Clones pageObjSource nine times under its own parent, activating each clone and numbering
    /// pageIds 1 to 9 in list order; pages.Count therefore bounds NextPage.
    /// </summary>
    private void InstanciatePages()
    {
        for (int i = 1; i <= 9; i++)
        {
            GameObject newPage = Instantiate(pageObjSource, pageObjSource.transform.parent);
            LoadGamePage loadGamePage = newPage.GetComponent<LoadGamePage>();
            newPage.SetActive(true);
            loadGamePage.pageId = i;
            pages.Add(loadGamePage);
        }
    }

    /// <summary>
    /// Fills and selects the page now, and scrolls to it one frame later through ScrollContent.
    /// </summary>
    private void InitializeSlots(int page, bool doTween = false)
    {
        ChangePage(page);

        StartCoroutine(ScrollContent(page, doTween));
    }

    private IEnumerator ScrollContent(int page, bool doTween)
    {
        // Waiting for the end of the frame means positions are read after this frame's page
        // changes have been applied.
        yield return new WaitForEndOfFrame();

        var pageToScroll = pages.Find(x => x.pageId == page);
        // Uses the first scroller found under the page, which is one of its slots; Find returns
        // null for a page id outside 1 to 9.
        pageToScroll.gameObject.GetComponentInChildren<LoadGamePageScroller>().ScrollToPage(doTween);
    }
    #endregion

    #region Pages
    /// <summary>
    /// Both the EventSystem selection and InputManager's current button are cleared, so nothing
    /// stays focused on the page just left.
    /// </summary>
    public void NextPage()
    {
        if (openPage < pages.Count)
        {
            ChangePage(openPage + 1);

            StartCoroutine(ScrollContent(openPage, true));

            EventSystem.current.SetSelectedGameObject(null);
            inpManager.currentButton = null;
        }
    }

    public void PrevPage()
    {
        if (openPage > 1)
        {
            ChangePage(openPage - 1);

            StartCoroutine(ScrollContent(openPage, true));

            EventSystem.current.SetSelectedGameObject(null);
            inpManager.currentButton = null;

        }
    }

    public void ChangePage(int page)
    {
        // The old page's highlight is switched off before openPage changes, then the new page's
        // highlight is switched on.
        currentPageHighlights[openPage - 1].enabled = false;
        openPage = page;
        currentPageHighlights[openPage - 1].enabled = true;

        // This is the slot count on earlier pages; page 2 gives 6, so its slots are 7 to 12.
        int slotNo = (page - 1) * totalSlots;

        var pageAsset = pages.Find(x => x.pageId == page);
        var prevPageAsset = pages.Find(x => x.pageId == page - 1);
        var nextPageAsset = pages.Find(x => x.pageId == page + 1);

        // Becomes true when the page or either neighbour created its slots during this call. Init
        // runs on all three pages that exist, but once one returns true, the rest are called only
        // for their slot creation.
        bool isFirstTimeOpeningPage = false;

        isFirstTimeOpeningPage = pageAsset.Init();

        if (!isFirstTimeOpeningPage)
        {
            if (prevPageAsset)
            {
                isFirstTimeOpeningPage = prevPageAsset.Init();
            }
        }
        else
        {
            prevPageAsset?.Init();
        }

        if (!isFirstTimeOpeningPage)
        {
            if (nextPageAsset)
            {
                isFirstTimeOpeningPage = nextPageAsset.Init();
            }
        }
        else
        {
            nextPageAsset?.Init();
        }

        for (int i = 0; i < totalSlots; i++)
        {
            int loadID = slotNo + i + 1;

            // An empty slot gets the current time in Unix seconds and no save details.
            if (GameUtility.GetGameData().ContainsSaveData(loadID) == false)
            {
                var timeSinceEpoch = (DateTime.UtcNow - new DateTime(1970, 1, 1));
                int epoch = (int)timeSinceEpoch.TotalSeconds;
                pageAsset.SlotObjects[i].Init(loadID, epoch);
            }
            else
            {
                var dict = GameUtility.GetGameData().GetSaveData(loadID);
                SaveDataContainer saveDataContainer = new SaveDataContainer();
                saveDataContainer.FromDict(dict);
                int dif = 0;
                // TryParse leaves dif at 0 for missing or non-numeric text, so only a positive
                // difficulty shows the star. timeCreatedEpoch uses int.Parse and throws on bad
                // text. Only the exact string "1" in hasClearData marks new game plus.
                int.TryParse(saveDataContainer.difficulty, out dif);
                pageAsset.SlotObjects[i].Init(loadID, int.Parse(saveDataContainer.timeCreatedEpoch), saveDataContainer.mcName, saveDataContainer.month, saveDataContainer.day, saveDataContainer.highestGirl, dif > 0 ? true : false, saveDataContainer.hasClearData == "1" ? true : false);
            }
        }
        // When slots were created, navigation is rebuilt and that coroutine assigns the profile
        // itself; otherwise the stored profile is applied immediately.
        if (isFirstTimeOpeningPage)
        {
            StartCoroutine(UpdateInputNavigation());
            return;
        }

        inpManager.navProfile = pageNavProfiles[openPage];
    }
    #endregion

    #region Navigation
    /// <summary>
    /// With a main UI present, closing happens only when a popup is open and the main UI is not
    /// fading, and TweenFadeMainUI(true) runs first; without one, the top popup closes
    /// unconditionally.
    /// </summary>
    public void OnSelectClose()
    {
        ActionSelectionScript mainUI = FindObjectOfType<ActionSelectionScript>();

        if (mainUI != null)
        {
            if (PopupService.Instance.CheckIfHasPopup() && !mainUI.isFading)
            {
                mainUI.TweenFadeMainUI(true);
                PopupService.Instance.CloseTopestPopup(true);
            }
        }
        else
        {
            PopupService.Instance.CloseTopestPopup(true);
            return;
        }
    }
    #endregion

    #region Button Functions
    /// <summary>
    /// Ignored while a popup fade runs. Scene data is cleared before any branch, including ones
    /// later cancelled. New, NewGamePlus and Save ask for confirmation only when the slot holds
    /// data; Load always shows a popup, which confirms loading for a filled slot or gives a notice
    /// for an empty one.
    /// </summary>
    public void OnClickSlot(int slot)
    {
        if (!PopupService.Instance.isFading)
        {
            pendingSlot = slot;

            DataContainerBase<VNDataManager>.Instance.ClearSceneData();
            switch (saveLoadType)
            {
                case SaveLoadType.Load:
                    if (GameUtility.GetGameData().ContainsSaveData(slot))
                    {
                        PopupService.Instance.ShowConfirmationPopup(EnterGame, ClosePopup, LocalizationService.Instance.GetLocalizedText("loadSaveDataText") + " " + slot + "?");
                    }
                    else
                    {
                        PopupService.Instance.ShowConfirmationPopup(ClosePopup, LocalizationService.Instance.GetLocalizedText("slotNoDataText"));
                    }
                    break;
                case SaveLoadType.NewGamePlus:
                    if (GameUtility.GetGameData().ContainsSaveData(slot))
                    {
                        PopupService.Instance.ShowConfirmationPopup(SaveNGPlusData, ClosePopup, LocalizationService.Instance.GetLocalizedText("overwriteSaveDataText") + " " + slot + "?");
                    }
                    else
                    {
                        SaveNGPlusData();
                    }
                    break;
                case SaveLoadType.New:
                    if (GameUtility.GetGameData().ContainsSaveData(slot))
                    {
                        PopupService.Instance.ShowConfirmationPopup(EnterGame, ClosePopup, LocalizationService.Instance.GetLocalizedText("overwriteSaveDataText") + " " + slot + "?");
                    }
                    else
                    {
                        EnterGame();
                    }
                    break;
                case SaveLoadType.Save:
                    if (GameUtility.GetGameData().ContainsSaveData(slot))
                    {
                        PopupService.Instance.ShowConfirmationPopup(SaveData, ClosePopup, LocalizationService.Instance.GetLocalizedText("overwriteSaveDataText") + " " + slot + "?");
                    }
                    else
                    {
                        SaveData();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The slot is recorded in PlayerPrefs and in the data manager's SaveSlot before
    /// ProcessEndDay(true) runs; the town dialogue is hidden afterwards.
    /// </summary>
    private void SaveData()
    {
        PopupService.Instance.CloseAllPopups();

        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", pendingSlot);
        PlayerPrefs.Save();
        DataContainerManagerBase<LEDataContainerManager>.Instance.SaveSlot = pendingSlot;
        TownController.Instance.ProcessEndDay(true);

        TownSayDialogue tsd = TownController.Instance.townSayDialogue;
        tsd.TownHideUI();
        tsd.SetActive(false);
    }

    /// <summary>
    /// Does the same slot bookkeeping as SaveData, then calls UpdateSaveDataOnNewDay(null), stops
    /// the music and calls SetUpGame(true).
    /// </summary>
    private void SaveNGPlusData()
    {
        PopupService.Instance.CloseAllPopups();

        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", pendingSlot);
        PlayerPrefs.Save();
        DataContainerManagerBase<LEDataContainerManager>.Instance.SaveSlot = pendingSlot;

        DataContainerManagerBase<LEDataContainerManager>.Instance.UpdateSaveDataOnNewDay(null);

        SoundService.Instance.StopBGM(true);

        DataContainerManagerBase<LEDataContainerManager>.Instance.SetUpGame(true);
    }

    /// <summary>
    /// SetupData is gated on isLoading, so the flag has to be set before the call.
    /// </summary>
    private void EnterGame()
    {
        isLoading = true;
        SoundService.Instance.StopBGM(true);

        SetupData();
    }

    private void ClosePopup()
    {
        isLoading = false;
    }

    /// <summary>
    /// Load and NewGamePlus load the chosen slot, read back from PlayerPrefs just after being
    /// written. New calls LoadGame with the fixed id 99999 and sets a version string built from
    /// GameData constants. Every path that passes the gate ends in SetUpGame(false).
    /// </summary>
    private void SetupData()
    {
        if (isLoading)
        {
            PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", pendingSlot);
            PlayerPrefs.Save();

            if (saveLoadType == SaveLoadType.Load || saveLoadType == SaveLoadType.NewGamePlus)
            {
                GameLoader.Instance.LoadGame(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded"));
                LEDataContainerManager.Instance.ManualLoad();
            }
            else
            {
                GameLoader.Instance.LoadGame(99999);
                LEDataContainerManager.Instance.GameSaveVer = "Save " + GameData.SAVE_DATA_VERSION + " : " +
                                                            GameData.GAME_VERSION + "_" +
                                                            GameData.BUILD_TYPE;
            }

            isLoading = false;

            LEDataContainerManager.Instance.SetUpGame(false);
        }
    }
    #endregion

    #region Events
    /// <summary>
    /// Remembers the page under the versioned SavePage key so the next Init reopens it, then fills
    /// the page and tweens to it.
    /// </summary>
    public void OnPageChange(int page)
    {
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "SavePage", page);

        InitializeSlots(page, true);
    }
    #endregion
}
