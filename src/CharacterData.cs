using UnityEngine;

/// <summary>
/// Base class for all character data
/// </summary>
[System.Serializable]
public class CharacterData
{
    /// <summary>
    /// The unique ID of the character
    /// </summary>
    [SerializeField]
    protected string _CharacterName;

    /// <summary>
    /// The character name
    /// </summary>
    public string CharacterName
    {
        get
        {
            return _CharacterName;
        }
        set
        {
            _CharacterName = value;
        }
    }
}
