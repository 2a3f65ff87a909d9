/*
 * Shows a radial timer with colored partitions for checking angle ranges. StartQTE stores the
 * data, activates the panel, resets the timer and redraws the partitions. Update then turns the
 * progress needle by currentTime / TimeGoal × QTEAngleLimit, so with TimeGoal 2 and a limit of 240
 * it sits at 120 degrees after one second. Pressing Space logs a result for the current angle and
 * hides the panel; passing the limit logs a result with negative infinity instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// temporary testing script to test min/max range for the QTE
/// </summary>
public class QTEPanelController : MonoBehaviour
{
    [SerializeField]
    private ActionQTEData QTEData;

    [SerializeField]
    private Transform DividerHolder;
    [SerializeField]
    private GameObject DividerObj;

    public float QTEAngleLimit = 240;
    public float TimeGoal = 2;
    private float currentTime = 0;
    private float currentRot = 0;
    private Vector3 targetRotation = Vector3.zero;
    [SerializeField]
    private Transform QTEIndicatorParent;
    [SerializeField]
    private GameObject QTEIndicatorObj;
    [SerializeField]
    private Transform QTEProgress;

    private Vector3 progressRotation = Vector3.zero;

    //Indicators for minmax
    private List<GameObject> PartitionIndicators = new List<GameObject>();


    CampaignAction qteAction;
    // Start is called before the first frame update
    void Start()
    {
    }
    private void OnEnable()
    {
    }

    public void StartQTE(ActionQTEData qte, CampaignAction act)
    {
        QTEData = qte;
        qteAction = act;
        gameObject.SetActive(true);
        currentTime = 0;
        AssignQTEData(QTEData);
    }

    public void AssignQTEData(ActionQTEData toAssign)
    {
        TimeGoal = toAssign.QTETime;
        // Partitions come from the QTEData field, which StartQTE sets to the same object passed
        // here.
        SpawnQTEPartitions(QTEData.QTEPartitions);
    }

    public void SpawnQTEPartitions(QTEPartition[] partitions)
    {
        Vector3 toSet = Vector3.zero;
        RemovePartitionIndicators();

        //Spawn dividers on start and end
        GameObject startDiv = Instantiate(DividerObj, DividerHolder, false);
        // Fill runs up to the first partition's MinPoint offset by 90 degrees; a MinPoint of 30
        // gives 120 / 360 ≈ 0.33. The array must hold at least one partition.
        startDiv.GetComponent<Image>().fillAmount = (partitions[0].MinPoint + 90) / 360f;

        GameObject endDiv = Instantiate(DividerObj, DividerHolder, false);
        endDiv.GetComponent<Image>().fillAmount = 1;

        PartitionIndicators.Add(startDiv);
        PartitionIndicators.Add(endDiv);

        for (int i = 0; i < partitions.Length; i++)
        {
            GameObject minIndi = Instantiate(QTEIndicatorObj, QTEIndicatorParent, false);
            // Negated so that larger angles turn clockwise, matching the needle's negated rotation
            // in Update.
            toSet.z = -partitions[i].MinPoint;
            minIndi.transform.localRotation = Quaternion.Euler(toSet);
            minIndi.GetComponentInChildren<Image>().color = partitions[i].PartitionColor;

            GameObject maxIndi = Instantiate(QTEIndicatorObj, QTEIndicatorParent, false);
            toSet.z = -partitions[i].MaxPoint;
            maxIndi.transform.localRotation = Quaternion.Euler(toSet);
            maxIndi.GetComponentInChildren<Image>().color = partitions[i].PartitionColor;

            GameObject toSpawn = Instantiate(DividerObj, DividerHolder, false);
            toSpawn.GetComponent<Image>().fillAmount = (partitions[i].MaxPoint + 90) / 360f;
            toSpawn.GetComponent<Image>().color = partitions[i].PartitionColor;
            // Moved to the front of the sibling list so it is drawn beneath the dividers already
            // there.
            toSpawn.transform.SetAsFirstSibling();

            PartitionIndicators.Add(toSpawn);
            PartitionIndicators.Add(minIndi);
            PartitionIndicators.Add(maxIndi);
        }
        // The final order puts the full end divider at the back and the start divider on top of
        // all others.
        startDiv.transform.SetAsLastSibling();
        endDiv.transform.SetAsFirstSibling();
    }

    public void RemovePartitionIndicators()
    {
        for (int i = 0; i < PartitionIndicators.Count; i++)
        {
            Destroy(PartitionIndicators[i]);
        }
        PartitionIndicators.Clear();
    }

    // Update is called once per frame
    void Update()
    {
        //Progress bar
        float unitProgress = currentTime / TimeGoal;
        currentRot = unitProgress * QTEAngleLimit;
        progressRotation.z = -currentRot;
        QTEProgress.localRotation = Quaternion.Euler(progressRotation);
        // Time advances after the needle is set, so the needle trails the timer by one frame.
        currentTime += Time.deltaTime;


        if (Input.GetKeyDown(KeyCode.Space))
        {
            TapAction();
        }

        // Triggers once the needle passes the limit, which is once currentTime has exceeded
        // TimeGoal.
        if (currentRot > QTEAngleLimit)
        {
            FailQTE();
        }
    }

    private void OnDisable()
    {
        // Clears the spawned markers so the next StartQTE starts from an empty dial.
        RemovePartitionIndicators();
    }

    public void TapAction()
    {
        Debug.Log(new QTEResult(QTEData.QTEPartitions, currentRot).ToString());
        gameObject.SetActive(false);
    }

    public void FailQTE()
    {
        Debug.Log(new QTEResult(QTEData.QTEPartitions, Mathf.NegativeInfinity).ToString());
        gameObject.SetActive(false);
    }
}
