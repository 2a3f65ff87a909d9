/*
 * Runs a timed tap game on a bar with one or more stages. StartQTE stores the data and callback,
 * resets the multiplier, builds the first stage's target area, binds Space and mouse presses to
 * Tap, and arms a short start delay. After the delay, Update sweeps the indicator back and forth
 * between 0 and 1. A tap inside the current area raises the multiplier and moves to the next
 * stage. A miss, or a hit on the last stage, stops the indicator; one second later the panel hides
 * and the multiplier goes to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

/// <summary>
/// extension of ActionQTE3Data with each stage in the QTE multipe rounds
/// </summary>
public class QTEController : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_BarContainerRectTransform;
    [SerializeField]
    private Image m_AreaImage;

    [SerializeField]
    private Slider m_IndicatorSlider;

    private Image currentProceedingArea;

    [SerializeField]
    private Text m_StagesCountText;

    private int stageIndex;
    /// <summary>
    /// Slider units per second; at 1.2 one sweep from 0 to 1 takes about 0.83 s.
    /// </summary>
    private float m_IndicatorSpeed = 1.2f;

    private float indicatorLocationPoint;

    /// <summary>
    /// Starts at 1 and grows by one per hit, so clearing three stages reports 4.
    /// </summary>
    private int multiplier = 1;

    private int directionMagnitude = 1;

    ActionQTE3Data m_QTEData;
    QTEStage currentQTEStage;

    InputManager inpManager;

    [SerializeField]
    GameObject hitIndictorObject;
    [SerializeField]
    Transform hitIndictorSpawnPoint;

    QTEEndHandler callaback;

    bool delayStartActive;
    float delayTime = 0.25f;
    float currTime;
    bool isActive;

    /// <summary>
    /// Relies on inpManager having been set by StartQTE; disabling also cancels a pending start
    /// delay.
    /// </summary>
    private void OnDisable()
    {
        delayStartActive = false;
        isActive = false;
        inpManager.DeInit(true);
    }
    // Start is called before the first frame update
    void Start()
    {
        m_AreaImage.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        MoveIndicator();
        DelayStart();
        m_StagesCountText.text = LocalizationService.Instance.GetLocalizedText("levelAbbrText") + multiplier;
    }

    /// <summary>
    /// controls the speed of the indicator, which changes based on the QTE data
    /// </summary>
    void MoveIndicator()
    {
        if(!isActive)
        {
            return;
        }
        // Bounces off the ends by reflection: a step to 1.05 becomes 0.95 moving down, and a step
        // to -0.03 becomes 0.03 moving up, each with a tick or tock sound.
        indicatorLocationPoint += directionMagnitude * m_IndicatorSpeed * Time.deltaTime;
        if(indicatorLocationPoint > 1)
        {
            directionMagnitude = -1;
            indicatorLocationPoint = 2 - indicatorLocationPoint;
            SoundService.Instance.PlaySFX("SFX_cam_QTE_tick",true);
        }
        else if(indicatorLocationPoint < 0)
        {
            directionMagnitude = 1;
            indicatorLocationPoint = -1 * indicatorLocationPoint;
            SoundService.Instance.PlaySFX("SFX_cam_QTE_tock", true);
        }
        m_IndicatorSlider.value = indicatorLocationPoint;
    }

    /// <summary>
    /// starts the QTE field
    /// </summary>
    public void StartQTE(ActionQTE3Data qteData, QTEEndHandler callback)
    {
        callaback = callback;
        multiplier = 1;
        stageIndex = 0;
        currTime = 0;
        m_QTEData = qteData;
        StartRound(0);
        InitInputManager();
        delayStartActive = true;
    }

    /// <summary>
    /// creates the area for the indicator to be in
    /// </summary>
    /// <param name="index"></param>
    public void StartRound(int index)
    {
        currentQTEStage = m_QTEData.m_QTEStages[index];
        // Only one target area exists at a time; the previous round's copy is destroyed first.
        if (currentProceedingArea != null)
        {
            Destroy(currentProceedingArea.gameObject);
        }
        currentProceedingArea = Instantiate(m_AreaImage, m_BarContainerRectTransform);
        currentProceedingArea.gameObject.SetActive(true);
        RectTransform currAreaRect = currentProceedingArea.GetComponent<RectTransform>();
        // The stage bounds become horizontal anchors and the offsets are zeroed, so the area
        // covers exactly that fraction of the bar's width, for example 0.4 to 0.6.
        currAreaRect.anchorMax = new Vector2(currentQTEStage.GetAreaBoundingPoint(true), 1);
        currAreaRect.anchorMin = new Vector2(currentQTEStage.GetAreaBoundingPoint(false), 0);

        currAreaRect.offsetMax = new Vector2(0, 0);
        currAreaRect.offsetMin = new Vector2(0, 0);
    }


    void InitInputManager()
    {
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            inpManager.AssignFunctions(KBKeyTypes.OnSpacePressed, Tap, "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, Tap, "closeText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    public void DelayStart()
    {
        if (!delayStartActive)
        {
            return;
        }
        currTime += Time.deltaTime;
        // Taps are ignored until 0.25 s after StartQTE, when isActive turns on.
        if (currTime >= delayTime)
        {
            delayStartActive = false;
            isActive = true;
        }
    }

    /// <summary>
    /// the action when the player taps a button (for a quick time event)
    /// </summary>
    public void Tap()
    {
        if (!isActive)
        {
            return;
        }

        GameObject hitIndictor = Instantiate(hitIndictorObject, hitIndictorSpawnPoint);
        hitIndictor.SetActive(true);

        InfoParticleController currHitIndicator = hitIndictor.GetComponent<InfoParticleController>();


        // Judged on where the indicator is at the moment of the tap.
        if (currentQTEStage.IsPointInArea(indicatorLocationPoint))
        {
            multiplier++;
            currHitIndicator.Init("HIT", 1, Color.green);
            SoundService.Instance.PlaySFX("SFX_cam_QTE_successlv1", true);
            // With stages left, the next round starts at once and the indicator keeps moving; a
            // hit on the last stage falls through to the end, as a miss does.
            if (stageIndex < m_QTEData.m_QTEStages.Count - 1)
            {
                stageIndex++;
                StartRound(stageIndex);
                return;
            }
        }
        else
        {
            currHitIndicator.Init("MISS", 1, Color.red);
            SoundService.Instance.PlaySFX("SFX_cam_QTE_fail", true);
        }
        isActive = false;
        StartCoroutine(DelayEnd());

    }

    IEnumerator DelayEnd()
    {
        // Waits one second so the HIT or MISS text can show; deactivating the object runs
        // OnDisable before the callback receives the result.
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);

        QTEResult newResult = new QTEResult(multiplier, multiplier, Color.black);
        if (callaback != null)
        {
            callaback(newResult);
        }
    }
}
