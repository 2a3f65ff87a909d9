/*
 * Gives a UI character a looping breathing effect by scaling its RectTransform along two animation
 * curves. It also fires a Blink trigger on its Animator each time the object is enabled. The scale
 * captured in Start is the baseline: every frame the X and Y curve values are added to it, and
 * SetActive(false) restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBreathingAnimation : MonoBehaviour
{
    private float curr_blinkTime;

    [SerializeField]
    private float blinkTime = 2f;

    [SerializeField]
    private AnimationCurveData m_XAnimationCurveData;

    [SerializeField]
    private AnimationCurveData m_YAnimationCurveData;

    [SerializeField]
    private float m_Duration = 5f;

    private bool m_IsActive = true;

    private float m_TimeCounter;

    private Vector3 m_InitialScale;

    private RectTransform m_RectTransform;

    private Animator characterAnimator;

    [SerializeField]
    private TownGrillSlot slotHandler;

    /// <summary>
    /// OnEnable runs before Start, so on the first enable Blink fetches the Animator itself.
    /// </summary>
    private void Start()
    {
        characterAnimator = base.GetComponent<Animator>();
        slotHandler = base.GetComponent<TownGrillSlot>();
        m_RectTransform = base.gameObject.GetComponent<RectTransform>();
        m_InitialScale = m_RectTransform.localScale;
        Debug.Log(m_InitialScale);
    }

    private void OnEnable()
    {
        Blink();
    }

    private void Update()
    {
        if (m_IsActive && m_XAnimationCurveData != null && m_YAnimationCurveData != null)
        {
            m_TimeCounter += Time.deltaTime;
            float evaluate = m_XAnimationCurveData.AnimationCurve.Evaluate(m_TimeCounter / m_Duration);
            float evaluate2 = m_YAnimationCurveData.AnimationCurve.Evaluate(m_TimeCounter / m_Duration);
            // The curves are sampled at time divided by duration. Example: with a 5 s duration at
            // 2.5 s, both curves are read at 0.5. Z is always set to 1, whatever the initial Z
            // was.
            m_RectTransform.localScale = new Vector3(m_InitialScale.x + evaluate, m_InitialScale.y + evaluate2, 1f);
            if (m_TimeCounter >= m_Duration)
            {
                m_TimeCounter = 0f;
            }
        }
    }

    public void Blink()
    {
        if (characterAnimator == null)
        {
            characterAnimator = base.GetComponent<Animator>();
        }
        if (characterAnimator != null)
        {
            characterAnimator.SetTrigger("Blink");
        }
        curr_blinkTime = 0f;
    }

    /// <summary>
    /// Turning the effect off restores the baseline scale and resets the cycle, so turning it back
    /// on starts from time 0.
    /// </summary>
    public void SetActive(bool value)
    {
        m_IsActive = value;
        if (!value)
        {
            m_RectTransform.localScale = m_InitialScale;
            m_TimeCounter = 0f;
        }
    }
}
