/*
 * The base for tutorial steps. InitPhase and DeInitPhase raise their events for outside listeners,
 * EndPhase just runs DeInitPhase, and nextPhase lets subclasses chain one phase into another. The
 * other virtual members are empty hooks.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TutorialPhase
{
    [SerializeField]
    protected string notes = "";

    protected TutorialPhase nextPhase;

    public bool hasEvent;

    public delegate void OnInitPHaseHandler();
    public event OnInitPHaseHandler OnInitPhase;

    public delegate void DeInitPhasehandler();
    public event DeInitPhasehandler OnDeInitPhase;

    /// <summary>
    /// Subclasses override this to report their phase; the base reports ZERO.
    /// </summary>
    public virtual TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.ZERO; } }

    public virtual void InitPhaseVariables()
    {

    }

    public virtual void InitPhase()
    {
        if (OnInitPhase != null)
        {
            OnInitPhase();
        }
    }
    public virtual void DeInitPhase()
    {
        if (OnDeInitPhase != null)
        {
            OnDeInitPhase();
        }
    }

    public virtual void UpdatePhase()
    {

    }

    public virtual void EndPhase()
    {
        DeInitPhase();
    }

}
