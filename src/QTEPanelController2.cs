using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// class to contain data related to the qte indicator
/// </summary>
public class Indicator
{
    public GameObject IndicatorObject;

    public float StartTime;
    private float CurrTime;
    private float Speed;

    private Vector3 IndicatorPos;

    private float startX, endX;

    private float endPoint;
    bool isDeactivated;
    public Indicator(GameObject indicator, float startTime, float speed, float sX, float eX, float endP)
    {
        IndicatorObject = indicator;
        StartTime = startTime;
        CurrTime = 0;
        Speed = speed;
        startX = sX;
        endX = eX;
        endPoint = endP;
    }

    public bool IsMoving
    {
        get
        {
            return (CurrTime > StartTime && !isDeactivated);
        }
    }
    /// <summary>
    /// the indicator moving process
    /// </summary>
    /// <param name="deltaTime"></param>
    public void Update(float deltaTime)
    {
        CurrTime += deltaTime;
        if (CurrTime > StartTime)
        {
            IndicatorPos = IndicatorObject.transform.position;
            IndicatorPos.x += Speed * deltaTime;
            IndicatorObject.transform.position = IndicatorPos;
        }
    }

    /// <summary>
    /// to check if the indicator has reached the end, if so, sends back a bool.
    /// </summary>
    /// <returns>True if the indicator has reached the far right limit</returns>
    public bool CheckAtEnd()
    {
        if (IndicatorPos.x >= endPoint)
        {
            DeactivateMe();
            return true;
        }
        return false;
    }
    // <summary>
    /// to disable the indicator
    /// </summary>
    /// <returns></returns>
    public void DeactivateMe()
    {
        isDeactivated = true;
        IndicatorObject.SetActive(false);
    }
    // <summary>
    /// to check if the player cicked the screen at the exporper time
    /// </summary>
    /// <returns>successfully pressed to the right moment</returns>
    public bool CheckAction()
    {
        DeactivateMe();
        IndicatorPos = IndicatorObject.transform.position;
        return (IndicatorPos.x > startX && IndicatorPos.x < endX);
    }
}

/// <summary>
/// Class that controlls more detailed and timed QTE's
/// </summary>
public class QTEPanelController2 : MonoBehaviour
{
    public ActionQTE2Data qteData;

    private List<GameObject> dividers = new List<GameObject>();
    private List<Indicator> indicators = new List<Indicator>();


    public Transform startPoint, endPoint, tapIcon;
    public Transform DividerHolder;
    public GameObject Indicator;
    public GameObject Divider;
    public Color successColor = Color.green;
    public Color failColor = Color.red;


    CampaignAction qteAction;
    float StartPosX, EndPosX;

    public int successCount = 0;
    public int failCount = 0;

    public GameObject successParticle;

    public Image qteResultPanel;
    public Image leftFillImage, rightFillImage;

    public float qteResultShowTime = 0.5f;

    /// <summary>
    /// where the miss indicator to instantiate
    /// </summary>
    public Transform MissPosition;

    /// <summary>
    /// object that shows the miss printing
    /// </summary>
    public GameObject MissIndicator;

    private float qteShowTime;

    Vector3 missParticlePosition;

    InputManager inpManager;

