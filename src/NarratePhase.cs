/*
 * A tutorial step that shows linesOfText one after another in the town say dialogue, once any
 * fade-in finishes. Each line's continue callback queues the next line. The last line's callback
 * hides the dialogue and ends the phase.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;


[System.Serializable]
public class NarratePhase : TutorialPhase
{

    [SerializeField]
    protected string[] linesOfText;
    [SerializeField]
    protected HelperSide dialogSide;

    int dialogCount;

    public override void InitPhase()
    {
        base.InitPhase();
        if(TransitionHandler.Instance.Transitioning)
        {
            TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone; ;
        }
        else InitTownSay();

        
    }

    private void Instance_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone; ;
        InitTownSay();
    }

    void InitTownSay()
    {
        TownSayDialogue sayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
        sayDialogue.SetLeaveButton(false);
        sayDialogue.SetPosition(dialogSide);
        sayDialogue.SetActive(true);
        sayDialogue.SetNullCharacter();
        sayDialogue.TownShowUI();
        // Unlike HelperTarget's helper text, this dialogue turns on the continue indicator and the
        // next mask.
        sayDialogue.SetContinueIndicator(true);
        sayDialogue.SetNextMaskActive(true);
        QueueDialogs(sayDialogue, () => 
        {
            sayDialogue.TownHideUI();
            sayDialogue.SetActive(false);
            EndPhase();
        });
    }


    /// <summary>
    /// The callback is chosen from dialogCount before it is incremented. With 3 lines, indexes 0
    /// and 1 get callQueue, and index 2, equal to Length - 1, gets endDialog.
    /// </summary>
    void QueueDialogs(TownSayDialogue sayDialog, System.Action onContinue)
    {
        System.Action callQueue = new System.Action(() =>
        {
            QueueDialogs(sayDialog, onContinue);
        });
        System.Action endDialog = new System.Action(() =>
        {
            onContinue();
        });

        string line = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(linesOfText[dialogCount]) as string;
        sayDialog.Say(line, true, true, false, true, null, "", dialogCount >= linesOfText.Length - 1 ? endDialog : callQueue);
        dialogCount++;
    }

}
