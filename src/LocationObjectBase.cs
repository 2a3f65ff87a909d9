/*
 * Base for location scene objects that show a sprite on an Image and set their sibling order.
 * LoadSprite uses an AssetBundleVariantSpriteLoader on the same object when one exists. Otherwise
 * it fetches the sprite from AssetService and assigns it only when found. Its members are virtual,
 * so subclasses can change the sprite name, the loading and the ordering.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationObjectBase : MonoBehaviour {

    public string objectName = "Location Object";
    [SerializeField]
    protected Image targetImage;

    [SerializeField]
    protected int childIndex;
    
    [SerializeField]
    protected string targetSpriteName;

    /// <summary>
    /// Falls back to an Image on this object when the field is unassigned and caches it.
    /// </summary>
    public Image TargetImage
    {
        get
        {
            if(targetImage == null)
            {
                targetImage = GetComponent<Image>();
            }
            return targetImage;
        }
    }

    public int ChildIndex
    {
        get
        {
            return childIndex;
        }
    }

    protected virtual string TargetSpriteName
    {
        get
        {
            return targetSpriteName;
        }
    }

    /// <summary>
    /// Uses the field directly, not TargetImage, so an unassigned field logs a warning even when
    /// the object has an Image.
    /// </summary>
    public virtual void RemoveImage()
    {
        if(targetImage != null)
        {
            targetImage.sprite = null;
        }
        else
        {
            Debug.LogWarning(gameObject.name + " does not have target image desu");
        }
    }

    public virtual void LoadSprite()
    {
        LoadSprite(TargetSpriteName);
    }

    public virtual void LoadSprite(string spriteTarget)
    {
       // The loader draws from SPRITE_ASSETS, while the fallback below reads SPRITENV_ASSETS.
       AssetBundleVariantSpriteLoader loader = GetComponent<AssetBundleVariantSpriteLoader>();
        
        if(loader)
        {
            loader.LoadSprite(AssetBundleConstants.SPRITE_ASSETS, spriteTarget);
            return;
        }
        
        Sprite sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,spriteTarget);
        // A missing sprite leaves the current sprite unchanged.
        if(sprite != null){
            TargetImage.sprite = sprite;
        }
    }

    public virtual void UpdateIndex()
    {
        UpdateIndex(ChildIndex);
    }

    /// <summary>
    /// Moves this object to the given position among its siblings, which sets its draw order in the
    /// UI.
    /// </summary>
    public virtual void UpdateIndex(int index)
    {
        transform.SetSiblingIndex(index);
    }


}
