/*
 * Drives one layer of a split character: it loads sprites by name from the owning SplitCharacter's
 * part directory through AssetService, shows or hides the layer, and each frame copies a parent
 * image's tint. An optional crossfade fades a temporary clone out over the new sprite. PartSprite
 * lists the sprite names a part may use, and the first entry serves as its default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PartSprite {

  [SerializeField]
  private string _partName;
  public string PartName {
    get {
      return _partName;
    }
  }

  [SerializeField]
  private Vector2 _offset = Vector2.zero;
  public Vector2 Offset {
    get {
      return _offset;
    }
  }

  public PartSprite () {
  }

  public PartSprite (string name) {
    _partName = name;
  }
}

public class CharacterPart : MonoBehaviour {
  public string name;

  public Image partHolder;
  public Image[] multiPartHolder;

  public PartSprite[] partSprites;

  /// <summary>
  /// Used for parts that are subordinate to
  /// Other images. e.g. Eyes following color
  /// of a face
  /// </summary>
  public Image ParentBodyPart;

  public bool AlwaysShowing = false;

  public string CurrentPartSpriteName {
    get {
      if (partHolder.sprite != null) {
        return partHolder.sprite.name;
      }
      return "";
    }
  }

  SplitCharacter _splitCharacter;
  public SplitCharacter splitCharacter {
    get {
      return _splitCharacter;
    }
    set {
      _splitCharacter = value;
    }
  }

  /// <summary>
  /// Finds the SplitCharacter in the parents once and caches it, so the part must sit under one.
  /// </summary>
  public string PartDirectory {
    get {
      if (splitCharacter == null) {
        splitCharacter = GetComponentInParent<SplitCharacter> ();
      }

      return splitCharacter.CharacterPartRoot;

    }
  }

  public bool IsShowing {
    get {
      if (partHolder != null) {
        return partHolder.gameObject.activeSelf;
      } else {
        return gameObject.activeSelf;
      }
    }

    // Toggles the holder's object if there is one, else this object. If this object is active and
    // the holder has no sprite, the first listed sprite is loaded.
    set {
      if (partHolder != null) {
        partHolder.gameObject.SetActive (value);
      } else {
        gameObject.SetActive (value);
      }

      if (gameObject.activeSelf && partHolder != null &&  partHolder.sprite == null) {
        if (partSprites != null && partSprites.Length > 0) {
          SetSprite (partSprites[0].PartName);
        }
      }

    }
  }

  public void Show () {
    IsShowing = true;
  }

  public void Hide () {
    IsShowing = false;
  }

  void OnEnable () {

    // partSprites must be non-null here, since Length is read before AlwaysShowing.
    if (partSprites.Length > 0 && AlwaysShowing) {
      SetSprite (partSprites[0].PartName);
    }
  }

  public void LateUpdate () {
    // Runs after Update each frame so the tint follows the parent's latest color; with no single
    // holder every image in multiPartHolder is tinted.
    if (ParentBodyPart != null) {
      if (partHolder == null) {
        foreach (var image in multiPartHolder) {
          image.color = ParentBodyPart.color;
        }
      } else {
        partHolder.color = ParentBodyPart.color;
      }

    }
  }

  public void RemoveSprite () {
    if (partHolder != null) {
      partHolder.sprite = null;
    }
  }

  public void SetSprite (string spriteName, bool crossFade = false, float fadeDuration = 0) {

    if (!String.IsNullOrEmpty (spriteName)) {
      // Only trailing spaces are trimmed, so a name like "eyeA  " finds "eyeA".
      spriteName = spriteName.TrimEnd (new Char[] { ' ' });
      Sprite partToSet = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (PartDirectory, spriteName);

      if (partToSet != null) {
        SetSprite (partToSet, crossFade, fadeDuration);
      } else {
        if (spriteName != null && spriteName != "") {
          Debug.LogWarning ("No sprite " + spriteName + " found");
        }
      }
    } else {
      Debug.LogWarning ("Loading empty sprite- " + gameObject.name);
    }
  }

  public void LoadFileExternally (string modPath, Sprite spriteReference) {
  }

  public void AfterSpriteLoad (WWW www) {
    Texture2D loadedTexture = www.texture;
    // Uses the full texture with a centred pivot and no crossfade.
    Sprite foundNewOne = Sprite.Create (loadedTexture,
      new Rect (0, 0, loadedTexture.width, loadedTexture.height), new Vector2 (0.5f, 0.5f));

    Debug.Log ("Here desu wa nano ");

    SetSprite (foundNewOne);
  }

  public void SetSprite (Sprite sprite, bool crossFade = false, float fadeDuration = 0) {
    partHolder.preserveAspect = false;

    Sprite current = partHolder.sprite;
    partHolder.sprite = sprite;

    if (crossFade) {
      // The clone takes this object's sibling index, pushing the original one place later so it
      // draws on top. This needs an Image and a CanvasGroup on this object itself.
      GameObject dupePart = Instantiate (gameObject, gameObject.transform.parent);
      dupePart.transform.SetSiblingIndex (gameObject.transform.GetSiblingIndex ());
      dupePart.GetComponent<Image> ().sprite = current;
      dupePart.GetComponent<CanvasGroup> ().alpha = 1;

      gameObject.GetComponent<CanvasGroup> ().alpha = 0;

      // The new sprite starts at 0.3 opacity and reaches 1 while the clone holding the old sprite
      // goes from 1 to 0 and is destroyed.
      LeanTween.value (dupePart, 0.3f, 1, fadeDuration).setOnUpdate ((float v) => {
        gameObject.GetComponent<CanvasGroup> ().alpha = v;
      });

      LeanTween.value (dupePart, 1, 0, fadeDuration).setOnUpdate ((float v) => {
        dupePart.GetComponent<CanvasGroup> ().alpha = v;
      }).setOnComplete (() => {
        Destroy (dupePart);
      });
    }
  }



}
