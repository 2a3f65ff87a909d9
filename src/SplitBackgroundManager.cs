/*
 * Holds at most one background prefab instance under bgHolder. SwapBackground destroys the old one
 * and places the new one, and the static Instance follows the first enabled manager and is cleared
 * when it is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SplitBGObject : BackgroundManager.AvailableBG {
  public GameObject BG_Object;

  public SplitBGObject (string name, string path) : base (name, path) {
    this.name = name;
    this.path = path;
  }
}

public class SplitBackgroundManager : MonoBehaviour {
  [SerializeField]
  protected List<SplitBGObject> SplitBGs = new List<SplitBGObject> ();
  public GameObject ActiveSplitBackground;

  public Transform bgHolder;

  public static SplitBackgroundManager Instance;

  public virtual void OnEnable () {
    if (Instance == null) {
      Instance = this;
    }
  }

  public virtual void OnDisable () {
    if (Instance == this) {
      Instance = null;
    }
  }

  public virtual bool SwapBackground (GameObject bgObject) {

    bool found = false;

    if (ActiveSplitBackground != null) {
      Destroy (ActiveSplitBackground);
    }

    GameObject animatedBG = Instantiate (bgObject, bgHolder);

    if (animatedBG != null) {
      // Index 1 places it just after bgHolder's first child.
      animatedBG.transform.SetSiblingIndex (1);
      var r = animatedBG.GetComponent<RectTransform> ();

      // A zero sizeDelta makes the anchors alone set its size, and a zero local position centres
      // it on its anchors.
      r.sizeDelta = Vector3.zero;
      animatedBG.transform.localPosition = Vector3.zero;
      ActiveSplitBackground = animatedBG;

      found = true;
    }

    return found;
  }

  public virtual void RemoveCurrentBackground () {
    // Leaves nothing active; a later swap skips destroying.
    Destroy (ActiveSplitBackground);
    ActiveSplitBackground = null;
  }
}
