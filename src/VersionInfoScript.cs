/*
 * Keeps one persistent instance that caps the frame rate at 60 and writes the game version into a
 * text label. A second copy destroys its own GameObject in Start before touching anything. Each
 * build type that GameData reports adds its own parenthesised tag in a fixed order, so a build
 * matching several types shows several tags.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class VersionInfoScript : BELRENEXSingletonBase<VersionInfoScript>
{
    /// <summary>
    /// The duplicate check reads this class's own static field, set by the first instance to run
    /// Start.
    /// </summary>
    private static VersionInfoScript Instance = null;

    [SerializeField] Text m_VersionInfo;

    void Start()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Keeps the label and the frame-rate setting alive across scene loads.
        DontDestroyOnLoad(gameObject);

        Application.targetFrameRate = 60;

        if (m_VersionInfo != null)
        {
            m_VersionInfo.text = "V " + GameData.GAME_VERSION;

            if (GameData.isBuildType(BUILD_TYPE_ENUM.DEMO)) 
            {
                m_VersionInfo.text += " (DEMO)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.EXCLUSIVE))
            {
                m_VersionInfo.text += " (EXCLUSIVE)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.DRM_FREE))
            {
                m_VersionInfo.text += " (PUBLIC)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.STEAM))
            {
                m_VersionInfo.text += " (STEAM)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.MOBILE))
            {
                m_VersionInfo.text += " (MOBILE)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.BETA))
            {
                m_VersionInfo.text += " (BETA)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.ALPHA))
            {
                m_VersionInfo.text += " (ALPHA)";
            }
            if (GameData.isBuildType(BUILD_TYPE_ENUM.CONSOLE))
            {
                m_VersionInfo.text += " (CONSOLE)";
            }
        }
    }

    void Update()
    {

    }
}
