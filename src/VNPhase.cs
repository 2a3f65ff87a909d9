/*
 * Holds two serialized scene strings and an overridable playEvent hook that is empty here.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VNPhase : TutorialPhase {
    [SerializeField]
    protected string vnSceneRoot;
    [SerializeField]
    protected string vnSceneToLoad;

    public virtual void playEvent()
    {

    }

}
