/*
 * Serializable talk entry that pairs a name with an inspector-set dialogue string exposed
 * read-only.
 */
using UnityEngine;
using ObriTro;

[System.Serializable]
public class GenericTalk
{
    public string name = "Talk";

    [SerializeField]
    private string _dialogue;

    public string Dialogue
    {
        get
        {
            return _dialogue;
        }
    }
}
