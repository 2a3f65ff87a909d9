/*
 * Plays scripted dialogue on fertility days. When the town processes a new day and the VN flag
 * Is_FertilityDay is set, it waits for the time transition tween to end and shows two start-of-day
 * lines. It also listens for the first move into the plaza and shows two more lines once that
 * fade-in is done. Each listener removes itself once used.
 */
using UnityEngine;
using ObriTro;

public class FertilityDayScript : MonoBehaviour
{
    private TownSayDialogue townSayDialogue;

    private TownController townController;

    private VNDataManager vnData;

    private bool hasEnteredPlaza;

    /// <summary>
    /// The place listener is removed first, so repeated new days never subscribe it twice.
    /// </summary>
    private void TownController_OnProcessNewDay(object[] param)
    {
        NewTownPlacesController.Instance.OnTransitionToPlace -= Instance_OnTransitionToSpecificPlace;
        if (vnData.GetBool("Is_FertilityDay"))
        {
            hasEnteredPlaza = false;
            Debug.Log("Fertility Day Detected");
            PopupService.Instance.timeTransitionObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += InitStartDayDialogues;
            NewTownPlacesController.Instance.OnTransitionToPlace += Instance_OnTransitionToSpecificPlace;
        }
    }


    private void Instance_OnTransitionToSpecificPlace(TownLocations location)
    {
        // hasEnteredPlaza blocks a second plaza entry on the same day. The dialogue waits for the
        // transition's OnFadeInDone.
        if (location == TownLocations.PLAZA && !hasEnteredPlaza)
        {
            NewTownPlacesController.Instance.OnTransitionToPlace -= Instance_OnTransitionToSpecificPlace;
            hasEnteredPlaza = true;
            TransitionHandler.Instance.OnFadeInDone += InitEnterPlazaDialogues;
        }
    }

    private void InitEnterPlazaDialogues()
    {
        TransitionHandler.Instance.OnFadeInDone -= InitEnterPlazaDialogues;
        InitTownSay();
        QueueDialogues(new string[]{
            "fertilityDay_2",
            "fertilityDay_3",
        });
    }
    private void InitStartDayDialogues()
    {
        PopupService.Instance.timeTransitionObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= InitStartDayDialogues;
        InitTownSay();
        QueueDialogues(new string[]{
            "fertilityDay_0",
            "fertilityDay_1",
        });
    }

    /// <summary>
    /// The lambda captures count, and count is incremented after Say, so the queued call reads the
    /// next index. Example with two keys: key 0 is said with queueAction and count becomes 1. When
    /// the player continues, key 1 is said with finishSayAction, which hides the UI.
    /// </summary>
    private void QueueDialogues(string[] dialogues, int count = 0)
    {
        System.Action queueAction = () =>
        {
            QueueDialogues(dialogues, count);
        };

        System.Action finishSayAction = () =>
        {
            townSayDialogue.TownHideUI();
        };

        string localizeText = LocalizationService.Instance.GetLocalizedText(dialogues[count]);
        townSayDialogue.Say(localizeText, true, true, false, true, null, "", count < dialogues.Length - 1 ? queueAction : finishSayAction, 60f);
        count++;
    }

    private void InitTownSay()
    {
        townSayDialogue = TownController.Instance.townSayDialogue;
        townSayDialogue.SetLeaveButton(false);
        townSayDialogue.SetPosition(HelperSide.BOTTOM);
        townSayDialogue.SetActive(true);
        townSayDialogue.SetNullCharacter();
        townSayDialogue.TownShowUI();
        townSayDialogue.SetContinueIndicator(true);
        townSayDialogue.SetNextMaskActive(true);
    }

    private void OnEnable()
    {
        townController = TownController.Instance;
        vnData = DataContainerBase<VNDataManager>.Instance;
        townController.OnProcessNewDay += TownController_OnProcessNewDay;
    }

    /// <summary>
    /// Only the new-day listener is removed here. The place listener is removed in OnDestroy, after
    /// checking that the controller still exists.
    /// </summary>
    private void OnDisable()
    {
        townController.OnProcessNewDay -= TownController_OnProcessNewDay;
    }

    private void OnDestroy()
    {
        if (NewTownPlacesController.Instance != null)
            NewTownPlacesController.Instance.OnTransitionToPlace -= Instance_OnTransitionToSpecificPlace;
    }
}
