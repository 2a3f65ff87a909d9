/*
 * Holds one timed stat modifier: which stat it changes, a modifier that RPGCharacterData
 * multiplies by the base stat, and a remaining duration in turns.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RPGBuffData
{
    public int buffSource;
    public RPGStatBuffs rpgStatToBuff;
    public float modifier;
    public int buffDuration;

    public RPGBuffData(int _buffSource, RPGStatBuffs _rpgStatToBuff, float _modifier, int _buffDuration){
        this.buffSource = _buffSource;
        this.rpgStatToBuff = _rpgStatToBuff;
        this.modifier = _modifier;
        this.buffDuration = _buffDuration;
    }

    //will be called on end turn phase
    public void BuffUpdate(){
        // This only decrements. RPGCharacterData.UpdateBuffs removes the buff once the duration
        // reaches zero or below.
        this.buffDuration--;
        
    }
}
