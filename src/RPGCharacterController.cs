/*
 * Represents one battler in a scene: its stats, its side, its list of possible actions, and a link
 * to its child UI controller for sprite state. Selecting an action turns an RPGActionData entry
 * into an RPGCharacterAction. Its targets are picked from RPGController's enemy and ally lists,
 * and name placeholders in its display text are filled in. The player picks an entry by index and
 * other characters pick one at random. While enabled it listens to RPGTargetSelection.OnSelect to
 * store a chosen target, and at turn end it ticks its buffs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RPGCharacterController : MonoBehaviour
{
    public RPGCharacterData rpgCharacterData;
    
    [SerializeField]
    Sides _Side = Sides.RIGHT;
    /// <summary>
    /// Side is read-only at runtime, and RPGController uses it to split enemies from allies.
    /// </summary>
    public Sides Side { get{ return _Side;}}

    public List<RPGActionData> AvailableActions;

    public float PendingDamage = 0;

    BattleCharacterUIController uiController;

    //option available when setting multi-target; add in selection
    public RPGCharacterController single_target;

    //would be assigned when a turn is assigned for this character
    RPGCharacterAction rpgCharacterAction;

    public virtual void Initialize()
    {
        if (uiController == null)
        {
            // The UI controller is looked up in children only when not yet cached, so whichever of
            // OnEnable or Initialize runs first finds it.
            uiController = gameObject.GetComponentInChildren<BattleCharacterUIController>();
        }
        uiController.ChangeSpriteToState(RPGSpriteStates.IDLE);
    }

    void OnEnable(){
        if (uiController == null)
        {
            uiController = gameObject.GetComponentInChildren<BattleCharacterUIController>();
        }
        RPGTargetSelection.OnSelect += SelectTarget;
    }

    /// <summary>
    /// This unsubscribe matches the subscription in OnEnable, so a disabled character no longer
    /// receives selections from the static event.
    /// </summary>
    void OnDisable(){RPGTargetSelection.OnSelect -= SelectTarget;}

    public BattleCharacterUIController UIController{
        get {return uiController;}
    }

    public RPGCharacterAction CharacterAction{
        get {return rpgCharacterAction;}
        set {rpgCharacterAction = value;}
    }

    public RPGCharacterAction SelectAction(int actionIndex){
        return ConvertActionDataToAction(AvailableActions[actionIndex]);
    }

    public RPGCharacterAction RandomizeAction(){
        // Random.Range with int arguments excludes the upper bound, so with 3 actions rand is 0, 1
        // or 2. The list must not be empty.
        int rand = UnityEngine.Random.Range(0, this.AvailableActions.Count);
        return ConvertActionDataToAction(AvailableActions[rand]);
    }

    public List<RPGCharacterController> GetAllEnemies(){
        return RPGController.Instance.GetEnemies(this);
    }

    public List<RPGCharacterController> GetAllAllies(){
        return RPGController.Instance.GetAllies(this);
    }

    //convert the data to the actual code to be executed
    public RPGCharacterAction ConvertActionDataToAction(RPGActionData data){
        RPGCharacterAction a = new RPGCharacterAction();
        a.source = this;



        //add targets to list
        List<RPGCharacterController> targ = new List<RPGCharacterController>();
        if (data.ActionTargetType == Action_Target.ENEMY){
            
            if (data.ActionTargetNumber == Action_Target_Numbers.SINGLE){
                // SINGLE enemy or ally targets are drawn at random from living characters, and any
                // other target number takes the whole list.
                targ.Add(GetRandomEnemy());
            }else{
                targ =GetAllEnemies();
            }
            
        }else if(data.ActionTargetType == Action_Target.ALLY){
            
            if (data.ActionTargetNumber == Action_Target_Numbers.SINGLE){
                targ.Add(GetRandomAlly());
            }else{
                targ = GetAllAllies();
            }
        }else if(data.ActionTargetType == Action_Target.SELF){
            // A target type other than ENEMY, ALLY or SELF leaves the target list empty.
            targ.Add(this);
        }
        
        a.AssignTargets(targ);

        a.animationID = data.SpriteNeeded;
        a.actionString = data.ActionString;
        a.actionCode = data.ActionCode;
        // actionString is set first because ParseActionString reads it from the action, and the
        // parsed text then overwrites it.
        a.actionString = ParseActionString(a);
        return a;
    }



    public string ParseActionString(RPGCharacterAction currentAction){
        //actionString is the value to display upon action selected
        //$u will be converted to the unit's name 
        //$t will be the target unit's name
        string parsedString = currentAction.actionString;
        if (parsedString.Contains("$u")){
            parsedString = parsedString.Replace("$u", this.rpgCharacterData.Name);
        }

        if (parsedString.Contains("$t")){
            //assume there will be 1 for now; 
            if (currentAction.target.Count > 0){
                // Only the first target's name is used. Example: "$u strikes $t" from a unit named
                // Knight with targets [Slime, Bat] becomes "Knight strikes Slime". With no
                // targets, $t becomes empty.
                parsedString = parsedString.Replace("$t", currentAction.target[0].rpgCharacterData.Name);
            }else{
                parsedString = parsedString.Replace("$t", "");
            }
        }

        

        return parsedString;
    }

    public void Kill(){
        if (RPGController.Instance != null){
            // KillCharacter drops this character's queued actions, or ends the battle when this
            // character is the player.
            RPGController.Instance.KillCharacter(this);
        }
        Debug.Log("Killing me " + this.rpgCharacterData.Name);
    }

    public RPGCharacterController GetRandomEnemy(){
        List<RPGCharacterController> enemies = RPGController.Instance.GetEnemies(this);
        // Expects at least one living enemy, since GetEnemies already leaves out KO characters.
        return enemies[UnityEngine.Random.Range(0, enemies.Count)];
    }

    public RPGCharacterController GetRandomAlly(){
        List<RPGCharacterController> allies = RPGController.Instance.GetAllies(this);
        return allies[UnityEngine.Random.Range(0, allies.Count)];
    }

    public void AddBuff(RPGBuffData buff){
        this.rpgCharacterData.buffs.Add(buff);
    }

    //when a turn is fully done, update buffs (reduce duration and remove if 0);
    public void ProcessEndTurn(){
        this.rpgCharacterData.UpdateBuffs();
    }

    //select single target; so actions can target enemy
    void SelectTarget(RPGCharacterController _target){
        this.single_target = _target;
    }

}
