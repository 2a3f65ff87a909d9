using UnityEngine;
using System;

//keeps track of who to talk to who has given gift
[Serializable]
public class NPCData : CharacterData
{
    [SerializeField]
    protected int _TalkCount;

    //properties
    public int TalkCount
    {
        get
        {
            return _TalkCount;
        }
    }
}
