/*
 * Backs a sound test scene's buttons: every method forwards to the SoundService singleton, and the
 * play and stop methods turn a button index of 1 or 2 into a fixed audio ID. BGM_willFade and
 * SFX_concurrently are read at call time and passed through as that call's options.
 */
using UnityEngine;

/// <summary>
/// THIS IS FOR SAMPLE SCENE ONLY. NOT TO BE INCLUDED IN PRODUCTION SCRIPT
/// </summary>
public class SoundTestSample : MonoBehaviour {

    public bool BGM_willFade;
    public bool SFX_concurrently;
    public bool SFX_willFade;
    public bool VA_willFade;

    /// <summary>
    /// Closes the topmost popup without its close sound effect.
    /// </summary>
    public void Close() {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(playSfx: false);
    }

    public void PlayBGM(int index) {
        string audioID = "";

        // Any index other than 1 or 2 leaves the ID empty, and that empty ID is still sent to the
        // service.
        switch (index) {
            case 1:
                audioID = "trollolo"; // insert sound id here.
                break;
            case 2:
                audioID = "006-fenith-island";
                break;
        }

        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(audioID, BGM_willFade);
    }

    public void PlaySFX(int index) {
        string audioID = "";

        switch (index) {
            case 1:
                audioID = "Omae"; // insert sound id here.
                break;
            case 2:
                audioID = "PhoneRingingSFX";
                break;
        }

        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(audioID, SFX_concurrently);
    }

    /// <summary>
    /// StopLoopingSFX maps the same index to the same ID, so a sound started here with index 2 is
    /// stopped there with index 2.
    /// </summary>
    public void PlayLoopingSFX(int index) {
        string audioID = "";

        switch (index) {
            case 1:
                audioID = "Omae"; // insert sound id here.
                break;
            case 2:
                audioID = "PhoneRingingSFX";
                break;
        }

        BELRENEXSingletonBase<SoundService>.Instance.PlayLoopingSound(audioID);
    }

    public void StopLoopingSFX(int index) {
        string audioID = "";

        switch (index) {
            case 1:
                audioID = "Omae"; // insert sound id here.
                break;
            case 2:
                audioID = "PhoneRingingSFX";
                break;
        }

        BELRENEXSingletonBase<SoundService>.Instance.StopLoopingSound(audioID);
    }

    /// <summary>
    /// Stops every looping sound at once, whichever index started it.
    /// </summary>
    public void StopAllLoopingSounds() {
        BELRENEXSingletonBase<SoundService>.Instance.StopAllLoopingSounds();
    }

    public void PlayVA(int index) {
        string audioID = "";

        switch (index) {
            case 1:
                audioID = "rollneed"; // insert sound id here.
                break;
            case 2:
                audioID = "CH2S1_ISABELLA_001";
                break;
        }

        BELRENEXSingletonBase<SoundService>.Instance.PlayVoice(audioID, "Test");
    }

    public void PauseBGM() {
        BELRENEXSingletonBase<SoundService>.Instance.PauseBGM(false);
    }

    public void ResumeBGM() {
        BELRENEXSingletonBase<SoundService>.Instance.ResumeBGM(false);
    }

    public void StopBGM() {
        BELRENEXSingletonBase<SoundService>.Instance.StopBGM(false);
    }

    /// <summary>
    /// PauseAllSound, ResumeAllSound and StopAllSound call the service's all-sound variants, which
    /// take no flag, unlike the BGM calls above that pass false.
    /// </summary>
    public void PauseAllSound() {
        BELRENEXSingletonBase<SoundService>.Instance.PauseAllSounds();
    }

    public void ResumeAllSound() {
        BELRENEXSingletonBase<SoundService>.Instance.ResumeAllSounds();
    }

    public void StopAllSound() {
        BELRENEXSingletonBase<SoundService>.Instance.StopAllSounds();
    }
}
