/*
 * Unlocked-topic notification. It shows the dialogue through the base class, then plays the
 * relationship-increase sound effect.
 */
using UnityEngine;
using UnityEngine.Events;
using Fungus;

public class UnlockTopicNotif : EndSceneNotif
{
    public UnlockTopicNotif(Character speaker, string charaName, string sayText, UnityAction callback = null)
        : base(speaker, charaName, sayText, callback)
    {
    }

    protected override void SayDialog(Character speaker, string charaName, string sayText, UnityEngine.Events.UnityAction callback = null)
    {
        base.SayDialog(speaker, charaName, sayText, callback);
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_RelationshipIncrease");
    }
}
