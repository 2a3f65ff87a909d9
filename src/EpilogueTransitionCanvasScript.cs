/*
 * Shows a localized epilogue line that fades in and then out while input is blocked, then raises
 * OnEpilogueTweenEnd and closes itself as the top popup. Init chains the two fades through their
 * completion callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

public class EpilogueTransitionCanvasScript : MonoBehaviour
{
    public event OnEpilogueTweenEndHandler OnEpilogueTweenEnd;

    public delegate void OnEpilogueTweenEndHandler();

    public Text epilogueText; 
    public CanvasGroup canvasGroup;

    void OnEnable()
    {
        epilogueText.text = LocalizationService.Instance.GetLocalizedText("epilogue_transition_text");
    }

    public void Init(float time, float enterDelay, float exitDelay)
    {
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
        TransitionHandler.Instance.CreateInputBlock();

        TextFade(0.0f, 1.0f, enterDelay, 
            () => TextFade(1.0f, 0.0f, exitDelay, 
                  () => { 
                      // Subscribers are notified before the popup is closed.
                      OnEpilogueTweenEnd?.Invoke(); 
                      PopupService.Instance.CloseTopestPopup(false);
                  
                  }));
    }

    /// <summary>
    /// Each fade lasts the given delay plus 0.5 seconds and starts after 0.1 seconds, so 1.0 gives
    /// 1.5; only the alpha of the white text color changes.
    /// </summary>
    private void TextFade(float fromAlpha, float toAlpha, float enterDelay, UnityAction onCompleteAction = null)
    {
        Color newColor = new Color(1.0f, 1.0f, 1.0f, fromAlpha);
        iTween.ValueTo(this.gameObject, iTween.Hash(
                            "from", fromAlpha,
                            "to", toAlpha,
                            "time", enterDelay + 0.5f,
                            "delay", 0.1f,
                            "onupdate", (System.Action<object>)((newVal) =>
                            {
                                newColor.a = (float)newVal;
                                epilogueText.color = newColor;

                            }),
                            "oncomplete", (System.Action<object>)((newVal) => { if (onCompleteAction != null) { onCompleteAction(); } })));
    }
}
