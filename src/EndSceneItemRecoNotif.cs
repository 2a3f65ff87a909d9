/*
 * Two end-scene notifications, one for received gold and one for a received item. Each shows the
 * dialogue through the base class and then plays its own sound; the item notification uses the
 * relationship-increase sound.
 */
using Fungus;
using UnityEngine;
using UnityEngine.Events;

public class GoldRecievedNotif : EndSceneNotif
{
    public GoldRecievedNotif(Character speaker, string charaName, string sayText, UnityAction callback = null)
        : base(speaker, charaName, sayText, callback)
    {
    }

    protected override void SayDialog(Character speaker, string charaName, string sayText, UnityEngine.Events.UnityAction callback = null)
    {
        // The base call comes first so the say dialog is set up and showing before the sound
        // plays.
        base.SayDialog(speaker, charaName, sayText, callback);
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("GoldReceivedSFX");
    }

}
public class ItemRecievedNotif : EndSceneNotif
{
    public ItemRecievedNotif(Character speaker, string charaName, string sayText, UnityAction callback = null)
        : base(speaker, charaName, sayText, callback)
    {
    }

    protected override void SayDialog(Character speaker, string charaName, string sayText, UnityEngine.Events.UnityAction callback = null)
    {
        base.SayDialog(speaker, charaName, sayText, callback);
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_RelationshipIncrease");
    }

}
