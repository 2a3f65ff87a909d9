using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Controls the transition panel before starting a battle
/// </summary>
public class WaveTransitionController : MonoBehaviour
{
    [SerializeField]
    private Animator m_Animator;

    [SerializeField]
    private Text m_Text1;

    [SerializeField]
    private Text m_Text2;

    [HideInInspector]
    public UnityEvent OnTransitionEndEvent = new UnityEvent();

    BELRENEXAction m_Callback;

    /// <summary>
    /// Start the transition, this will trigger the transition panel animation
    /// </summary>
    /// <param name="text1">First text, can be empty</param>
    /// <param name="text2">Second text,  can be empty</param>
    public void StartTransition(string text1, string text2, BELRENEXAction onTransitionEndCallback = null)
    {
        SoundService.Instance.PlaySFX("SFX_cam_wave", true);
        m_Text1.text = text1;
        m_Text2.text = text2;
        m_Callback = onTransitionEndCallback;
        m_Animator.SetTrigger("StartAnimation");
    }

    /// <summary>
    /// To be called on the animation end
    /// </summary>
    public void OnTransitionEnd()
    {
        if (m_Callback != null)
        {
            m_Callback();
        }
        if (OnTransitionEndEvent != null)
        {
            OnTransitionEndEvent.Invoke();
        }
    }
}
