/*
 * Looks up animation curves by string key, keeping every AnimationCurveData it has found in a
 * serialized list. A lookup searches the list first. On a miss it loads the asset from Resources
 * under AnimationCurves/ and appends it, so later lookups for that key are answered from the list.
 * It returns null when neither source has the key.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationCurveManager : BELRENEXSingletonBase<AnimationCurveManager>
{
    public const string BOBBING_BUTTON_ANIMATION_CURVE = "BobbingButtonAnimationCurve";

    public const string CHARACTER_BREATHING_XSCALE_ANIMATION_CURVE = "CharacterBreathingXScaleAnimationCurve";

    public const string CHARACTER_BREATHING_YSCALE_ANIMATION_CURVE = "CharacterBreathingYScaleAnimationCurve";

    [SerializeField]
    private List<AnimationCurveData> m_AnimationCurveDatas = new List<AnimationCurveData>();

    public AnimationCurve GetAnimationCurve(string key)
    {
        AnimationCurveData data = null;
        data = m_AnimationCurveDatas.Find((AnimationCurveData x) => x.Key == key);
        //if current list doesn't contain the animation curve with given key, we'll load the data from
        //the resources and add it to the list.
        if (data == null)
        {
            data = LoadAnimationCurveData(key);
        }
        return data != null ? data.AnimationCurve : null;
    }

    private AnimationCurveData LoadAnimationCurveData(string key)
    {
        // For example, the key BobbingButtonAnimationCurve loads
        // AnimationCurves/BobbingButtonAnimationCurve. Only a successful load is added to the
        // list, so a key with no asset is tried again on every call.
        AnimationCurveData animationCurveData = Resources.Load<AnimationCurveData>("AnimationCurves/" + key);
        if (animationCurveData != null)
        {
            m_AnimationCurveDatas.Add(animationCurveData);
            return animationCurveData;
        }
        return null;
    }
}
