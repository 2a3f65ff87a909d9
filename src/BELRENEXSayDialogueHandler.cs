/*
 * Connects the dialogue UI's buttons to VNManager's display modes and gives the SoundService voice
 * source to a Salsa2D lip-sync controller. The voice source is fetched lazily on first access once
 * SoundService exists, and it is assigned to the controller at the same moment. Update reads it
 * every frame. The skip and instant-skip handlers first switch the UI auto toggle off when auto
 * mode is active. Auto and instant skip only act while the scene is running.
 */
using UnityEngine;
using CrazyMinnow.SALSA;
using ObriTro;

public class BELRENEXSayDialogueHandler : MonoBehaviour
{
    public Salsa2D _salsaController;

    AudioSource _voiceSource;
    /// <summary>
    /// Keeps returning null and retrying on each access until SoundService exists; after that the
    /// cached source is reused and the controller is not reassigned.
    /// </summary>
    AudioSource VoiceSource
    {
        get
        {
            if (_voiceSource == null && BELRENEXSingletonBase<SoundService>.Instance != null)
            {
                _voiceSource = BELRENEXSingletonBase<SoundService>.Instance.VoiceSource;
                _salsaController.audioSrc = _voiceSource;
            }
            return _voiceSource;
        }
    }

    void Update()
    {
        CheckMouthUpdate();
    }

    

    void CheckMouthUpdate()
    {
        if (VoiceSource != null)
        {

        }

    }

    public void ToggleSkip()
    {
        if (VNManager.Instance.IsAutoMode)
        {
            GetComponent<ExtraSayDialogueUIHandler>().ChangeAutoToggleState(false);
        }
        VNManager.Instance.ToggleSkip();
    }

    public void ToggleAutoNext()
    {
        if (VNManager.Instance.VN_Status == VN_STATUSES.RUNNING)
        {
            VNManager.Instance.ToggleAutoNext();
        }
    }

    public void ToogleInstaSkip()
    {
        if (VNManager.Instance.IsAutoMode)
        {
            GetComponent<ExtraSayDialogueUIHandler>().ChangeAutoToggleState(false);
        }
        // Turning instant skip on goes through a confirmation popup whose yes callback is
        // VNManager.ToggleInstaSkip; turning it off happens at once without a popup.
        if (VNManager.Instance.VN_Status == VN_STATUSES.RUNNING)
            if (!VNManager.Instance.IsInstantSkip)
                BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup
                    (VNManager.Instance.ToggleInstaSkip, null,
                    BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("skipSceneText"),
                    "", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("yesText"),
                       BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("noText"));
            else
                VNManager.Instance.ToggleInstaSkip();
    }
}
