/*
 * Hub for the extras menu. It switches between the achievements, scenes and music-room panels and
 * can also start the prologue video or the credits. currentPanel is both an index into buttonsList
 * and the ExtrasMenu value given to OpenPanel, so the list order must follow that enum. Trigger
 * buttons step through the list; escape backs out of nested input sections before closing the
 * popup. The music room is offered only when a MusicRoom folder exists beside the data folder;
 * otherwise the player is asked whether to open the store.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.IO;
using ObriTro;

public class ExtrasController : MonoBehaviour
{
    private const uint SteamAppId = 0u;

    [SerializeField]
    AchievementsController achievementsScript;

    [SerializeField]
    ChaptersController chaptersScript;

    [SerializeField]
    MusicRoomController musicRoomScript;

    [SerializeField]
    Selectable achievementsButton;
    [SerializeField]
    Selectable musicRoomButton;
    [SerializeField]
    Selectable scenesButton;

    [SerializeField]
    InputManager inputManager;

    [SerializeField]
    List<Selectable> buttonsList;

    int currentPanel;
    void Awake()
    {
        // The music-room button is only switched on here; if the folder is missing it keeps
        // whatever active state the scene gave it.
        if(Directory.Exists(GetMusicFolderPath(false)))
        {
            musicRoomButton.gameObject.SetActive(true);
        }
    }

    public void Init()
    {
        // Points the canvas at the main camera, which can change between scenes.
        GetComponent<Canvas>().worldCamera = Camera.main;
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            // On controller, the nav profile is replaced and every explicit neighbour link is
            // cleared, so navigation comes only from the links built below.
            this.inputManager.navProfile = new NavStartProfile();
            foreach (NavigatableButton item in this.inputManager.navButtons)
            {
                item.objSelectDown.obj = null;
                item.objSelectLeft.obj = null;
                item.objSelectRight.obj = null;
                item.objSelectUp.obj = null;
            }
        }
        OpenPanel(0);


        // Only buttons active in the hierarchy are linked, so a hidden music-room button is left
        // out of left/right navigation.
        List<GameObject> group = new List<GameObject>();
        foreach (var item in buttonsList)
        {
            if (item.gameObject.activeInHierarchy)
                group.Add(item.gameObject);
        }

        ObriTroUtilities.SetupListNavLeftRight(ref group);
        this.inputManager.Init(group, true);
        // Enter moves into the current panel's section; the triggers page through buttonsList;
        // escape runs Close.
        this.inputManager.AssignFunctions(KBKeyTypes.OnEnterPressed, UpSection, "");
        this.inputManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, PrevPage, "hintPrevPage");
        this.inputManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, NextPage, "hintNextPage");
        this.inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
    }

    public void DownSection()
    {
        if (inputManager)
        {
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                // Controllers use 1 as the root level and other devices use 0, so a controller
                // never drops below section 1 here.
                if (!inputManager.IsInRootSection(1))
                {
                    inputManager.SectionDown();
                }
            }
            else
            {
                if (!inputManager.IsInRootSection(0))
                {
                    inputManager.SectionDown();
                }
            }
        }
    }

    public void UpSection()
    {
        // Enter goes deeper only while a deeper section exists.
        if (inputManager && !inputManager.IsInLeafSection())
        {
            inputManager.SectionUp();
        }
    }

    public void NextPage()
    {
        // Stops at the last entry: with five buttons, currentPanel 4 does not advance.
        if (currentPanel < buttonsList.Count - 1)
        {
            currentPanel++;

            if (buttonsList[currentPanel] is Toggle)
            {
                // Clearing selection first stops the previously highlighted button from staying
                // selected while the new panel opens. The toggle is set without notifying, so its
                // own listener does not open the panel a second time.
                EventSystem.current.SetSelectedGameObject(null);
                ((Toggle)buttonsList[currentPanel]).SetIsOnWithoutNotify(true);
                OpenPanel(currentPanel);
            }
            else
            {
                // Moving from a toggle to a plain button switches off that toggle's visual state
                // and only selects the button; OpenPanel is not called.
                if (buttonsList[currentPanel - 1] is Toggle)
                {
                    ((Toggle)buttonsList[currentPanel - 1]).SetIsOnWithoutNotify(false);
                }

                EventSystem.current.SetSelectedGameObject(buttonsList[currentPanel].gameObject);
            }

            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                SoundService.Instance.PlaySFX(InputService.Instance.buttonClick);
            }
        }
    }

    public void PrevPage()
    {
        if (currentPanel > 0)
        {
            // Mirrors NextPage in the opposite direction; index 0 is the lower bound.
            currentPanel--;

            if (buttonsList[currentPanel] is Toggle)
            {
                EventSystem.current.SetSelectedGameObject(null);
                ((Toggle)buttonsList[currentPanel]).SetIsOnWithoutNotify(true);
                OpenPanel(currentPanel);
            }
            else
            {
                if (buttonsList[currentPanel + 1] is Toggle)
                {
                    ((Toggle)buttonsList[currentPanel + 1]).SetIsOnWithoutNotify(false);
                }

                EventSystem.current.SetSelectedGameObject(buttonsList[currentPanel].gameObject);
            }

            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                SoundService.Instance.PlaySFX(InputService.Instance.buttonClick);
            }
        }
    }

    public void OpenPanel(int menuId)
    {
        switch ((ExtrasMenu)menuId)
        {
            case ExtrasMenu.ACHIEVEMENTS:
                ((Toggle)achievementsButton).SetIsOnWithoutNotify(true);
                ToggleAchievements(achievementsButton as Toggle);
                // The achievements page turns off the enter callback, while the scenes and music
                // room pages turn it back on.
                inputManager.CallEnterCallback = false;
                break;
            case ExtrasMenu.PROLOGUE:
                PlayPrologueVid();
                if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
                {
                    // With a controller, focus steps back to the previous entry after the video
                    // starts, so the prologue entry does not stay current.
                    PrevPage();
                }
                break;
            case ExtrasMenu.CREDITS:
                PlayCredits();
                break;
            case ExtrasMenu.SCENES:
                ((Toggle)scenesButton).SetIsOnWithoutNotify(true);
                ToggleScenesMenu(scenesButton as Toggle);
                inputManager.CallEnterCallback = true;
                break;
            case ExtrasMenu.MUSIC_ROOM:
                ((Toggle)musicRoomButton).SetIsOnWithoutNotify(true);
                ToggleMusicRoom(musicRoomButton as Toggle);
                inputManager.CallEnterCallback = true;
                break;

            default:
                break;
        }
    }
    public void ChangePanelId(int menuId)
    {
        // Updates the index without opening a panel or saving it to PlayerPrefs.
        currentPanel = menuId;
    }

    public void ToggleAchievements(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // Deactivating the other panels runs their OnDisable, which destroys their cells and
            // removes their input sections.
            chaptersScript.gameObject.SetActive(false);
            musicRoomScript.gameObject.SetActive(false);
            // Activated before Init so that AchievementsController.Awake has created its cell list
            // before Init reads it.
            achievementsScript.gameObject.SetActive(true);
            achievementsScript.Init();

            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                // On controller, focus goes straight into the new panel's section.
                UpSection();
            }
            // Called with its own value, so this only saves the current index to PlayerPrefs.
            UpdateCurrentPanel(currentPanel);
        }
    }

    public void ToggleMusicRoom(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // Rechecked on each open, so adding or removing the folder while the menu is open
            // changes what happens.
            if (Directory.Exists(GetMusicFolderPath(false)))
            {
                chaptersScript.gameObject.SetActive(false);
                achievementsScript.gameObject.SetActive(false);
                musicRoomScript.gameObject.SetActive(true);
                musicRoomScript.Init();

                if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
                {
                    UpSection();
                }

                UpdateCurrentPanel(currentPanel);
            }
            else
            {
                // Confirming runs CheckStore; cancelling does nothing.
                PopupService.Instance.ShowConfirmationPopup(
                    CheckStore,
                    () => { },
                    LocalizationService.Instance.GetLocalizedText("soundTrackBuyText"),
                    "",
                    "Buy",
                    "Cancel");
            }
        }
    }

    void CheckStore()
    {
        {
            // Opens the store in the Steam overlay when Steam is running and the overlay is on;
            // otherwise it falls back to the store page in a browser.
            if (SteamManager.Initialized && Steamworks.SteamUtils.IsOverlayEnabled())
            {
                Steamworks.SteamFriends.ActivateGameOverlayToStore(new Steamworks.AppId_t(SteamAppId), Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
            }
            else
            {
                Application.OpenURL("https://store.steampowered.com/app/" + SteamAppId + "/");
            }

        }
    }

    public void ToggleScenesMenu(Toggle toggle)
    {
        if (toggle.isOn)
        {
            chaptersScript.gameObject.SetActive(true);
            musicRoomScript.gameObject.SetActive(false);
            achievementsScript.gameObject.SetActive(false);
            chaptersScript.Init();

            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                UpSection();
            }

            UpdateCurrentPanel(currentPanel);
        }
    }

    private void UpdateCurrentPanel(int id)
    {
        currentPanel = id;
        // The key is prefixed with the prefs version, so a different version reads a different
        // key.
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "ExtrasLastMenuOpened", currentPanel);
    }

    private void PlayPrologueVid()
    {
        // The menu music stops for the video, and the callback restarts BGMMainMenu when the video
        // popup reports back.
        SoundService.Instance.StopBGM(false);
        PopupService.Instance.ShowVideoPopup("prologue", true,false,null,(param)=>
        {
            SoundService.Instance.PlayBGM("BGMMainMenu");
        });
    }
    private void PlayCredits()
    {
        PopupService.Instance.ShowCredits(null, true);
    }
    public void Close()
    {
        bool isUsingController = GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER;

        // A controller backs out while currentSection is above 0, other devices while it is above
        // 1; at the base level the whole popup closes.
        if (isUsingController && InputService.Instance.activeManager.currentSection > 0
            || !isUsingController && InputService.Instance.activeManager.currentSection > 1)
        {
            DownSection();
        }
        else
            PopupService.Instance.CloseTopestPopup();

    }

    public string GetMusicFolderPath(bool isOpenFolder)
    {
        string buildPath = Application.dataPath;
        int takeBackAmount = 1;

        takeBackAmount = 1;

        // Drops the last path segment of dataPath to reach its parent folder: C:/Games/X/X_Data
        // becomes C:/Games/X/MusicRoom.
        string[] candidate = buildPath.Split('/');
        buildPath = "";
        for (int i = 0; i < candidate.Length - takeBackAmount; i++)
        {
            buildPath += candidate[i];
            if (i < candidate.Length - takeBackAmount - 1)
            {
                buildPath += "/";
            }
        }

        buildPath += "/MusicRoom";
        if (isOpenFolder)
            return "file://" + buildPath;

        return buildPath;
    }
}
