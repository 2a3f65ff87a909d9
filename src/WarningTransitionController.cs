using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Controls the transition panel before starting a battle
/// </summary>
public class WarningTransitionController : MonoBehaviour
{
    /// <summary>
    /// Callback/event to be triggered when the assign callback invoked
    /// </summary>
    public event OnAssignCallbackHandler OnAssignCallback;
    public delegate void OnAssignCallbackHandler();

    [SerializeField]
    private Animator m_Animator;

    [HideInInspector]
    public UnityEvent OnTransitionStartEvent = new UnityEvent();
    [HideInInspector]
    public UnityEvent OnTransitionEndEvent = new UnityEvent();

    public UnityAction m_Callback;

    /// <summary>
    /// Start the transition, this will trigger the transition panel animation
    /// </summary>
    /// <param name="onTransitionEndCallback">Callback to be called on the transition end, can be null</param>
    public void StartTransition(UnityAction onTransitionEndCallback = null)
    {
        SoundService.Instance.PlaySFX("SFX_Warning", true);
        m_Callback = onTransitionEndCallback;
        if (OnAssignCallback != null)
        {
            OnAssignCallback();
        }
        m_Animator.SetTrigger("StartAnimation");
    }

    public void OnTransitionStart()
    {
        if (OnTransitionStartEvent != null)
        {
            OnTransitionStartEvent.Invoke();
        }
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
