
/*
 * Exposes the gameplay settings sliders and toggles as Inspector references. These cover text
 * speed, auto-play speed, subtitles, map animation, videos, transitions, running in the background
 * and debug info. Its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplaySettingsScript : MonoBehaviour
{

    [Space]
    public Slider m_TextSpdSlider;
    public Slider m_AutoPlaySpdSlider;

    [Space]
    public Toggle m_ShowSubtitle;
    public Toggle m_SkipMapAnimToggle;
    public Toggle m_SkipVideos;
    public Toggle m_StylizedTransitionToggle;
    public Toggle m_RunInBackgroundToggle;
    public Toggle m_DebugInfoToggle;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
