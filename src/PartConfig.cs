/*
 * A serializable pair of part name and sprite name, fixed when constructed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PartConfig {

  [SerializeField]
  private string _partName;
  public string PartName {
    get {
      return _partName;
    }
  }

  [SerializeField]
  private string _partSprite;
  public string PartSprite {
    get {
      return _partSprite;
    }
  }

  public PartConfig (string pName, string pSprite) {
    _partName = pName;
    _partSprite = pSprite;
  }

}
