using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ObriTro;

public class GameMenuUITime : MonoBehaviour
{
    //external variables
    public static float SCHEDULED_TIMECHANGE_DURATION = 2f;

    //private variables
    private CanvasGroup m_CanvasGroup;
    private TownController townController;
    private GameDataHolder gameDataHolder;
    public static GameMenuUITime Instance = null;

    //public variables
    public Text timeText;
    public Text dateText;
    public Text meridiemText;
    MedivalDateTime currentTime;

    bool overSleepTriggered = false;

    void OnEnable()
    {
        Instance = this;
        m_CanvasGroup = transform.parent.GetComponent<CanvasGroup>();
        if (townController == null && TownController.Instance != null)
        {
            townController = TownController.Instance;
            townController.OnProcessNewDay += TownController_OnProcessNewDay;
        }

        currentTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        DataContainerBase<TimeDataContainer>.Instance.OnTimeUpdated += TweenTime_OnTimeUpdated;

        SceneService.Instance.OnSceneLoaded += OnSceneLoadedEventHandler;
    }

    void OnDisable()
    {
        if (townController != null)
        {
            townController.OnProcessNewDay -= TownController_OnProcessNewDay;
        }

        DataContainerBase<TimeDataContainer>.Instance.OnTimeUpdated -= TweenTime_OnTimeUpdated;

        SceneService.Instance.OnSceneLoaded -= OnSceneLoadedEventHandler;
    }

    private void TownController_OnProcessNewDay(object[] param)
    {
        overSleepTriggered = false;
    }
    
    private void OnSceneLoadedEventHandler(Scene scene)
    {
        // Should cover all most cases
        AlterText();
    }

    void TweenTime_OnTimeUpdated(MedivalDateTime newTime, float duration)
    {
        if (gameObject != null)
        {
            int from = currentTime.ToMins();
            int to = newTime.ToMins();

            iTween.ValueTo(this.gameObject, iTween.Hash("name", "TimeUITween",
                "from", from,
                "to", to,
                "time", duration,
                "easeType", iTween.EaseType.easeOutQuad,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    int val = Mathf.RoundToInt((float)newVal);
                    int tempDay = val / 43200;
                    int tempHour = (val - (tempDay * 43200)) / 1440;
                    int tempMins = (val - (tempDay * 43200) - (tempHour * 1440)) / 60;
                    int tempSecs = val - (tempDay * 43200) - (tempHour * 1440) - (tempMins * 60);

                    currentTime = new MedivalDateTime(tempDay, tempHour, tempMins, tempSecs);

                    if(!overSleepTriggered && PlayerDataContainer.Instance.IsOversleep && currentTime.Hour == 0 && currentTime.Mins > 0) // if oversleep has occured
                    {
                        if (gameObject != null)
                        {
                            iTween.StopByName(this.gameObject, "TimeUITween");
                        }
                        overSleepTriggered = true;
                        currentTime = new MedivalDateTime(tempDay, tempHour, 0, 0);

                    }
                    AlterText();
                })
                )
            );
        }
    }

    public void SetRenderMode(bool isOverlay)
    {
        RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        if (!isOverlay)
        {
            renderMode = RenderMode.ScreenSpaceCamera;
        }

        transform.parent.GetComponent<Canvas>().renderMode = renderMode;
    }

    public void Fade(bool fadeIn, BELRENEXAction m_callback = null)
    {
        if (fadeIn)
        {
            m_CanvasGroup.alpha = 1f;
            if (m_callback != null)
            {
                m_callback();
            }
        }
        else
        {
            LeanTween.value(this.gameObject, 1f, 0f, 0.5f)
                .setOnUpdate((float v) => {
                    m_CanvasGroup.alpha = v;
                })
                .setOnComplete(() => {
                    if (m_callback != null)
                    {
                        m_callback();
                    }
                });
        }
    }

    void AlterText() // changes the texts after transition animation
    {
        string[] time = currentTime.GetTimeString(currentTime.Hour, currentTime.Mins, false).Split(' ');
        timeText.text = time[0];
        meridiemText.text = time[1];

        dateText.text = currentTime.GetCurrentDayString(currentTime.Day, false) + " " + currentTime.GetDayString(currentTime.Day) + ", "
            + LocalizationService.Instance.GetLocalizedText("monthText") + currentTime.GetMonthString();
    }

    public void OnClickOptions()
    {
        PopupService.Instance.ShowOptionsPopup();
    }

    public void OnClickReturnToMainMenu()
    {
        PopupService.Instance.ShowConfirmationPopup(ReturnToMain, () => { },
            LocalizationService.Instance.GetLocalizedText("returnToMainText"));
    }

    public void OnClickQuitGame()
    {
        PopupService.Instance.ShowConfirmationPopup(ExitGame, () => { },
            LocalizationService.Instance.GetLocalizedText("quitText"));
    }

    void ReturnToMain()
    {
        SceneService.Instance.LoadScene("mainMenuScene");
    }

    void ExitGame()
    {
        Application.Quit();
    }
}
