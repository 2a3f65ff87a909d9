/*
 * Holds inspector references to volume sliders for master, music, effects and voice, plus one per
 * voiced character and one for others; Start and Update are empty, so it does nothing itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSettingsScript : MonoBehaviour {

    public Slider m_MasterVolumeSlider;
    public Slider m_BGMVolumeSlider;
    public Slider m_SFXVolumeSlider;
    public Slider m_VoiceVolumeSlider;

    public Slider m_VAAmelieVolumeSlider;
    public Slider m_VABeatriceVolumeSlider;
    public Slider m_VAGiselleVolumeSlider;
    public Slider m_VAKamalaVolumeSlider;
    public Slider m_VAVelVolumeSlider;
    public Slider m_VASquireVolumeSlider;

    public Slider m_VAHughVolumeSlider;
    public Slider m_VAOthersVolumeSlider;

    void Start () {

	}
	
	void Update () {

	}
}
