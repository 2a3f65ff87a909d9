/*
 * Keeps a character's list of active status effects and applies per-status stacking rules when new
 * effects arrive. ApplyStatusEffect turns a status-type Effect into a StatusEffectObject through
 * AddNewStatusEffectObject, first removing or keeping an earlier entry of the same status
 * depending on its kind. Adds raise EffectApplied and removals raise EffectRemoved, so listeners
 * can follow the list; LoadActiveStatuses raises neither. DecreaseAllStatusDurations ages the list
 * on each call and drops expired entries, and ToDict and LoadActiveStatuses round-trip the list
 * through string-indexed dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterActiveStatusEffects 
{
    /// <summary>
    /// Order is insertion order. ToDict keys entries by this index, and the Find helpers return the
    /// earliest match.
    /// </summary>
    public List<StatusEffectObject> m_ActiveStatuses = new List<StatusEffectObject>();

    /// <summary>
    /// Raised after the entry has joined m_ActiveStatuses, so handlers already see it in the list.
    /// </summary>
    public event EffectAction EffectApplied;
    /// <summary>
    /// In DecreaseAllStatusDurations the entry is still in the list when this fires; the other
    /// removal methods remove it first. RemoveStatusEffectObject raises it once even when it
    /// removed several entries.
    /// </summary>
    public event EffectAction EffectRemoved;

    public delegate void EffectAction(StatusEffect statusEffect);

    /// <summary>
    /// Returns true for every status kind that has a case below, even when the stacking rule ends
    /// up adding nothing. It returns false for unhandled statuses and for non-status effects, and
    /// logs an error for the latter. Each case replaces at most one earlier entry of the same
    /// status, except Ferocity.
    /// </summary>
    public bool ApplyStatusEffect(Effect effect)
    {
        if (effect.effectType == (int)EffectType.Status)
        {
            switch ((StatusEffect)effect.stat)
            {
                case StatusEffect.Cheered:
                    {
                        StatusEffectObject cheerEffectObject = FindStatusEffectObject(StatusEffect.Cheered);
                        // Cheered keeps the stronger value1. An incoming 5 replaces an active 3,
                        // and an equal value also replaces it. An incoming 2 against an active 3
                        // is dropped, yet the method still returns true.
                        if (cheerEffectObject != null && effect.value1 >= cheerEffectObject.value1)
                        {
                            RemoveStatusEffect(cheerEffectObject);
                            AddNewStatusEffectObject(effect);
                        }
                        else if (cheerEffectObject == null)
                        {
                            AddNewStatusEffectObject(effect);
                        }
                    }
                    return true;
                case StatusEffect.Protected:
                    {
                        StatusEffectObject protectedEffectObject = FindStatusEffectObject(StatusEffect.Protected);
                        // Protected never refreshes. While one is active a new one is ignored, so
                        // its duration and values stay as first applied.
                        if (protectedEffectObject == null)
                        {
                            AddNewStatusEffectObject(effect);
                        }
                    }
                    return true;
                // Exhausted, Barrier, Regeneration, Bravado and Invulnerable all replace the old
                // entry. The old entry is removed first, so EffectRemoved fires before
                // EffectApplied and only the newest values remain.
                case StatusEffect.Exhuasted:
                    {
                        StatusEffectObject exhaustedEffectObject = FindStatusEffectObject(StatusEffect.Exhuasted);
                        if (exhaustedEffectObject != null)
                        {
                            RemoveStatusEffect(exhaustedEffectObject);
                        }
                        AddNewStatusEffectObject(effect);
                    }
                    return true;
                case StatusEffect.Ferocity:
                    {
                        // Ferocity can hold several entries at once, one per targetID.
                        // FindStatusEffectObjects returns a separate list, so removing from
                        // m_ActiveStatuses inside the loop does not disturb the iteration.
                        // Example: with entries for targets 1 and 2, a new effect for target 2
                        // replaces the target-2 entry and leaves target 1's in place.
                        List<StatusEffectObject> ferocityEffectObjects = FindStatusEffectObjects(StatusEffect.Ferocity);
                        if (ferocityEffectObjects.Count > 0)
                        {
                            foreach (var ferocityEffect in ferocityEffectObjects)
                            {
                                if (ferocityEffect.targetID == effect.targetID)
                                {
                                    RemoveStatusEffect(ferocityEffect);
                                }

                            }
                        }
                        AddNewStatusEffectObject(effect);
                    }
                    return true;
                case StatusEffect.Barrier:
                    {
                        StatusEffectObject barrierEffectObject = FindStatusEffectObject(StatusEffect.Barrier);
                        if (barrierEffectObject != null)
                        {
                            RemoveStatusEffect(barrierEffectObject);
                        }
                        AddNewStatusEffectObject(effect);

                    }
                    return true;
                case StatusEffect.Regeneration:
                    {
                        StatusEffectObject regenerationEffectObject = FindStatusEffectObject(StatusEffect.Regeneration);
                        if (regenerationEffectObject != null)
                        {
                            RemoveStatusEffect(regenerationEffectObject);
                        }
                        AddNewStatusEffectObject(effect);

                    }
                    return true;
                case StatusEffect.Bravado:
                    {
                        StatusEffectObject bravadoEffectObject = FindStatusEffectObject(StatusEffect.Bravado);
                        if (bravadoEffectObject != null)
                        {
                            RemoveStatusEffect(bravadoEffectObject);
                        }
                        AddNewStatusEffectObject(effect);

                    }
                    return true;
                case StatusEffect.Invulnerable:
                    {
                        StatusEffectObject invulnerableEffectObject = FindStatusEffectObject(StatusEffect.Invulnerable);
                        if (invulnerableEffectObject != null)
                        {
                            RemoveStatusEffect(invulnerableEffectObject);
                        }
                        AddNewStatusEffectObject(effect);

                    }
                    return true;
                default:
                    // Status kinds without a case here are not added.
                    return false;
            }
        }
        Debug.LogError("This Effect is not a Status");
        return false;
    }

    /// <summary>
    /// Copies each field of the Effect into a new object marked active, so later changes to the
    /// Effect do not reach the stored status.
    /// </summary>
    void AddNewStatusEffectObject(Effect effect)
    {
        StatusEffectObject statusObject = new StatusEffectObject();
        statusObject.statusID = effect.stat;
        statusObject.value1 = effect.value1;
        statusObject.value2 = effect.value2;
        statusObject.stacks = effect.stacks;
        statusObject.displayNumberType = (StatusEffectObject.DisplayNumberType)effect.displayNumberType;
        statusObject.duration = effect.duration;
        statusObject.isActive = true;
        statusObject.targetID = effect.targetID;
        statusObject.sourceID = effect.sourceID;

        m_ActiveStatuses.Add(statusObject);

        OnEffectApplied((StatusEffect)effect.stat);
    }

    /// <summary>
    /// Matches on statusID only; targetID and isActive are not checked.
    /// </summary>
    public bool HasStatusEffectObject(StatusEffect statusEffect)
    {
        if(m_ActiveStatuses.Find(x => x.statusID == (int)statusEffect)!= null)
        {
            return true;
        }
        return false;
    }

    
    /// <summary>
    /// Removal is by reference. An object that is not in the list is ignored and raises no event.
    /// </summary>
    public void RemoveStatusEffect(StatusEffectObject activeEffectObject)
    {
        if (m_ActiveStatuses.Contains(activeEffectObject))
        {
            m_ActiveStatuses.Remove(activeEffectObject);
            OnEffectRemoved((StatusEffect)activeEffectObject.statusID);
        }
    }
    /// <summary>
    /// Removes only the first entry of that status, so when several Ferocity entries exist the
    /// others remain. Non-status effects are ignored.
    /// </summary>
    public void RemoveStatusEffect(Effect effect)
    {
        if (effect.effectType == (int)EffectType.Status)
        {
            StatusEffectObject so = FindStatusEffectObject((StatusEffect)effect.stat);
            if (so != null)
            {
                m_ActiveStatuses.Remove(so);
                OnEffectRemoved((StatusEffect)effect.stat);
            }
        }
    }

    /// <summary>
    /// Unlike the Effect overload, this removes every entry of the status.
    /// </summary>
    public void RemoveStatusEffectObject(StatusEffect effect)
    {
        if (m_ActiveStatuses.RemoveAll(x => x.statusID == (int)effect) > 0)
        {
            OnEffectRemoved(effect);
        }
    }

    /// <summary>
    /// Only positive durations are reduced, but the sweep that follows removes every entry at or
    /// below zero, including entries that were already there. Example: durations 3, 1 and 0 with
    /// value 1 become 2, 0 and 0, and the last two are removed.
    /// </summary>
    public void DecreaseAllStatusDurations(int value)
    {
        for (int i = 0; i < m_ActiveStatuses.Count; i++)
        {

            if (m_ActiveStatuses[i].duration > 0)
            {
                m_ActiveStatuses[i].duration -= value;
            }
        }

        // Expired entries are collected into a separate list first, so the loop can remove them
        // from m_ActiveStatuses without breaking enumeration.
        List<StatusEffectObject> removingStatusEffects = m_ActiveStatuses.FindAll(x => x.duration <= 0);
        foreach (var status in removingStatusEffects)
        {
            OnEffectRemoved((StatusEffect)status.statusID);
            Debug.Log("Removed " + (StatusEffect)status.statusID);
            m_ActiveStatuses.Remove(status);
        }
    }

    public StatusEffectObject FindStatusEffectObject(StatusEffect statusEffect)
    {
        return m_ActiveStatuses.Find(x => x.statusID == (int)statusEffect);
    }

    public List<StatusEffectObject> FindStatusEffectObjects(StatusEffect statusEffect)
    {
        return m_ActiveStatuses.FindAll(x => x.statusID == (int)statusEffect);
    }

    /// <summary>
    /// Keys are "0", "1" and so on in list order, which LoadActiveStatuses reads back by counting
    /// up from zero.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        for (int i = 0; i < m_ActiveStatuses.Count; i++)
        {
            dict[i.ToString()] = m_ActiveStatuses[i].ToDict();
        }
        return dict;
    }

    /// <summary>
    /// Expects keys "0" to Count-1, each holding a nested dictionary; a gap in the keys makes the
    /// dictionary lookup throw. Loaded entries bypass AddNewStatusEffectObject, so EffectApplied is
    /// not raised for them.
    /// </summary>
    public void LoadActiveStatuses(Dictionary<string, object> info)
    {
        m_ActiveStatuses.Clear();
        for (int i = 0; i < info.Count; i++)
        {
            StatusEffectObject statusEffectObject = new StatusEffectObject();
            statusEffectObject.FromDict((Dictionary<string, object>)info[i.ToString()]);
            m_ActiveStatuses.Add(statusEffectObject);
        }
    }

    /// <summary>
    /// The null check avoids invoking an event that has no subscribers.
    /// </summary>
    public void OnEffectApplied(StatusEffect statusEffect)
    {
        if (EffectApplied != null)
        {
            EffectApplied(statusEffect);
        }
    }

    public void OnEffectRemoved(StatusEffect statusEffect)
    {
        if (EffectRemoved != null)
        {
            EffectRemoved(statusEffect);
        }
    }

}
