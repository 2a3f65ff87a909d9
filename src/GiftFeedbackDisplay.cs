/*
 * Narration phase that also plays a voice clip. It builds the bundle name from a va/ prefix plus
 * the lower-cased bundle name for the fixed clip name, then loads the clip through the asset
 * service. If the clip is found it is played, otherwise an error naming the bundle and clip is
 * logged. Ending the phase chains to GIFT_HIGHLIGHT_AMY.
 */
using UnityEngine;

[System.Serializable]
public class GiftFeedbackDisplay : NarratePhase
{
    public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.GIFT_NARRATE_FEEDBACK; } }

    public override void InitPhase()
    {
        base.InitPhase();
        string realFilename = "TUTORIAL2-2_SQUIRE_003";
        string bundleName = "va/" + AssetBundleConstants.GetVABundleName(realFilename).ToLower();
        AudioClip clip = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<AudioClip>(bundleName, realFilename, false);
        if (clip != null)
        {
            BELRENEXSingletonBase<SoundService>.Instance.PlayVoice(clip);
        }
        else
        {
            Debug.LogError("No tutorial va found " + bundleName + " : " + realFilename);
        }
    }

    public override void DeInitPhase()
    {
        base.DeInitPhase();
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_HIGHLIGHT_AMY);
    }
}
