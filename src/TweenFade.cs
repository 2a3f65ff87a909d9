/*
 * Fades the alpha of the first CanvasGroup, MaskableGraphic, SpriteRenderer or MeshRenderer
 * material found on the object. Enabling the component restarts a fade from fromAlpha to toAlpha
 * over fadeTime seconds, with the two swapped when isInverse is set. FadeInCoroutine and
 * FadeOutCoroutine overwrite the endpoints and the time, then run the same FadeSequence as a
 * waitable task. Every run shares LerpT, and when a run completes the component disables itself
 * and fires finishAction and finishEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityExtensions;

public class TweenFade : MonoBehaviour
{
    public float fadeTime = 0.5f;

    public float defaultFadeTime = 0.5f;

    public float fromAlpha = 1;
    public float toAlpha = 0;

    private float fromAlphaValue, toAlphaValue;

    public bool isInverse = false;

    public float alpha
    {
        get
        {
            // Components are looked up only while all four references are null, and later calls
            // reuse the cache. With none present, the getter returns 0 and the setter does
            // nothing.
            if (m_canvasGroup == null && m_maskableGraphic == null && m_spriteRenderer == null
                && m_meshRenderer == null)
            {
                m_canvasGroup = GetComponent<CanvasGroup>();
                m_maskableGraphic = GetComponent<MaskableGraphic>();
                m_spriteRenderer = GetComponent<SpriteRenderer>();
                m_meshRenderer = GetComponent<MeshRenderer>();
            }

            if (m_canvasGroup) {
                return m_canvasGroup.alpha;
            } else if (m_maskableGraphic) {
                return m_maskableGraphic.color.a;
            } else if (m_spriteRenderer) {
                return m_spriteRenderer.color.a;
            } else if (m_meshRenderer) {
                return m_meshRenderer.material.color.a;
            }

            return 0;
        }
        set
        {
            if (m_canvasGroup == null && m_maskableGraphic == null && m_spriteRenderer == null
                && m_meshRenderer == null)
            {
                m_canvasGroup = GetComponent<CanvasGroup>();
                m_maskableGraphic = GetComponent<MaskableGraphic>();
                m_spriteRenderer = GetComponent<SpriteRenderer>();
                m_meshRenderer = GetComponent<MeshRenderer>();
            }

            if (m_canvasGroup) {
                m_canvasGroup.alpha = value;
            } else if (m_maskableGraphic) {
                Color color = m_maskableGraphic.color;
                color.a = value;
                m_maskableGraphic.color = color;
            } else if (m_spriteRenderer) {
                Color color = m_spriteRenderer.color;
                color.a = value;
                m_spriteRenderer.color = color;
            } else if (m_meshRenderer) {
                Color color = m_meshRenderer.material.color;
                color.a = value;
                m_meshRenderer.material.color = color;
            }
        }
    }

    private CanvasGroup m_canvasGroup;
    private MaskableGraphic m_maskableGraphic;
    private SpriteRenderer m_spriteRenderer;
    private MeshRenderer m_meshRenderer;

    private void OnEnable()
    {
        ForceExecuteFade();
    }

    private void Init()
    {
        enabled = true;
    }

    private float LerpT = 0;

    IEnumerator FadeSequence()
    {
        // Progress follows frame time: fadeTime 0.5 gives speed 2, so LerpT reaches 1 after about
        // half a second of frames.
        float fadingSpeed = 1 / fadeTime;

        while (true)
        {
            LerpT += Time.deltaTime * fadingSpeed;

            // The last frame writes the exact target rather than a lerp at a LerpT just under 1,
            // then finishes.
            if (LerpT >= 1.0f)
            {
                this.alpha = toAlphaValue;
                OnceFinished();
                yield break;
            }
            else
            {
                this.alpha = Mathf.Lerp(fromAlphaValue, toAlphaValue, LerpT);
            }

            yield return null;
        }
    }

    private void OnceFinished()
    {
        // Disabling lets the next enable, including one from Init, fire OnEnable and start a new
        // fade.
        enabled = false;
        finishAction.InvokeEvent(true);
        finishEvent?.Invoke();
    }

    public BELRENEXAction finishAction;

    public UnityEvent finishEvent;

    public void ForceExecuteFade()
    {
        LerpT = 0;
        if (isInverse)
        {
            fromAlphaValue = this.toAlpha;
            toAlphaValue = this.fromAlpha;
        }
        else
        {
            fromAlphaValue = this.fromAlpha;
            toAlphaValue = this.toAlpha;
        }

        FadeInOut(fadeTime);
    }

    void FadeInOut(float newFadeTime)
    {
        // Stops coroutines on this component before starting a new string-named FadeSequence, so a
        // restart does not leave the previous run from here still going.
        StopAllCoroutines();
        StartCoroutine("FadeSequence", newFadeTime);
    }

    public IEnumerator FadeInCoroutine(float time = 1f)
    {
        fromAlpha = 0;
        toAlpha = 1;

        fromAlphaValue = this.fromAlpha;
        toAlphaValue = this.toAlpha;
        fadeTime = time;
        // If the component was disabled, Init fires OnEnable, which starts a string-named
        // FadeSequence. StopCoroutine by that name ends it, and LerpT is reset so the task's run
        // starts from zero.
        Init();
        StopCoroutine("FadeSequence");
        LerpT = 0;

        yield return this.StartTask(FadeSequence()).UntilDone;
    }

    public IEnumerator FadeOutCoroutine(float time = 1f)
    {
        fromAlpha = 1;
        toAlpha = 0;

        fromAlphaValue = this.fromAlpha;
        toAlphaValue = this.toAlpha;
        fadeTime = time;
        Init();
        StopCoroutine("FadeSequence");
        LerpT = 0;

        yield return this.StartTask(FadeSequence()).UntilDone;
    }
}
