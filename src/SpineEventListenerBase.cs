using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;

public class SpineEventListenerBase : MonoBehaviour
{
    private float shakeAmount = 0.7f;
    private float shakeTime = 1f;
    CameraShake shakeScript;
    private SkeletonAnimation skelAnim;
    private List<int> variancePlayed;
    private List<string> loopingSounds;

    public Dictionary<string, BELRENEXAction> customEvents;
    

    public virtual void OnEnable()
    {
        if (BELRENEXSingletonBase<TownController>.Instance != null)
        {
            BELRENEXSingletonBase<TownController>.Instance.OnProcessEndDay += this.ClearLoopingSounds_OnProcessEndDay;
        }
        variancePlayed = new List<int>();
        customEvents = new Dictionary<string, BELRENEXAction>();
        if (skelAnim == null)
        {
            skelAnim = GetComponent<SkeletonAnimation>();
            skelAnim.state.Event += EventDelegate;
        }

        if (shakeScript == null)
        {
            shakeScript = GetComponentInParent<CameraShake>();
        }

        if (loopingSounds == null)
        {
            loopingSounds = new List<string>();
        }
        else
        {
            foreach (string sound in loopingSounds)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlayLoopingSound(sound);
            }
        }
    }

    public virtual void OnDisable()
    {
        if (BELRENEXSingletonBase<TownController>.Instance != null)
        {
            BELRENEXSingletonBase<TownController>.Instance.OnProcessEndDay -= this.ClearLoopingSounds_OnProcessEndDay;
        }
        if (skelAnim != null)
        {
            skelAnim.state.Event -= EventDelegate;
            skelAnim = null;
        }

        if (!loopingSounds.IsNullOrEmpty()){
            Debug.Log("stops all looping sounds");
            BELRENEXSingletonBase<SoundService>.Instance.StopAllLoopingSounds();
        }
    }

    private void ClearLoopingSounds_OnProcessEndDay() {
        if (!loopingSounds.IsNullOrEmpty())
        {
            loopingSounds.Clear();
        }
    }

    public virtual void EventDelegate(TrackEntry trackEntry, Spine.Event e)
    {
        string bundle = skelAnim.GetComponent<AssetBundleVariantSpineLoader>().bundle;
        if (bundle.Contains("bg")
            && BELRENEXSingletonBase<SceneService>.Instance.CurrentScene == "gameSceneV2"
            || bundle.Contains("cg"))
        {
            if(TransitionHandler.Instance.HasInputBlock()){
                return;
                }
            string[] splitFunction = e.ToString().Split('_');
            if (splitFunction[0].ToLower() == "fx" && !string.IsNullOrEmpty(splitFunction[1]))
            {
                if (splitFunction[1] == "FadeToBlack")
                {
                    FadeToBlack();
                }

                if (splitFunction[1] == "CameraShake" && shakeScript != null)
                {
                    CameraShake();
                }

            }

            if (splitFunction[0].ToLower() == "sfx")
            {

                bool isLoop = false;
                if (splitFunction.Length > 2 && !string.IsNullOrEmpty(splitFunction[2]) && splitFunction[2].ToLower() == "loop")
                {
                    isLoop = true;
                }
                
                if (!string.IsNullOrEmpty(splitFunction[1]))
                {
                    if (isLoop)
                    {
                        BELRENEXSingletonBase<SoundService>.Instance.PlayLoopingSound(splitFunction[1]);
                        if (!loopingSounds.Contains(splitFunction[1]))
                        {
                            loopingSounds.Add(splitFunction[1]);
                        }
                    }
                    else
                    {
                        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(splitFunction[1]);
                    }
                }
            }
            if (splitFunction[0].ToLower() == "sfxr" && splitFunction.Length > 2)
            {
               
#if DEVELOPMENT_BUILD || UNITY_EDITOR || LOCAL_BUILD
                if (Debug.isDebugBuild)
                {
                    Debug.Log("FUNCTION: " + splitFunction[0]);
                    Debug.Log("SOUND: " + splitFunction[1]);
                    Debug.Log(splitFunction[2] + " Variances");
                }
#endif
                int variances = Int32.Parse(splitFunction[2]);
                var newVarianceList = new List<int>();

                for (int i = 0; i < variances; i++)
                {
                    if(variancePlayed.Contains(i))
                    {
                        continue;
                    }
                    else
                    {
                        newVarianceList.Add(i);
                    }
                }
                
                int randomStart;

                randomStart = Random.Range(0, variances);
                
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(splitFunction[1] + (randomStart + 1));
            }

            if (customEvents != null)
            {
                if (customEvents.ContainsKey(splitFunction[0]))
                {
                    customEvents[splitFunction[0]]();
                }
            }
        }
    }

    public void SetupCameraShake(float _shakeTime, float _shakeAmount)
    {
        shakeTime = _shakeTime;
        shakeAmount = _shakeAmount;
    }

    void CameraShake()
    {
        shakeScript.DoShake(shakeTime, shakeAmount);
    }
    
    void FadeToBlack()
    {
        TransitionHandler.Instance.FadeOutScene(true);

    }
}
