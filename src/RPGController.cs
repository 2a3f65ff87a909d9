using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RPGController : MonoBehaviour
{
    public static RPGController Instance;

    public delegate void PlayerActionSelectedHandler(RPGCharacterAction action);

    [SerializeField]
    BattleStates _BattleState;

    public List<RPGCharacterController> battleCharacters = new List<RPGCharacterController>();

    public RPGCharacterController playerController;

    //this queue is used to store all turns that involve _all_ active characters
    Queue<RPGCharacterAction> turnQueue = new Queue<RPGCharacterAction>();

    // The latest action resolved
    RPGCharacterAction _LatestAction;


    public BattleStates BattleState { get{ return _BattleState;} }
    public RPGCharacterAction LatestAction { get{ return _LatestAction;} }


    RPGSampleUIController rpgSampleUI;


    private void OnEnable()
    {
        if (Instance == null){
            Instance = this;
        }
        InitializeCharacters();
        InitializeBattle();

        rpgSampleUI = GetComponent<RPGSampleUIController>();
        rpgSampleUI.Initialize();

        //assign delegates
        PlayerActionSelected -= RPGController_PlayerActionSelected;
        PlayerActionSelected += RPGController_PlayerActionSelected; 
    }

    //delegates are called from ui child; either it's "player wait player input"; or a action was selected
    public void SetPlayerAction(RPGCharacterAction action){
        PlayerActionSelected(action);
    }
    public event PlayerActionSelectedHandler PlayerActionSelected;

    //once the player has selected an action, start processing the battle
    private void RPGController_PlayerActionSelected(RPGCharacterAction action)
    {
        SetOtherActions(action);
    }


    //Logic
    /// <summary>
    /// Resolve the actions
    /// </summary>
    private void ResolveActions()
    {
        _BattleState = BattleStates.RESOLUTION;
        _LatestAction = this.turnQueue.Dequeue();
       
        _LatestAction.AnimationEnd += LatestAction_AnimationEnd1;
        _LatestAction.Do();
    }

    private void LatestAction_AnimationEnd1()
    {
        _LatestAction.AnimationEnd -= LatestAction_AnimationEnd1;  
        if (_BattleState != BattleStates.END)
        {
            //hard coded 'ally' check
            List<RPGCharacterController> tempAllies = new List<RPGCharacterController>();
            foreach (RPGCharacterController r in this.battleCharacters)
            {
                if (r.Side == Sides.LEFT)
                {
                    tempAllies.Add(r);
                }
            }

            //if enemy defeats all allies; end the battle
            for (int i = 0; i < tempAllies.Count; i++)
            {
                if (tempAllies[i].UIController.spriteState != RPGSpriteStates.KO)
                {
                    break;
                }

                //if reached the end of this Loop; then all fainted
                if (i == tempAllies.Count - 1)
                {
                    _BattleState = BattleStates.END;
                    Debug.Log("All enemies died. " + turnQueue.Count);
                    return;
                }
            }

            // If the queue is empty, go back to ACTION_SELECTION
            if (this.turnQueue.Count == 0)
            {
                _BattleState = BattleStates.ACTION_SELECTION;
                _LatestAction = null;

                foreach (RPGCharacterController r in this.battleCharacters)
                {
                    //probably update buff
                    r.ProcessEndTurn();
                }
            }
            else
            {
                _LatestAction = null;
                ResolveActions();
            }
        }
    }

    //At this point, play has performed an action; other units will have to select an action.
    //every character will now be assigned an action to perform, and we will start sorting the turnQueue
    private void SetOtherActions(RPGCharacterAction playerAction)
    {
        _BattleState = BattleStates.WAIT_OTHER_ACTIONS;

        //count up how many active character to provide an array to map
        int rostersize = 0;
        foreach (RPGCharacterController r in this.battleCharacters)
        {
            if (r.UIController.spriteState != RPGSpriteStates.KO)
            {
                rostersize++;
            }
        }

        RPGCharacterAction[] rpgActions = new RPGCharacterAction[rostersize];

        int n = 0;
        for (int i = 0; i< battleCharacters.Count; i++){
            if (battleCharacters[i].UIController.spriteState == RPGSpriteStates.KO){
                continue;
            }
            //if not player, randomize action
            if (battleCharacters[i]!=playerController){
                rpgActions[n++] = battleCharacters[i].RandomizeAction();
            }else{
                rpgActions[n++] = playerAction;
            }
        }

        SetActionOrder(rpgActions);

        //resolve Action will trigger a delegate when an action is fully processed before processing the next queued action
        ResolveActions();
    }

    //get all characters on the opposing side
    public List<RPGCharacterController> GetEnemies(RPGCharacterController requester, bool skipDeadCharas = true){
        
        Sides enemySide = GetOpposingSide(requester.Side);

        List<RPGCharacterController> temp = new List<RPGCharacterController>();

        for (int i = 0; i<this.battleCharacters.Count; i++){
            if (battleCharacters[i].Side == enemySide && battleCharacters[i] != requester){
                if (!skipDeadCharas || battleCharacters[i].UIController.spriteState != RPGSpriteStates.KO){
                    temp.Add(this.battleCharacters[i]);
                }
            }
        }

        return temp;
    }

    public List<RPGCharacterController> GetAllies(RPGCharacterController requester, bool skipDeadCharas = true){
        List<RPGCharacterController> temp = new List<RPGCharacterController>();

        for (int i = 0; i<this.battleCharacters.Count; i++){
            if (battleCharacters[i].Side == requester.Side && battleCharacters[i] != requester){
                if (!skipDeadCharas || battleCharacters[i].UIController.spriteState != RPGSpriteStates.KO){
                    temp.Add(this.battleCharacters[i]);
                }
            }
        }

        return temp;
    }

    //returns the opposing side
    public Sides GetOpposingSide(Sides side){
        return side==Sides.LEFT?Sides.RIGHT:Sides.LEFT;
    }

    //after unit is dead, recreate the turn queue so dead units won't attempt a move
    public void RebuildQueue(RPGCharacterController skipSource){
        Queue<RPGCharacterAction> temp = new Queue<RPGCharacterAction>();

        while (turnQueue.Count > 0){
            RPGCharacterAction action = turnQueue.Dequeue();
            if (action.source != skipSource){
                temp.Enqueue(action);
            }
        }

        turnQueue = temp;
    }

    public void KillCharacter(RPGCharacterController character){
        if (character != playerController)
        {
            RebuildQueue(character);
        }
        else
        {
            _BattleState = BattleStates.END;
            Debug.Log("Player died- Reset game");
        }
    }

    //Sort Speed
    private void SetActionOrder(RPGCharacterAction[] actions)
    {
        List<RPGCharacterAction> sortedActions = new List<RPGCharacterAction>();

        for (int i = 0; i< actions.Length; i++){
            sortedActions.Add(actions[i]);
        }

        sortedActions.Sort(delegate(RPGCharacterAction x, RPGCharacterAction y){
            return -x.source.rpgCharacterData.Speed.CompareTo(y.source.rpgCharacterData.Speed);
        });

        for (int i = 0; i< sortedActions.Count; i++){
            turnQueue.Enqueue(sortedActions[i]);
        }

        Debug.Log("Done setting action order " + turnQueue.Count);
        
    }


    /// <summary>
    /// Initialize the battle.
    /// </summary>
    private void InitializeBattle()
    {
        _BattleState = BattleStates.ACTION_SELECTION;
    }

    /// <summary>
    /// Initialize Battle Characters
    /// </summary>
    private void InitializeCharacters()
    {
        //make sure empty list before adding
        battleCharacters.Clear();

        RPGCharacterController[] allBattlers = FindObjectsOfType<RPGCharacterController>();

        for(int i = 0; i < allBattlers.Length; i++)
        {
            battleCharacters.Add(allBattlers[i]);
        }

        //Initialize UI
        for (int i = 0; i < this.battleCharacters.Count; i++)
        {
            battleCharacters[i].Initialize();
        }
    }
}
