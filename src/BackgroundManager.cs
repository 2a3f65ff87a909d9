/*
 * Shows the named background in the stage image holder, either as a scene object from a
 * split-background component, as an animated prefab parented under the holder, or as a sprite.
 * SwapBackground tries these sources in a fixed order and stops at the first hit.
 * CrossFadeBackground clones the holder with its current content, swaps the real holder, and fades
 * it in over the clone. currentBGName and currentAnimatedBG carry state between calls, so every
 * change should go through SwapBackground.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using UnityEngine.UI;

public class BackgroundManager : BELRENEXSingletonBase<BackgroundManager> {
  public delegate void OnCrossFadeDoneHandler ();

  /// <summary>
  /// Raised only when a tweened crossfade completes, never on the skip path.
  /// </summary>
  public event OnCrossFadeDoneHandler OnCrossfadeDone;
  public string BackgroundRoot {
    get {
      return _backgroundRoot;
    }
  }
  [SerializeField]
  string _backgroundRoot = "Backgrounds";
  /// <summary>
  /// Maps a background name to a path under BackgroundRoot in Resources; used only by the last
  /// sprite fallback.
  /// </summary>
  [SerializeField]
  public List<AvailableBG> AvailableBackgrounds = new List<AvailableBG> ();

  [Serializable]
  public class AvailableBG {
    public string name;
    public string path;

    public AvailableBG (string name, string path) {
      this.name = name;
      this.path = path;
    }
  }

  public Material DefaultScreenMaterial;
  public Material DefaultMultiplayMaterial;

  [SerializeField]
  Image BGHolder; // Assigned in editor

  GameObject BGHolder2;

  /// <summary>
  /// Instance of the last animated prefab, parented under BGHolder, so hiding BGHolder hides it
  /// too.
  /// </summary>
  public GameObject currentAnimatedBG;

  public string CurrentBGName {
    get {
      return currentBGName;
    }
  }

  string currentBGName = "";

  /// <summary>
  /// Linear search returning the index of the first entry whose name equals key, or -1 when none
  /// matches.
  /// </summary>
  public int GetBGIndex (string key) {
    int index = -1;
    for (int i = 0; i < AvailableBackgrounds.Count; i++) {
      if (AvailableBackgrounds[i].name.Equals (key)) {
        index = i;
        break;
      }
    }

    return index;
  }

  void Start () {

  }

  public void CrossFadeBackground (string newBG, float time) {

    // While skipping, the swap is instant and OnCrossfadeDone is not raised.
    if (VNManager.Instance.IsSkipping) {
      SwapBackground (newBG);
    } else {
      BGHolder.gameObject.SetLayerRecursively (VNManager.Instance.StageLayer);
      // Instantiate copies the whole hierarchy, so the clone keeps the old sprite or animated
      // child and stands in for the old background during the fade.
      BGHolder2 = Instantiate (BGHolder.gameObject, BGHolder.transform.parent);

      BGHolder2.SetLayerRecursively (VNManager.Instance.StageLayer);
      // As the first sibling the clone is drawn behind the real holder.
      BGHolder2.transform.SetAsFirstSibling ();
      BGHolder2.GetComponent<Image> ();

      GameObject dupedHolder = BGHolder2;
      CanvasGroup dupedCanvasGroup = BGHolder2.GetComponent<CanvasGroup> ();
      CanvasGroup mainCanvasGroup = BGHolder.gameObject.GetComponent<CanvasGroup> ();

      // The real holder is hidden before it gets the new content, so the new background never
      // flashes at full opacity.
      mainCanvasGroup.alpha = 0;

      SwapBackground (newBG);

      LeanTween.value (BGHolder2, 1, 1, time).setOnUpdate ((float v) => {
        dupedCanvasGroup.alpha = v;
      });
      var doTween = LeanTween.value (BGHolder2.gameObject, 0, 1, time).setOnUpdate ((float v) => {
        mainCanvasGroup.alpha = v;
      });

      // After the fade-in from 0 to 1, listeners are told and the clone is destroyed.
      doTween.setOnComplete (() => {
        if (OnCrossfadeDone != null) {
          OnCrossfadeDone ();
        }

        Destroy (dupedHolder);
      });

    }
  }

  public void SwapBackground (string bgName) {

    // Recorded before any lookup, so it changes even when no asset is found.
    currentBGName = bgName;

    Sprite swapSprite = null;
    bool foundStructuredBG = false;

    BELRENEXSplitBackgroundManager splitBGManager = GetComponent<BELRENEXSplitBackgroundManager> ();

    if (splitBGManager != null) {
      Debug.Log ("BELRENEX BG " + bgName);
      var belrenexBGObject = splitBGManager.GetBGByTag (bgName);
      if (belrenexBGObject != null) {
        // The plain holder, with any animated child under it, is hidden while the split-background
        // object is shown.
        BGHolder.gameObject.SetActive (false);

        foundStructuredBG = splitBGManager.SwapBackground (belrenexBGObject.BG_Object, belrenexBGObject.ParseDayTime (bgName));
      }
    }

    // Fallback: show the holder again and clear any split background. Animated prefabs are tried
    // before sprites: modded custom CG, AnimatedCGs, AnimatedBGs, then AnimatedBGs under the
    // GetBGyName form of the name.
    if (!foundStructuredBG) {
      BGHolder.gameObject.SetLayerRecursively (VNManager.Instance.StageLayer);
      BGHolder.gameObject.SetActive (true);

      if (splitBGManager != null) {
        splitBGManager.RemoveCurrentBackground ();
      }

      GameObject animatedBG = null;
      bool checkForCustoms = false;

      animatedBG = ModdedCGUtils.TryGetCustomAnimatedCG (bgName);
      if (animatedBG != null) {
        checkForCustoms = true;
      }

      if (animatedBG == null) {
        animatedBG = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject> ("AnimatedCGs/" + bgName);
      }

      if (!animatedBG) {
        animatedBG = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject> ("AnimatedBGs/" + bgName);
      }

      if (animatedBG == null) {
        animatedBG = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject> ("AnimatedBGs/" + BELRENEXBackgroundManager.Instance.GetBGyName (bgName));
      }

      // Sprite chain: sprite bundle, the bundle for the tag parsed from the name, OTHER_CGS, the
      // name with each day-status suffix, the GetBGyName form, and last Resources.
      if (animatedBG == null) {

        BGHolder.enabled = true;

        if (currentAnimatedBG) {
          Destroy (currentAnimatedBG);
        }

        swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITE_ASSETS, bgName);

        if (swapSprite == null) {
          AssetBundleTag bgTag = AssetBundleConstants.GetAssetBundleTagFromCGString (bgName);

          swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.GetAssetBundleString (bgTag), bgName, false, AssetUse.DEFAULT);

          if (swapSprite == null) {

            swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.OTHER_CGS, bgName);

          }

        }


        if (swapSprite == null) {
          swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITE_ASSETS, $"{bgName}{BELRENEXSplitBackgroundManager.GetDayStatusSuffix(false)}");
        }
        if (swapSprite == null) {
          swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITE_ASSETS, $"{bgName}{BELRENEXSplitBackgroundManager.GetDayStatusSuffix(true)}");
        }
        if (swapSprite == null) {
          swapSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITE_ASSETS, BELRENEXBackgroundManager.Instance.GetBGyName (bgName));
        }

        if (swapSprite == null) {
          // The name becomes its mapped path only for the Resources lookup.
          if (AvailableBackgrounds.Exists (x => x.name == bgName)) {
            bgName = AvailableBackgrounds.Find (x => x.name == bgName).path;
          }
          swapSprite = Resources.Load<Sprite> ($"{BackgroundRoot}/{bgName}");
        }

        // Can be null if every lookup failed, leaving the image without a sprite.
        BGHolder.sprite = swapSprite;
      } else {
        BGHolder.enabled = false;

        if (currentAnimatedBG) {
          Destroy (currentAnimatedBG);
        }

        // Parenting under BGHolder lets a later crossfade clone it and a split background hide it.
        currentAnimatedBG = Instantiate (animatedBG, BGHolder.transform);

        if (currentAnimatedBG.GetComponent<SpineBGManager> () != null) {

          currentAnimatedBG.GetComponent<SpineBGManager> ().PlayAnimation (0, true, 0);
        }

        SingleUnityLayer layer = new SingleUnityLayer ();
        layer.Set (LayerMask.NameToLayer ("Stage"));

        currentAnimatedBG.SetLayerRecursively (layer);

        // Only the object returned by the custom lookup is destroyed once cloned; AssetService
        // assets are left alone.
        if (checkForCustoms) {
          GameObject.DestroyImmediate (animatedBG);
        }

      }
    }

  }
}
