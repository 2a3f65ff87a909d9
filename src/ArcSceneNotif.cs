/*
 * Shows an end-of-scene notification for an arc step. It sets up the base dialogue, raises the arc
 * heart display for the girl that the character name resolves to, and plays the relationship
 * level-up sound.
 */
using UnityEngine;
using UnityEngine.Events;
using Fungus;

public class ArcSceneNotif : EndSceneNotif
{

    public ArcSceneNotif(Character speaker, string charaName, string sayText, UnityAction callback = null)
        : base(speaker, charaName, sayText, callback)
    {
    }

    protected override void SayDialog(Character speaker, string charaName, string sayText, UnityEngine.Events.UnityAction callback = null)
    {
        base.SayDialog(speaker, charaName, sayText, callback);
        // This is the raw name passed in, not the localized one the base shows, because the base
        // only reassigns its own copy of the parameter.
        var girl = charaName.StringToGirl();
        saydialogue.ArcUpHeart(girl);
        var dataFromGirl = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(girl).girlData;
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("Relationship_LevelUp_SFX");

    }
}
