/*
 * Stores a character's affection, last gift item class and highest animated arc, and round-trips
 * them through a string-keyed dictionary. Arc progress comes from an ordered list of VN variable
 * names: the highest index whose variable is true gives the current arc. The animated-arc counter
 * trails it and advances one step at a time as arcs are shown. A static lookup maps each character
 * to the VN variable that holds its arc scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//keeps track of girl level effects
[Serializable]
public class GirlData : NPCData
{
    [SerializeField]
    private float _Affection = 0;
    [SerializeField]
    private String[] ArcVariables;

    //properties
    public float Affection
    {
        get
        {
            return _Affection;
        }

        set
        {
            _Affection = value;
        }
    }

    public int LastGiftItem
    {
        get
        {
            return lastGiftItem;
        }
        set
        {
            lastGiftItem = value;
        }
    }

    [SerializeField]
    private int lastGiftItem = -1;
    public int highestAnimatedArc = -1;

    public void ModifyAffection(int value)
    {
        Affection += value;
    }

    public ArcNumber GetHighestArc()
    {
        int result = -1;

        // Keeps the last true index, not the first false one: if variables 0 and 2 are true and 1
        // is false, the result is 2 (Three). If none is true, the result is -1 (None).
        for (int i = 0; i < ArcVariables.Length; i++)
        {
            if (VNDataManager.Instance.GetBool(ArcVariables[i]))
            {
                result = i;
            }
        }

        return (ArcNumber)result;
    }

    public ArcNumber GetHighestAnimatedArc()
    {
        return (ArcNumber)highestAnimatedArc;
    }

    public void AnimateNextArc()
    {
        // Advances one arc at a time, so from -1 the first call yields One.
        highestAnimatedArc++;
    }

    public enum ArcNumber
    {
        None = -1,
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>()
        {
            {"affection", _Affection},
            {"highestAnimatedArc", highestAnimatedArc},
            {"lastGift", lastGiftItem}
        };

        return dictionary;
    }

    public void FromDict(Dictionary<string, object> info)
    {
        // Affection is converted, so any numeric boxed type works, but highestAnimatedArc must be
        // a boxed int or the cast throws. A missing lastGift key gives -1.
        _Affection = Convert.ToSingle(info["affection"]);
        highestAnimatedArc = (int)info["highestAnimatedArc"];

        if (info.ContainsKey("lastGift"))
        {
            lastGiftItem = (int)info["lastGift"];
        }
        else
        {
            lastGiftItem = -1;
        }
    }

    public static string GetArcScenesVar(Girls grill)
    {
        // Characters without a case fall back to this first variable.
        string result = "Arc_Scenes_Amy";

        switch (grill)
        {
            case (Girls.FARMER):
                result = "Arc_Scenes_Amy";
                break;
            case (Girls.HANDMAIDEN):
                result = "Arc_Scenes_Kamala";
                break;
            case (Girls.NURSE):
                result = "Arc_Scenes_Giselle";
                break;
            case (Girls.PRINCESS):
                result = "Arc_Scenes_Beatrice";
                break;
            case (Girls.WARRIOR):
                result = "Arc_Scenes_Vel";
                break;
        }

        return result;
    }
}
