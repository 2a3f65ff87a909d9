/*
 * Pulses the alpha of either a SpriteRenderer or a UI Image on this object every frame, keeping
 * its colour.
 */
using UnityEngine;

public class AlphaBounceScript : MonoBehaviour
{
    // Member Variables
    [SerializeField]
    private float m_startPoint;
    [SerializeField]
    private float m_AdditionalMagnitude;
    [SerializeField]
    private bool isUsingSprite;

    // Variables
    private float m_DeltaTime;
    private const float halfPI = Mathf.PI / 2;

    // MonoBehaviour Methods
    // Update is called once per frame
    void Update()
    {
        // The phase grows with time scaled by m_AdditionalMagnitude, and alpha = start + (1 −
        // start)·|sin(phase)| swings between m_startPoint and 1. Example: with start 0.4, phase
        // π/2 gives 1 and phase 0 gives 0.4.
        m_DeltaTime += Time.deltaTime * m_AdditionalMagnitude;

        // isUsingSprite chooses which component is faded, and that component must be on this
        // object.
        if (isUsingSprite)
        {
            var color = GetComponent<SpriteRenderer>().color;
            GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b,
                m_startPoint + (1.0f - m_startPoint) * Mathf.Abs(Mathf.Sin(m_DeltaTime)));
        }
        else
        {
            var color = GetComponent<UnityEngine.UI.Image>().color;
            GetComponent<UnityEngine.UI.Image>().color = new Color(color.r, color.g, color.b,
                m_startPoint + (1.0f - m_startPoint) * Mathf.Abs(Mathf.Sin(m_DeltaTime)));
        }
    }
}
