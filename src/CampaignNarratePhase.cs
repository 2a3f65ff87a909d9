/*
 * A tutorial step that plays the serialized dialogue lines through the campaign controller and
 * moves to the next phase when that dialogue ends. InitPhase builds a fresh queue of new
 * CampaignSayParams in list order, then subscribes to the end event of the returned dialogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class CampaignNarratePhase : TutorialPhase
{
    [SerializeField]
    protected List<CampaignSayParams> narrateDialogue = new List<CampaignSayParams>();
    protected CampaignSayDialogue sayDialogue;
    public override void InitPhase()
    {
        base.InitPhase();
        Queue<CampaignSayParams> sayParams = new Queue<CampaignSayParams>();
        for (int i = 0; i < narrateDialogue.Count; i++)
        {
            sayParams.Enqueue(new CampaignSayParams(narrateDialogue[i].TargetSpeaker, narrateDialogue[i].ToSay, narrateDialogue[i].VA));
        }

        sayDialogue = CampaignController.Instance.SayDialogue(sayParams,true, false,true);
        sayDialogue.OnCampaignDialogueEnded += SayDialogue_OnCampaignDialogueEnded;
        

    }

    private void SayDialogue_OnCampaignDialogueEnded()
    {
        // The handler is removed before DeInitPhase, so a later end event from the same dialogue
        // cannot start nextPhase again.
        sayDialogue.OnCampaignDialogueEnded -= SayDialogue_OnCampaignDialogueEnded;
        DeInitPhase();
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        if (nextPhase != null)
        {
            nextPhase.InitPhase();
        }
    }
}
