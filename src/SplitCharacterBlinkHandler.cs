/*
 * Builds blink animations for a split character's two eye parts. GetEyePairs reads rows of
 * "|"-separated keys from a text asset supplied by SplitCharacterController and makes one
 * BlinkAnimConfig per eye per row, resolving each key to a sprite name among that eye's
 * partSprites. CheckBlinkValid decides whether the current eye sprites can blink, and
 * CreateBlinkAnimationClip joins both eyes' events into one legacy clip. The clip's events call
 * LoadEyeSpriteL and LoadEyeSpriteR to swap eye sprites while it plays. Eye parts are found under
 * "EyeSet/LEye" and "EyeSet/REye" each time the object is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649

public class SplitCharacterBlinkHandler : MonoBehaviour {

  [SerializeField]
  private TextAsset eyePairings;

  [SerializeField]
  private CharacterPart _lEyePart;
  [SerializeField]
  private CharacterPart _rEyePart;

  [SerializeField]
  private List<BlinkAnimConfig> blinkConfigs = new List<BlinkAnimConfig>();

  public bool WillBlink = true;
  public int BlinkConfigIndex = 3;

  public AnimationClip blinkAnimClip;

  SplitCharacterController _splitCharacterController;
  /// <summary>
  /// Resolved once: the static Instance if set, otherwise a scene search.
  /// </summary>
  public SplitCharacterController splitCharacterController {
    get {
      if (_splitCharacterController == null) {
        if (SplitCharacterController.Instance == null) {
          _splitCharacterController = FindObjectOfType<SplitCharacterController> ();
        } else {
          _splitCharacterController = SplitCharacterController.Instance;
        }
      }
      return _splitCharacterController;
    }
  }

  public void InitializeEyes () {
    Transform lEye = transform.Find ("EyeSet/LEye");
    Transform rEye = transform.Find ("EyeSet/REye");

    if (lEye != null) {
      _lEyePart = lEye.gameObject.GetComponent<CharacterPart> ();

    }
    if (rEye != null) {
      _rEyePart = rEye.gameObject.GetComponent<CharacterPart> ();
    }
  }

  void OnEnable () {
    InitializeEyes ();
  }

  public void ClearBlinkConfigs () {
    blinkConfigs.Clear ();
  }

  public void AddBlinkConfig (string openEye, string closeEye, EyePos pos, string[] inBetweens = null) {
    BlinkAnimConfig newConfig = new BlinkAnimConfig (openEye, closeEye, pos, inBetweens);

    blinkConfigs.Add (newConfig);
  }

  /// <summary>
  /// Target of the "LoadEyeSpriteL" animation event; with crossfade off the 0.1 duration has no
  /// effect.
  /// </summary>
  public void LoadEyeSpriteL (string nano) {
    if (_lEyePart != null) {
      _lEyePart.SetSprite (nano, false, 0.1f);
    }
  }

  public void LoadEyeSpriteR (string nano) {
    if (_rEyePart != null) {
      _rEyePart.SetSprite (nano, false, 0.1f);
    }
  }

  /// <summary>
  /// First config whose open sprite matches, or null.
  /// </summary>
  public BlinkAnimConfig GetConfig (string openEyeName) {
    BlinkAnimConfig found = null;
    for (int i = 0; i < blinkConfigs.Count; i++) {
      if (blinkConfigs[i].OpenEyeName == openEyeName) {
        found = blinkConfigs[i];
        break;
      }
    }

    return found;
  }

  /// <summary>
  /// Matches open sprite names only, so closed or in-between sprites return false.
  /// </summary>
  public bool HasSpriteInConfig (string spriteName) {
    bool hasSprite = false;
    for (int i = 0; i < blinkConfigs.Count; i++) {
      hasSprite = blinkConfigs[i].OpenEyeName == spriteName;
      if (hasSprite) {
        break;
      }
    }
    return hasSprite;
  }

  public bool CheckBlinkValid () {
    string lIdx = "L";
    string rIdx = "R";
    bool toReturn = false;
    try {
      // Compares the tails from each name's last "0", so names ending in "01" on both sides match.
      // A name without "0" makes Substring throw, the defaults "L" and "R" remain, and the result
      // is false.
      lIdx = _lEyePart.CurrentPartSpriteName.Substring (_lEyePart.CurrentPartSpriteName.LastIndexOf ("0"));
      rIdx = _rEyePart.CurrentPartSpriteName.Substring (_rEyePart.CurrentPartSpriteName.LastIndexOf ("0"));
    } catch {}

    if (lIdx == rIdx) {
      // Only the left eye's sprite is checked against the configs.
      toReturn = HasSpriteInConfig (_lEyePart.CurrentPartSpriteName);
    }

    return toReturn && WillBlink;
  }

  public AnimationClip CreateBlinkAnimationClip () {
    // Both current sprites must be the open sprite of some config, or GetConfig returns null and
    // this throws.
    BlinkAnimConfig config = GetConfig (_rEyePart.CurrentPartSpriteName);
    BlinkAnimConfig lConfig = GetConfig (_lEyePart.CurrentPartSpriteName);

    AnimationEvent[] rEvents = config.CreateAnimationEventSet ();
    AnimationEvent[] lEvents = lConfig.CreateAnimationEventSet ();

    AnimationClip newClip = new AnimationClip ();
    newClip.legacy = true;
    newClip.wrapMode = WrapMode.Once;
    newClip.frameRate = 12;
    for (int i = 0; i < rEvents.Length; i++) {
      newClip.AddEvent (rEvents[i]);
    }
    for (int i = 0; i < lEvents.Length; i++) {
      newClip.AddEvent (lEvents[i]);
    }
    AnimationEvent doneEvent = new AnimationEvent ();
    doneEvent.functionName = "BlinkDone";
    // "BlinkDone" fires at one second, after the last eye event of a config with up to 13
    // in-betweens.
    doneEvent.time = 1;

    newClip.AddEvent (doneEvent);

    blinkAnimClip = newClip;
    return newClip;
  }

  public void GetEyePairs () {
    // Configs are appended, so call ClearBlinkConfigs first to avoid duplicates.
    string rawAsset = splitCharacterController.GetBlinkConfig (BlinkConfigIndex).text;

    // Rows split on "\n" may keep a trailing "\r", which the Trim in FindSpritePart removes.
    string[] rows = rawAsset.Split ('\n');

    for (int i = 0; i < rows.Length; i++) {
      Debug.LogWarning ("Row " + rows[i]);
      string[] cols = rows[i].Split ('|');

      GetSideBlinkConfig (cols, EyePos.RIGHT);
      GetSideBlinkConfig (cols, EyePos.LEFT);

    }

  }

  void GetSideBlinkConfig (string[] eyeKeys, EyePos side) {
    string[] betweens = null;

    // Only rows of three or more columns have in-betweens.
    if (eyeKeys.Length - 2 > 0) {
      betweens = GetInBetweens (eyeKeys, side);
    }

    // The first column becomes the config's open sprite and the last its closed sprite. A
    // one-column row uses the same sprite for both.
    string closeEye = FindSpritePart (side, eyeKeys[0].ToString ());
    string openEye = FindSpritePart (side, eyeKeys[eyeKeys.Length - 1].ToString ());

    Debug.LogWarning ("Open " + closeEye);
    for (int i = 0; i < eyeKeys.Length; i++) {
      Debug.LogWarning (eyeKeys[i]);
    }

    Debug.LogWarning ("Close " + openEye);

    AddBlinkConfig (closeEye, openEye, side, betweens);
  }

  string[] GetInBetweens (string[] colsRaw, EyePos eye) {
    // Columns 1 to n-2; for "a|b|c|d" the in-betweens are b and c.
    string[] toReturn = new string[colsRaw.Length - 2];

    for (int i = 1; i < colsRaw.Length - 1; i++) {
      toReturn[i - 1] = FindSpritePart (eye, colsRaw[i]);
    }

    return toReturn;
  }

  /// <summary>
  /// Gives each open sprite in openKeys its own config with the same closed sprite and in-betweens.
  /// </summary>
  public void AddBlinkConfig (string[] openKeys, string closeKey, EyePos pos, string[] inBetweens = null) {

    for (int i = 0; i < openKeys.Length; i++) {
      AddBlinkConfig (openKeys[i], closeKey, pos, inBetweens);
    }
  }

  public string FindSpritePart (EyePos pos, string keyword) {
    // one specific
    string toReturn = "";
    keyword = keyword.Trim ();

    CharacterPart part = pos == EyePos.LEFT ? _lEyePart : _rEyePart;

    // With key "02" on the left this finds the first part name ending in "eye-L02", or returns ""
    // if none does.
    string searchString = (pos == EyePos.LEFT ? "eye-L" : "eye-R") + keyword;
    for (int i = 0; i < part.partSprites.Length; i++) {
      if (part.partSprites[i].PartName.EndsWith (searchString)) {
        toReturn = part.partSprites[i].PartName;
        break;
      }

    }

    return toReturn;
  }

  public string[] FindSpriteParts (EyePos pos, string keyword) {
    List<string> toReturn = new List<string> ();

    CharacterPart part = pos == EyePos.LEFT ? _lEyePart : _rEyePart;

    // Unlike FindSpritePart, this returns every name containing the search string and does not
    // trim the keyword.
    string searchString = (pos == EyePos.LEFT ? "eye-L" : "eye-R") + keyword;
    for (int i = 0; i < part.partSprites.Length; i++) {
      if (part.partSprites[i].PartName.Contains (searchString)) {
        toReturn.Add (part.partSprites[i].PartName);
      }

    }

    return toReturn.ToArray ();
  }
}
