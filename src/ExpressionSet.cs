/*
 * Holds one named expression: part-name to sprite-name pairs plus a talking-mouth mode, with at
 * most one entry per part name. Callers fill it through AddConfig and read it back by part name.
 * Lookups here compare names exactly, including case.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ExpressionSet
{
    [SerializeField]
    string _expressionName;

    [SerializeField]
    List<PartConfig> _config = new List<PartConfig>();

    [SerializeField]
    TalkingMouthModes _talkingMouthMode;

    public string ExpressionName { get { return _expressionName; } }
    public List<PartConfig> Config { get { return _config; } }

    public TalkingMouthModes TalkingMouthMode { get { return _talkingMouthMode; } }

    public ExpressionSet(string name)
    {
        _expressionName = name;
    }

    public void AddConfig(string partName, string spriteName)
    {
        // The reserved key "TalkMode" sets the mouth mode instead of adding a part. Its value is
        // parsed case-insensitively, so "angry" gives ANGRY, and an unknown name makes Enum.Parse
        // throw.
        if(partName == "TalkMode")
        {
            _talkingMouthMode = (TalkingMouthModes)Enum.Parse(typeof(TalkingMouthModes), spriteName, true);
        }
        else
        {
            AddConfig(new PartConfig(partName, spriteName));
        }
    }

    public void AddConfig(PartConfig toAdd)
    {
        // A repeated part name replaces the earlier entry in place, so the order of the first add
        // is kept.
        if(!_config.Exists(x=>x.PartName == toAdd.PartName))
        {
            _config.Add(toAdd);
        }
        else
        {
            var i = _config.FindIndex(x=>x.PartName == toAdd.PartName);
            _config[i] = toAdd;
        }
    }

    public string GetConfig(string part)
    {
        string spriteName = "";//error fallback
        var found = _config.Find(x=>x.PartName == part);
        if(found != null){
            spriteName = found.PartSprite;
        }

        return spriteName;
    }

    public void RemoveConfig(string part)
    {
        _config.Remove(_config.Find(x=>x.PartName == part));
    }

    public void CopyConfig(ExpressionSet config){
        // D4 pads the random 1–999 to four digits, so 42 turns "Happy" into "Happy0042". Parts are
        // appended to whatever this set already holds.
        _expressionName = config._expressionName + UnityEngine.Random.Range(1, 1000).ToString("D4");
        for (var i = 0; i < config.Config.Count; i++){
            _config.Add(new PartConfig(config.Config[i].PartName, config.Config[i].PartSprite));
        }
    }

    public bool HasConfig(string partName)
    {
        return _config.Exists(x=>x.PartName == partName);
    }

    public bool TurnOnPart(string partName)
    {
        return this.Config.Exists(x=>x.PartName == partName);
    }
}
