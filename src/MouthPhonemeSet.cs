/*
 * Stores one phoneme's mouth sprite name. A null or empty config logs an error and keeps the
 * previous name, which starts out empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MouthPhonemeSet
{
    public string SpriteName { get { return _spriteName; } }

    [SerializeField] string _spriteName = "";

    public MouthPhonemeSet(string config)
    {
        ParseConfig(config);
    }

    public void ParseConfig(string config)
    {
        string configToUse = "";
        if (!string.IsNullOrEmpty (config)) {
            configToUse = config;
            _spriteName = config;
        }
        if (string.IsNullOrEmpty (configToUse)) {
            Debug.LogError ("No sprite for phoneme " + config + " found");
        }
    }


}
