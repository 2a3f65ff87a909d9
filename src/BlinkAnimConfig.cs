/*
 * Stores one eye's blink setup (open sprite, closed sprite, optional in-between sprites, side) and
 * turns it into timed animation events that name the left or right eye-loading method.
 */
using System;
using UnityEngine;

[Serializable]
public class BlinkAnimConfig {

  [SerializeField]
  private string _openEyeName = "";
  public string OpenEyeName {
    get {
      return _openEyeName;
    }
  }
  
  [SerializeField]
  private string _closeEyeName = "";
  public string CloseEyeName {
    get {
      return _closeEyeName;
    }
  }

  [SerializeField]
  private EyePos _eyePosition = EyePos.RIGHT;
  public EyePos EyePosition {
    get {
      return _eyePosition;
    }
  }

  public string[] _inBetweens;

  public BlinkAnimConfig ()  {
  }

  public BlinkAnimConfig (string openEye, string closeEye, EyePos pos, string[] betweens = null) {
    _openEyeName = openEye;
    _closeEyeName = closeEye;
    _eyePosition = pos;

    if(betweens != null) {
      _inBetweens  = betweens;
    }

  }

  // 1. Load Open Eye
  // 2. In-Betweens
  // 3. Last Eye
  // 4. Open Eye Again

  public AnimationEvent[] CreateAnimationEventSet(){
    // One event for the open eye at the start, one per in-between, then the closed eye and the
    // open eye again. With two in-betweens there are five events at 0.01, 0.06, 0.11, 0.21 and
    // 0.26 seconds; with none there are three at 0.01, 0.10 and 0.15.
    AnimationEvent[] events = new AnimationEvent[3 + (_inBetweens == null ? 0 : _inBetweens.Length)];

    float nidoPlus = 0.05f;
    float inBetweenTime = 0.01f;
    events[0] = CreateEyeAnimationEvent (inBetweenTime, this.OpenEyeName);

    float time = 0;

    for (int i = 0; this._inBetweens != null && i < this._inBetweens.Length; i++) {
      time = inBetweenTime + (nidoPlus * (i+1));
      events [1 + i] = CreateEyeAnimationEvent (time, this._inBetweens [i]);
    }
    time += nidoPlus;

    events[events.Length - 2] = CreateEyeAnimationEvent (time + nidoPlus, this.CloseEyeName);
    time += nidoPlus;
    events[events.Length - 1] = CreateEyeAnimationEvent (time + nidoPlus, this.OpenEyeName);

    return events;
  }

  AnimationEvent CreateEyeAnimationEvent(float time, string spriteName){
    AnimationEvent newEvent = new AnimationEvent ();
    newEvent.time = time;
    newEvent.stringParameter = spriteName;

    // Any side other than LEFT targets the right eye.
    if (this.EyePosition == EyePos.LEFT) {
      newEvent.functionName = "LoadEyeSpriteL";
    } else {
      newEvent.functionName = "LoadEyeSpriteR";
    }

    return newEvent;
  }


}
