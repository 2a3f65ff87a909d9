/*
 * Pairs a KBKeyTypes value with a localization tag, set by the constructor or serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class HintObject
{
    public KBKeyTypes keyType;
    public string localizationTag;

    public HintObject(KBKeyTypes _keyType, string _localizationTag)
    {
        keyType = _keyType;
        localizationTag = _localizationTag;
    }
}
