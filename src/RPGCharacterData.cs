/*
 * Serializable stat block for an RPG battler, plus its list of active buffs. Attack, Defense and
 * Speed are computed on each read from the base value and the matching buffs. UpdateBuffs ages
 * every buff once per turn and removes the expired ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RPGCharacterData{
    [SerializeField]
    string _Name;

    [SerializeField]
    float _HP;

    [SerializeField]
    float _MaxHP;

    [SerializeField]
    float _Attack;

    [SerializeField]
    float _Defense;

    [SerializeField]
    float _Speed;

    public string Name{ get {return _Name;}}
    public float HP{ 
        get {return _HP;} 
        set {_HP = value;}
    }
    public float MaxHP{ get {return _MaxHP;}}
    public float Attack{
        get {
            float totalMod = 0;
            List<RPGBuffData> _attackBuffs = GetBuffs(RPGStatBuffs.ATTACK);
            for (int i = 0; i< _attackBuffs.Count; i++){
                // Each modifier is a fraction of the base value, and the modifiers add up rather
                // than compound. Example: base 10 with buffs 0.2 and -0.1 gives 10 + 2 - 1 = 11.
                totalMod+=(_attackBuffs[i].modifier*_Attack);
            }
            return _Attack+totalMod;
        }
    }
    public float Defense{
        get {
            float totalMod = 0;
            List<RPGBuffData> _defBuffs = GetBuffs(RPGStatBuffs.DEFENSE);
            for (int i = 0; i< _defBuffs.Count; i++){
                totalMod+=(_defBuffs[i].modifier*_Defense);
            }
            return _Defense + totalMod;
        }
    }
    public float Speed{
        get {
            float totalMod = 0;
            List<RPGBuffData> _speedBuffs = GetBuffs(RPGStatBuffs.SPEED);
            for (int i = 0; i< _speedBuffs.Count; i++){
                totalMod+=(_speedBuffs[i].modifier*_Speed);
            }
            return _Speed + totalMod;
        }
    }
    public List<RPGBuffData> buffs = new List<RPGBuffData>();

    public List<RPGBuffData> GetBuffs(RPGStatBuffs buffToGet){
        //filter buffs        
        return buffs.FindAll(delegate(RPGBuffData x){
            return x.rpgStatToBuff == buffToGet;
        });
    }

    public void UpdateBuffs(){
        //for every buff, run BuffUpdate()
        //and check if BuffDuration reached 0; if so, remove
        List<RPGBuffData> buffsToRemove = new List<RPGBuffData>();
        // Expired buffs are collected first and removed after the loop, so the list is not changed
        // while it is being indexed.
        for (int i = 0; i< buffs.Count; i++){
            buffs[i].BuffUpdate();
            // A buff created with duration 1 expires on its first update. One created with 0 or
            // less drops below zero and is also removed.
            if (buffs[i].buffDuration <= 0){
                buffsToRemove.Add(buffs[i]);
            }
        }
        //if there are buffs to remove; remove and clear array
        for (int i = 0; i< buffsToRemove.Count; i++){
            buffs.Remove(buffsToRemove[i]);
        }
        buffsToRemove.Clear();
    }

    public float GetParameter(string parameter){
        // Only "Atk" is recognised and returns the buffed Attack. Any other name gives 0.
        if(parameter == "Atk"){
            return Attack;
        }

        return 0f;
    }
    
}
