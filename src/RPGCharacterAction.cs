/*
 * Carries out one battle action from a source character on a list of targets. Do drops knocked-out
 * targets, runs the action code, records itself as the source's current action and switches the
 * source's sprite. The action code is a '|'-separated list of entries such as Damage(Atk) or
 * Modify(Def,1.5,3). Damage is only stored as pending on targets and is applied later by the
 * source's UI controller. End must be called once for the source and once per target before
 * AnimationEnd is raised.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class RPGCharacterAction {

    //Events
    public event AnimationStartHandler AnimationStart;
    public delegate void AnimationStartHandler();

    public event AnimationInitializeHandler AnimationInitialize;
    public delegate void AnimationInitializeHandler();

    public event AnimationEndHandler AnimationEnd;
    public delegate void AnimationEndHandler();

    //For Debug (In RPG this is just 0 (Attacks), All Skills are mapped above 1. Item's are ids above 1000)
    public int actionID = 1;
    //The source of this action.
    public RPGCharacterController source;
    //The targets for this action.
    public List<RPGCharacterController> target = new List<RPGCharacterController> ();
    //The sprite animation to execute by the source.
    public RPGSpriteStates animationID;
    //The current action string
    public string actionString;
    //The action code to process
    public string actionCode;
    //The full action string for debug purposes.
    public string fullActionString;

    /// <summary>
    /// One flag per expected animation end, covering the source plus each target; End flips them
    /// one at a time.
    /// </summary>
    private List<bool> activeAnimations = new List<bool> ();

    public RPGCharacterAction () {
        if (AnimationInitialize != null) {
            AnimationInitialize ();
        }
    }

    /// <summary>
    /// Initializes an action object
    /// </summary>
    /// <param name="_source">The source of the action <see cref="RPGCharacterController"/></param>
    /// <param name="_target">The target(s) of the action <see cref="RPGCharacterController"/></param>
    /// <param name="_animationID">The sprite animation to execute by the source</param>
    public RPGCharacterAction (RPGCharacterController _source, List<RPGCharacterController> _target, RPGSpriteStates _animationID) {
        if (AnimationInitialize != null) {
            AnimationInitialize ();
        }
        AssignParameters (_source, _target, _animationID);
    }

    /// <summary>
    /// Assign the action properties
    /// </summary>
    /// <param name="_source">The source of the action <see cref="RPGCharacterController"/></param>
    /// <param name="_target">The target(s) of the action <see cref="RPGCharacterController"/></param>
    /// <param name="_animationID">The sprite animation to execute by the source</param>
    protected void AssignParameters (RPGCharacterController _source, List<RPGCharacterController> _target, RPGSpriteStates _animationID) {
        source = _source;
        target = _target;
        animationID = _animationID;
        // Two targets give three flags, so End must be called three times before AnimationEnd
        // fires.
        for (int a = 0; a < 1 + target.Count; a++) {
            activeAnimations.Add (false);
        }
    }

    /// <summary>
    /// Assign action targets before action initialized
    /// </summary>
    /// <param name="_target">Target.</param>
    public void AssignTargets (List<RPGCharacterController> _target) {
        target = _target;
        // Flags are appended to those already present, so each earlier flag still needs its own
        // End call.
        for (int a = 0; a < 1 + target.Count; a++) {
            activeAnimations.Add (false);
        }
    }

    /// <summary>
    /// Validate Action Targets. It checks if the targets are still there.
    /// </summary>
    public void ValidateTargets () {
        // Each pass removes the last knocked-out target found and recurses until no KO target
        // remains; a null or empty list is left as it is.
        if (target != null && target.Count > 0) {
            RPGCharacterController markDeletion = null;
            for (int a = 0; a < target.Count; a++) {
                if (target[a].UIController.spriteState == RPGSpriteStates.KO) {
                    markDeletion = target[a];
                }
            }
            if (markDeletion != null) {
                target.Remove (markDeletion);
                ValidateTargets ();
            }
        }
    }

    /// <summary>
    /// Process base action.
    /// </summary>
    public virtual void Do () {
        if (AnimationStart != null) {
            AnimationStart ();
        }

        // Targets are validated before the code runs, so knocked-out targets receive no damage or
        // buff. The source's CharacterAction is then set so its UI controller can reach these
        // targets when the hit lands.
        ValidateTargets ();
        ProcessAction ();

        source.CharacterAction = this;
        source.UIController.ChangeSpriteToState (animationID);
        fullActionString = actionString;
        Debug.Log (source.rpgCharacterData.Name + " " + actionString);
        foreach (var item in target) {
            Debug.Log (item.name);
        }
    }

    /// <summary>
    /// Process actions coded in the scriptable object (CODE!)
    /// </summary>
    public virtual void ProcessAction () {
        string[] actions = actionCode.Split ('|');
        for (int a = 0; a < actions.Length; a++) {
            ParseAction (actions[a]);
        }
    }

    /// <summary>
    /// ParseScriptableAction.
    /// </summary>
    public virtual void ParseAction (string rawAction) {
        //Removing all spaces; Just for better format flexibility
        rawAction = rawAction.Replace (" ", "");
        // The name is the text before the last '(' and the parameters lie between the last '(' and
        // the last ')', so "Modify(Def, 1.5, 3)" becomes name Modify with parameters "Def,1.5,3".
        // Names other than Damage and Modify are ignored.
        string action = rawAction.Substring (0, rawAction.LastIndexOf ('('));
        Debug.Log (rawAction);
        //Assigning Parameters
        string actionParam = rawAction.Substring (rawAction.LastIndexOf ('(') + 1, rawAction.LastIndexOf (')') - rawAction.LastIndexOf ('(') - 1);
        Debug.Log (action + ":" + actionParam);
        switch (action) {
            case "Damage":
                DamageAction (actionParam);
                break;
            case "Modify":
                ModifyAction (actionParam);
                break;
        }
    }

    public void DamageAction (string paramString) {
        string[] parameters = paramString.Split (',');
        // The first parameter names a stat of the source, read through GetParameter, and that
        // value becomes the pending damage; any further parameters are ignored.
        DamageTargets (source.rpgCharacterData.GetParameter (parameters[0]));
    }

    public void ModifyAction (string paramString) {
        string[] parameters = paramString.Split (',');
        RPGStatBuffs buffID = RPGStatBuffs.ATTACK;
        Debug.Log ("Modifying");
        // Atk and Def map to their own buffs; any other name gives SPEED.
        if (parameters[0] == "Atk") {
            buffID = RPGStatBuffs.ATTACK;
        } else if (parameters[0] == "Def") {
            buffID = RPGStatBuffs.DEFENSE;
        } else {
            buffID = RPGStatBuffs.SPEED;
        }
        // The invariant culture makes "1.5" parse the same on every locale. The third parameter is
        // a whole-number duration, and one buff object tagged with actionID is handed to every
        // target.
        float buffMod = float.Parse (parameters[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        int buffDuration = int.Parse (parameters[2]);
        RPGBuffData dataBuffToGive = new RPGBuffData(actionID, buffID, buffMod, buffDuration);
        foreach (var item in target) {
            Debug.Log ("Adding buff to " + item.rpgCharacterData.Name);
            item.AddBuff (dataBuffToGive);
        }
    }

    /// <summary>
    /// Sets the pending damage on each target that is not knocked out.
    /// </summary>
    /// <param name="damage">Damage.</param>
    public virtual void DamageTargets (float damage) {
        foreach (var item in target) {
            if (item.UIController.spriteState != RPGSpriteStates.KO) {
                // Overwrites rather than adds, so two Damage entries in one code leave only the
                // last value; HP changes later in BattleCharacterUIController.DamageTarget.
                item.PendingDamage = damage;
            }

        }
    }

    /// <summary>
    /// End Animation Call
    /// </summary>
    public virtual void End () {
        // Marks the first unset flag. AnimationEnd is raised only once every flag is set, and any
        // later call raises it again.
        for (int a = 0; a < activeAnimations.Count; a++) {
            if (!activeAnimations[a]) {
                activeAnimations[a] = true;
                break;
            }
        }
        if (activeAnimations.Contains (false)) {
            return;
        }
        if (AnimationEnd != null) {
            AnimationEnd ();
        }
        Debug.Log ("Action End");
    }

}