    private void OnEnable()
    {
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            inpManager.AssignFunctions(KBKeyTypes.OnSpacePressed, TapAction, "closeText");
            inpManager.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, TapAction, "closeText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }
    private void OnDisable()
    {
        inpManager.DeInit(true);
    }
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < indicators.Count; i++)
        {
            indicators[i].Update(Time.deltaTime);
            if (indicators[i].IsMoving && indicators[i].CheckAtEnd())
            {
                //If reaches the end, count as fail
                failCount++;
                CheckResult();
            }
        }
        if(qteShowTime < 0)
        {
            qteResultPanel.gameObject.SetActive(false);
        }
        else
        {
            qteShowTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// to check if the qte has finished, to return the resulting multiplier and the finishing colour as a QTE result
    /// </summary>
    public void CheckResult()
    {
        if (successCount + failCount == qteData._IndicatorData.Length)
        {
            Debug.Log("End QTE");
            float multiplier = (successCount > 0) ? qteData._IndicatorData[successCount-1].Multiplier : qteData.DefaultMultiplier;
            QTEResult result;
            if (successCount > 0)
            {
                result = new QTEResult(successCount, multiplier, qteData._IndicatorData[successCount - 1].qteColor);
            }
            else
            {
                result = new QTEResult(successCount, multiplier, Color.black);
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// starting the QTE
    /// </summary>
    /// <param name="qte"></param>
    public void StartQTE(ActionQTE2Data qte, CampaignAction act)
    {
        qteData = qte;
        qteAction = act;
        gameObject.SetActive(true);

        successCount = 0;
        failCount = 0;
        qteResultPanel.gameObject.SetActive(false);

        SpawnDivider(qte.StartingPoint, qte.EndingPoint);
        SpawnIndicators();
    }

    /// <summary>
    /// the action to execute when the player taps the screen
    /// </summary>
    public void TapAction()
    {
        Indicator idic = LatestActiveIndicator();
        if (idic != null)
        {
            if (idic.CheckAction())
            {
                Debug.Log("SUCCESSS");
                qteResultPanel.color = successColor;
                //Increment success
                successCount++;
                SpawnSuccessParticle();
            }
            else
            {
                Debug.Log("ENNNDDDDD");
                qteResultPanel.color = failColor;
                SpawnMissParticle(missParticlePosition);
                failCount++;
            }

            qteShowTime = qteResultShowTime;
            leftFillImage.fillAmount = qteData.StartingPoint;
            rightFillImage.fillAmount = 1 - qteData.EndingPoint;
            qteResultPanel.gameObject.SetActive(true);
            CheckResult();
        }
    }

    /// <summary>
    /// locates the latest indicator that is ready to be tapped
    /// </summary>
    /// <returns></returns>
    Indicator LatestActiveIndicator()
    {
        return indicators.Find(x => x.IsMoving);
    }

    void RemoveDividers()
    {
        for (int i = 0; i < dividers.Count; i++)
        {
            Destroy(dividers[i]);
        }
        dividers.Clear();
    }

    void RemoveIndicators()
    {
        for (int i = 0; i < indicators.Count; i++)
        {
            Destroy(indicators[i].IndicatorObject);
        }
        indicators.Clear();
    }

    /// <summary>
    /// spawns the indicators
    /// </summary>
    void SpawnIndicators()
    {
        RemoveIndicators();
        for (int i = 0; i < qteData._IndicatorData.Length; i++)
        {
            SpawnIndicator(qteData._IndicatorData[i].AppearanceTime, qteData._IndicatorData[i].Speed);
        }
    }

    /// <summary>
    /// spawns an individual indicator
    /// </summary>
    /// <param name="appeatTime"></param>
    /// <param name="speed"></param>
    void SpawnIndicator(float appeatTime, float speed)
    {
        GameObject toSpawn = Instantiate(Indicator, DividerHolder, false);
        toSpawn.transform.position = startPoint.position;
        Indicator indic = new Indicator(toSpawn, appeatTime, speed, StartPosX, EndPosX, endPoint.position.x);
        indicators.Add(indic);
    }

    // <summary>
    /// spawns a indicator for a successful tap of the screen
    /// </summary>
    void SpawnSuccessParticle()
    {

        GameObject toSpawn = Instantiate(successParticle, DividerHolder.parent.parent.parent, false);
        Vector3 pos = toSpawn.transform.position;
        pos.x = tapIcon.transform.position.x;
        pos.y = DividerHolder.transform.position.y;
        toSpawn.GetComponent<RenzoukokenSuccessParticleController>().SetMultiplier(qteData._IndicatorData[successCount - 1].Multiplier);
        toSpawn.transform.position = pos;
    }


    /// <summary>
    /// spawns the miss indicator
    /// </summary>
    /// <param name="pos"></param>
    void SpawnMissParticle(Vector3 pos)
    {
        GameObject toSpawn = Instantiate(MissIndicator, DividerHolder.parent.parent.parent, false);
        toSpawn.transform.position = pos;
    }

    /// <summary>
    /// spawns dividers of successful bounds
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    void SpawnDivider(float start, float end)
    {
        RemoveDividers();
        GameObject S_Divider = Instantiate(Divider, DividerHolder, false);
        GameObject E_Divider = Instantiate(Divider, DividerHolder, false);

        float dividerWidth = endPoint.position.x - startPoint.position.x;
        
        Vector3 toSet = S_Divider.transform.position;

        Vector3 toSet2 = E_Divider.transform.position;

        toSet.x = startPoint.position.x + dividerWidth * start;
        toSet2.x = startPoint.position.x + dividerWidth * end;
        S_Divider.transform.position = toSet;
        E_Divider.transform.position = toSet2;



        dividers.Add(S_Divider);
        dividers.Add(E_Divider);

        float progressMid = start + (end - start) / 2;
        Vector3 toSetFish = tapIcon.transform.position;
        toSetFish.x = startPoint.position.x + dividerWidth * progressMid;

       
        StartPosX = S_Divider.transform.position.x;
        EndPosX = E_Divider.transform.position.x;

        tapIcon.transform.position = toSetFish;

        missParticlePosition = MissPosition.transform.position;
        missParticlePosition.x = toSetFish.x;

    }
}
