/*
 * Base class shared by campaign actions. It holds the source and target, cooldown,
 * selection-weight and charge settings, plus the limit-break flags. Subclasses call `base.Do`
 * first to reset the cooldown and register themselves with the source, then drive animations, and
 * finally call `End`. `End` reports through `OnActionCompleteEvent`. The weight fields are only
 * stored and exposed here.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class CampaignAction
{
    protected CampaignCharacterController m_Source;

    protected CampaignCharacterController m_Target;
    protected string m_Name;
    protected string m_LimitBreakName;
    protected string m_Description;
    protected string m_ActionCode;
    protected string m_ActionString;    
    protected int m_Cooldown;
    protected int m_CurrentCooldown;    
    /// <summary>
    /// These defaults of 100 are always overwritten by the constructor.
    /// </summary>
    protected int m_CurrentWeight = 100;   
    protected int m_ResetWeight = 100;
    protected int m_ChargeIncrease;
    protected string m_Attribute;
    protected int m_WeightIncrease;

    //results of the action
    public int damageDone;
    /// <summary>
    /// `limitBreakMode` requests an ultimate, and `isLimitBreak` records whether this use actually
    /// is one.
    /// </summary>
    public bool limitBreakMode;
    public bool isLimitBreak;
    /// <summary>
    /// Forces an ultimate whatever the charge. `End` clears it, so it lasts for one use.
    /// </summary>
    public bool forcedUltimate;
    protected string fullActionString;

    public UnityAction OnActionStartEvent;

    public CampaignAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute)
    {
        m_Name = name;
        m_LimitBreakName = limitBreakName;
        m_Description = description;
        m_ActionString = actionString;
        m_Cooldown = cooldown;
        // Because the initial cooldown is separate from `m_Cooldown`, an action can start the
        // battle unavailable. For example, an initial cooldown of 2 with a cooldown of 3.
        m_CurrentCooldown = initialCooldown;
        m_CurrentWeight = initialWeight;
        m_WeightIncrease = weightIncrease;
        m_ResetWeight = resetWeight;
        m_ChargeIncrease = chargeIncrease;
        m_Attribute = attribute;
    }

    //accessors
    public CampaignCharacterController Source { get { return m_Source; } set { m_Source = value; } }
    public CampaignCharacterController Target { get { return m_Target; } }
    public string Name { get { return m_Name; } set { m_Name = value; } }
    public string LimitBreakName { get { return m_LimitBreakName; } set { m_LimitBreakName = value; } }
    public string Description { get { return m_Description; } set { m_Description = value; } }
    /// <summary>
    /// The string to be printed out on screen
    /// </summary>
    public string ActionString { get { return m_ActionString; } set { m_ActionString = value; } }
    public int Cooldown { get { return m_Cooldown; } }
    public int CurrentCooldown { get { return m_CurrentCooldown; } set { m_CurrentCooldown = value; } }
    public int CurrentSelectWeight { get { return m_CurrentWeight; } set { m_CurrentWeight = value; } }
    public int WeightIncrease { get { return m_WeightIncrease; } set { m_WeightIncrease = value; } }
    public int ResetSelectionWeight { get { return m_ResetWeight; } set { m_ResetWeight = value; } }
    public int ChargeIncrease { get { return m_ChargeIncrease; } set { m_ChargeIncrease = value; } }
    public string Attribute { get { return m_Attribute; } set { m_Attribute = value; } }

    //methods
    /// <summary>
    /// Instatiate the action and is called after AI and player have decided the action they will take
    /// </summary>
    public virtual void Do()
    {
        if (OnActionStartEvent != null)
        {
            OnActionStartEvent();            
        }

        //reset the cooldown after it had been used
        m_CurrentCooldown = m_Cooldown;
        // `Source` must be assigned before `Do` is called; otherwise this line has no character to
        // register with.
        m_Source.CurrentCampaignAction = this;
    }

    /// <summary>
    /// Prints the action string to the screen
    /// </summary>
    public void PrintActionString()
    {
        string endStr = "";
        endStr = m_ActionString.Replace("$u", m_Source.CharacterData.AltName);        
        if (m_Target != null)
            endStr = endStr.Replace("$t", m_Target.CharacterData.AltName);

        fullActionString = endStr;

        CampaignController.Instance.CampaignUIController.ShowReport(fullActionString);
    }

    /// <summary>
    /// Target another enemy instead of the action's set target, used by taunt
    /// </summary>
    public virtual void RedirectTarget()
    {
        m_Target = m_Source.GetTarget();        
    }

    /// <summary>
    /// Listeners receive an array whose only element is this action.
    /// </summary>
    public UnityOnActionComplateEvent OnActionCompleteEvent = new UnityOnActionComplateEvent();

    /// <summary>
    /// Ends an action, can return results to controller here
    /// </summary>
    public virtual void End()
    {
        forcedUltimate = false;
        OnActionCompleteEvent.Invoke(new object[] { this });
    }

    /// <summary>
    /// The base never unlocks an ultimate, so `IsReady(true)` is false unless a subclass overrides
    /// this.
    /// </summary>
    public virtual bool IsUltimateUnlocked()
    {
        return false;
    }

    /// <summary>
    /// Check if the action is ready to be use, based on cooldown
    /// </summary>
    /// <returns>True if ready to be use</returns>
    public virtual bool IsReady(bool isLimitBreak = false)
    {
        if(isLimitBreak)
        {
            if (m_CurrentCooldown <= 0 && IsUltimateUnlocked())
            {
                return true;
            }
        }
        else
        {
            if (m_CurrentCooldown <= 0)
            {
                return true;
            }
        }
        return false;
    }
}

public class UnityOnActionComplateEvent : UnityEvent<object[]>
{
}
