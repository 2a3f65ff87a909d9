/// <summary>
/// While active, moves a UI Outline's colour through m_Colors over m_Duration seconds, and turning
/// it off puts back the colour captured in Start. Each frame can run two blends, and both add to
/// the same time counter. The first lerps from the first colour toward one picked by cycle
/// progress. The second, which runs only while the colour differs from the next entry, lerps
/// between the current and next entries over equal sub-durations and overwrites the first.
/// </summary>
public class MultiColorOutlineFadeEffect : global::UnityEngine.MonoBehaviour
{
    public global::UnityEngine.UI.Outline m_Outline;

    public global::System.Collections.Generic.List<global::UnityEngine.Color> m_Colors = new global::System.Collections.Generic.List<global::UnityEngine.Color>();

    public float m_Duration = 1f;

    private int currentColorIndex;

    private int nextColorIndex = 1;

    private float time;

    private float subDuration;

    private global::UnityEngine.Color defaultcolor;

    private bool isActive;

    private void Start()
    {
        defaultcolor = m_Outline.effectColor;
    }

    private void Update()
    {
        // Recomputed every frame, so edits to the list or the duration apply at once: 2 seconds
        // over 4 colours gives 0.5 seconds per step.
        subDuration = m_Duration / (float)m_Colors.Count;
        if (isActive)
        {
            time += global::UnityEngine.Time.deltaTime;
            if (time >= m_Duration)
            {
                time -= m_Duration;
            }
            float t = time / m_Duration;
            int index = (int)(t * (float)(m_Colors.Count - 1));
            m_Outline.effectColor = global::UnityEngine.Color.Lerp(m_Colors[0], m_Colors[index], t);
        }
        if (isActive && m_Outline.effectColor != m_Colors[nextColorIndex])
        {
            time += global::UnityEngine.Time.deltaTime;
            handleSubTime();
            float t2 = time / subDuration;
            m_Outline.effectColor = global::UnityEngine.Color.Lerp(m_Colors[currentColorIndex], m_Colors[nextColorIndex], t2);
        }
    }

    /// <summary>
    /// For each whole sub-duration that has passed, one is taken off and the indices move one step,
    /// so a long frame can skip several colours.
    /// </summary>
    private void handleSubTime()
    {
        if (time >= subDuration)
        {
            time -= subDuration;
            getNextIndex();
            handleSubTime();
        }
    }

    /// <summary>
    /// The next index wraps to 0 after the last entry; with three colours the steps are 0 to 1, 1
    /// to 2, and 2 to 0.
    /// </summary>
    private void getNextIndex()
    {
        currentColorIndex = nextColorIndex;
        if (nextColorIndex == m_Colors.Count - 1)
        {
            nextColorIndex = 0;
        }
        else
        {
            nextColorIndex++;
        }
    }

    /// <summary>
    /// Turning off restores the saved colour at once, while turning on continues from the time and
    /// indices left over from before.
    /// </summary>
    public void SetEffectActive(bool active)
    {
        if (!active)
        {
            m_Outline.effectColor = defaultcolor;
        }
        isActive = active;
    }
}
