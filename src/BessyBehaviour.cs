using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections;
using System;

public class BessyBehaviour : MonoBehaviour
{
	private Transform transformComp;
    private bool isRight; // if false, means bessy is facing left
    public float moveTime;
    [SerializeField] private BESSY_STATUSES bessy_Status;
    public ConsoleHoverActionData consoleHoverActionData;

    private SkeletonAnimation poi;
    private Action prevCallBack;
    private Coroutine animRoutine;

    private void Start()
    {
        if (!transformComp)
        {
            transformComp = GetComponent<Transform>();
        }
    }

    private void OnEnable()
    {
        animRoutine = StartCoroutine(StartAnim());
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day == 0 && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month == 0 ||
            DataContainerBase<VNDataManager>.Instance.GetBool("arc_amy_4-2"))
        {
            HideBessy();   
        }
        else
        {
            ShowBessy();
        }
    }

    private void OnDisable()
    {
        StopCoroutine(StartAnim());
    }

    public void OnClick()
    {
        StopCoroutine(StartAnim());
    }

    public IEnumerator ResetAnim()
    {
        if (animRoutine != null) StopCoroutine(animRoutine);
        iTween.Stop(this.gameObject);
        yield return new WaitForSeconds(1);
        animRoutine = StartCoroutine(StartAnim());
    }

    private void HideBessy(){
        Transform animObjs = transform.parent;
        if(animObjs != null){
            animObjs.Find("Hotspots/Bessy").gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void ShowBessy(){
        Transform animObjs = transform.parent;
        if(animObjs != null){
            animObjs.Find("Hotspots/Bessy").gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }

    public IEnumerator StartAnim()
    {
        if(bessy_Status == BESSY_STATUSES.NORMAL)
        {
            float moveTo = UnityEngine.Random.Range(-0.8f, 0.8f);
            float randomDelay = UnityEngine.Random.Range(0, 5);

            yield return new WaitForSeconds(1 + randomDelay);

            if (moveTo > this.transformComp.localPosition.x - 0.2f && moveTo < this.transformComp.localPosition.x + 0.2f )
            {
                if (bessy_Status == BESSY_STATUSES.NORMAL)
                {
                    animRoutine = StartCoroutine(StartAnim());
                }
                yield break;
            }
            GetComponent<SkeletonAnimation>().state.SetAnimation(100, "BESSIE-02WALK", false);
            float time = moveTime;

            if (Mathf.Abs(Mathf.Abs(transformComp.localPosition.x) + (moveTo >= 0 ? moveTo * -1 : moveTo)) >= 0.8f) {
                time = time + 1;
            }

            if (moveTo > transformComp.localPosition.x)
            {
                var newScale = transform.localScale;
                if (0 <= newScale.x)
                {
                    newScale.x = -newScale.x;
                }
                
                transformComp.localScale = newScale;
            }
            else
            {

                var newScale = transform.localScale;
                newScale.x = Mathf.Abs(newScale.x);

                transformComp.localScale = newScale;
            }

            if (bessy_Status == BESSY_STATUSES.NORMAL)
            {
                iTween.MoveTo(gameObject, iTween.Hash("name", "BessyMove", "x", moveTo, "time", time, "easetype", iTween.EaseType.linear, "oncomplete",
                    new Action<object>((val) =>
                    {
                        animRoutine = StartCoroutine(StartAnim());
                    })));
            }
        }
    }

    public void ResumeBessy()
    {
        if (bessy_Status != BESSY_STATUSES.NORMAL)
        {
            bessy_Status = BESSY_STATUSES.NORMAL;
            animRoutine = StartCoroutine(StartAnim());
        }
    }

    public void PauseBessy()
    {
        if (bessy_Status != BESSY_STATUSES.PAUSED)
        {
            bessy_Status = BESSY_STATUSES.PAUSED;
            if (animRoutine != null) StopCoroutine(animRoutine);
            iTween.Stop(this.gameObject);
        }
    }

    public void CallBessyMilkAnim(Action callback)
    {
        var anim = GetComponent<SkeletonAnimation>();
        anim.state.SetAnimation(100, "BESSIE-04MOOMILK", false);
        if (callback != null)
        {
            anim.state.Complete += OnCompleteAnim;
            prevCallBack = callback;
        }
    }

    public void OnCompleteAnim(TrackEntry trackEntry)
    {
        if (prevCallBack != null && trackEntry.Animation.Name == "BESSIE-04MOOMILK")
        {
#if DEVELOPMENT_BUILD || UNITY_EDITOR || LOCAL_BUILD
            if (Debug.isDebugBuild)
            {
                Debug.Log(prevCallBack.Method.Name);
            }
#endif
            prevCallBack();
            ClearCompleteDelegate();
        }
    }

    public void ClearCompleteDelegate()
    {
        prevCallBack = null;
        GetComponent<SkeletonAnimation>().state.Complete -= OnCompleteAnim;
    }
}
