/*
 * Plays splash images in order through one shared TweenFade, holding each for its inspector
 * duration or until a left click; Escape, caught in Update, ends the sequence early. Afterward it
 * plays the prologue video once per PlayerPrefs key, calls the waifu animation callback, fades the
 * black background out, calls the action-select callback and closes its popup. m_SplashSequence
 * needs at least one entry, because Init and the first step use element 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityExtensions;
using ObriTro;

public class SplashScreenController : MonoBehaviour
{
    [SerializeField]
    SplashSequence[] m_SplashSequence;

    [SerializeField]
    TweenFade m_SpriteObjectFade, m_Blackbackground, m_DisclaimerText;

    UnityEngine.Events.UnityAction m_InitActSelect;
    UnityEngine.Events.UnityAction m_WaifuAnim;
    ActionSelectionScript m_parent;

    bool isEnding, goNext;

    public void Init(UnityEngine.Events.UnityAction initActSelect, UnityEngine.Events.UnityAction waifuAnim)
    {
        m_InitActSelect = initActSelect;
        m_WaifuAnim = waifuAnim;

        m_SplashSequence[0].m_SplashObject.SetActive(false);

        this.StartTask(splashScreenSequence());
    }

    IEnumerator splashScreenSequence()
    {
        // Despite its name, this is the fade duration in seconds passed to TweenFade: 2 normally,
        // and 0.5 for the step after a click.
        float fadeSpeed = 2.0f;
        m_SplashSequence[0].m_SplashObject.SetActive(true);

        // Fade in 1st Splash
        yield return this.StartTask(m_SpriteObjectFade.FadeInCoroutine(fadeSpeed)).UntilDone;

        // Wait for duration set on the inspector
        yield return new WaitForSeconds(m_SplashSequence[0].m_Duration);

        for (int sequenceIndex = 1; sequenceIndex < m_SplashSequence.Length; sequenceIndex++)
        {
            if (isEnding)
                break;

            // A click during the previous step shortens both fades of this step to 0.5 seconds,
            // and the reset below restores 2.
            if (goNext)
            {
                fadeSpeed = 0.5f;
            }

            yield return this.StartTask(m_SpriteObjectFade.FadeOutCoroutine(fadeSpeed)).UntilDone;

            m_SplashSequence[sequenceIndex - 1].m_SplashObject.SetActive(false);
            m_SplashSequence[sequenceIndex].m_SplashObject.SetActive(true);

            yield return this.StartTask(m_SpriteObjectFade.FadeInCoroutine(fadeSpeed)).UntilDone;

            goNext = false;
            // Set duration or until input
            float counter = 0;
            // The first step's hold uses WaitForSeconds and ignores clicks, while later holds poll
            // each frame for the duration, a left click or Escape.
            do
            {
                counter += Time.deltaTime;

                if (counter >= m_SplashSequence[sequenceIndex].m_Duration )
                {
                    break;
                }
                if (!isEnding && Input.GetMouseButtonDown(0))
                {
                    goNext = true;
                    break;
                }

                yield return null;
            } while (!isEnding);

            fadeSpeed = 2.0f;
            if (isEnding)
                break;
        }

        // End splash screen
        // Fade out splashscreens
        yield return this.StartTask(m_SpriteObjectFade.FadeOutCoroutine(2.0f)).UntilDone;

        // Check on PlayerPrefs first

        if (!PlayerPrefs.HasKey( GameData.PLAYER_PREFS_VERSION + "OpeningVideoPlayed"))
        {
            // The key is written before the video starts, so the video counts as played even if it
            // is cut short.
            PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "OpeningVideoPlayed", 1);
            BELRENEXVideoPlayer player = BELRENEXSingletonBase<PopupService>.Instance.ShowVideoPopup("prologue", true, false, null, null);

            // Unity's == treats a destroyed object as null, so this waits until the video popup
            // object is destroyed.
            while (true)
            {
                if (player == null)
                    break;

                yield return null;
            }
        }

        m_WaifuAnim?.Invoke();

        yield return this.StartTask(m_Blackbackground.FadeOutCoroutine(2.0f)).UntilDone;
                
        // Open Action Selection Screen
        m_InitActSelect?.Invoke();

        // Close this popup
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(playSfx: false);
    }

    private void Update()
    {
        if ( !isEnding && (Input.GetKeyDown(KeyCode.Escape)))
        {
            isEnding = true;
        }

    }
}

/// <summary>
/// One splash step: the object shown and how many seconds it stays up.
/// </summary>
[System.Serializable]
class SplashSequence
{
    public GameObject m_SplashObject;
    public float m_Duration;
}
