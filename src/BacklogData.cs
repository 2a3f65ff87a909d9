/*
 * Holds one backlog entry, the speaker name, story text, audio reference and an optional sprite,
 * as Unity-serialized fields exposed through read-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class BacklogData
{
    [SerializeField]
    private string _storyText;

    [SerializeField]
    private string _nameText;

    [SerializeField]
    private Sprite _storySprite;

    [SerializeField]
    private string _storyAudio;

    public string StoryText{get{return _storyText;}}

    public string NameText { get { return _nameText; } }

    public Sprite StorySprite { get { return _storySprite; } }

    public string StoryAudio { get { return _storyAudio; } }

    /// <summary>
    /// Arguments arrive as name, story, audio, then sprite, an order that differs from the field
    /// layout; the sprite is optional and defaults to null.
    /// </summary>
    public BacklogData(string nameText, string storyText, string storyAudio, Sprite storySprite = null)
    {
        _storyText = storyText;
        _nameText = nameText;
        _storySprite = storySprite;
        _storyAudio = storyAudio;
    }
}
