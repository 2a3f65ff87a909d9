using UnityEngine;
using UnityEngine.UI;

public class BobbingAnimation : MonoBehaviour
{
    [SerializeField]
    private float m_Duration = 2f;

    [SerializeField]
    private GameObject m_Button;

    [SerializeField]
    private RectTransform m_TargetRectTransform;

    [SerializeField]
    private AnimationCurveData m_AnimationCurveData;

    private bool m_IsActive = true;

    private float m_TimeCounter;

    private Vector3 m_InitialPosition;

    // Start is called before the first frame update
    private void Start()
    {
        m_TargetRectTransform = base.gameObject.GetComponent<RectTransform>();
        m_InitialPosition = m_TargetRectTransform.localPosition;
    }
    // Update is called once per frame
    private void Update()
    {
        //do this bobb animation only when the button exist and is interactable
        if (m_IsActive && m_AnimationCurveData != null && m_Button != null)
        {
            //if the button is an button type, then check its interactability
            if (m_Button.GetComponent<Button>() != null && m_Button.GetComponent<Button>().interactable)
            {
                BobAnimation();
            }
            else if (m_Button.GetComponent<Image>() != null && m_Button.GetComponent<Image>().IsActive())
            {
                BobAnimation();
            }
        }
        else
        {
            //reset the position of target image object
            m_TargetRectTransform.localPosition = m_InitialPosition;
        }
    }

    private void BobAnimation()
    {
        m_TimeCounter += Time.deltaTime;
        float evaluate = m_AnimationCurveData.AnimationCurve.Evaluate(m_TimeCounter / m_Duration);
        m_TargetRectTransform.localPosition = m_InitialPosition + new Vector3(0f, evaluate);
        if (m_TimeCounter >= m_Duration)
        {
            m_TimeCounter = 0f;
        }
        Vector3 position = m_TargetRectTransform.localPosition;
        position.z = 0f;
        m_TargetRectTransform.localPosition = position;
    }

    public void SetActive(bool value)
    {
        m_IsActive = value;
        if (!value)
        {
            m_TargetRectTransform.localPosition = m_InitialPosition;
            m_TimeCounter = 0f;
        }
        else
        {
            m_InitialPosition = m_TargetRectTransform.localPosition;
        }
    }
}
