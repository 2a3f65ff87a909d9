/*
 * Simpler fullscreen viewer. Init shows a focus-object sprite in the UI Image or spawns a prefab
 * found by path, then fades the CanvasGroup in; a click fades it out and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class GalleryFullscreenImage : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;

    private bool isTransitioning;

    public void Init(string path)
    {
        Sprite TFocusObjectAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(
            "others/focusobjects", path);
        if (TFocusObjectAsset)
        {
            m_Image.sprite = TFocusObjectAsset;
        }
        else
        {
            // The scale is set on the loaded asset itself before the copy is made, and the copy
            // has no parent.
            GameObject TSpriteAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(path);
            if (!TSpriteAsset)
            {
                Debug.LogError("CANT FIND ASSET IN RESOURCES");
            }
            else
            {
                TSpriteAsset.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
                Instantiate(TSpriteAsset);
            }
        }

        // The fade-in runs even when no asset was found.
        Fade(true);
    }

    public void OnClick()
    {
        // Clicks during either fade are ignored.
        if (!isTransitioning)
        {
            Close();
        }
    }

    void Close()
    {
        Fade(false);
    }

    public void Fade(bool fadeIn)
    {
        isTransitioning = true;
        if (fadeIn)
        {
            // Tweens the alpha from 0 to 1 over 0.5 s. iTween passes a boxed value, which is
            // turned into a float through its text; a failed parse gives alpha 0.
            iTween.ValueTo(gameObject,
            iTween.Hash("from", 0,
                "to", 1,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutQuart,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    float TResult = 0.0f;
                    float.TryParse(newVal.ToString(), out TResult);
                    GetComponent<CanvasGroup>().alpha = TResult;
                }),
                "oncomplete", (System.Action<object>)((newVal) =>
                {
                    isTransitioning = false;
                })
            ));
        }
        else
        {
            // The fade-out ends by deactivating the object rather than destroying it.
            iTween.ValueTo(gameObject,
            iTween.Hash("from", 1,
                "to", 0,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutQuart,
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    float TResult = 0.0f;
                    float.TryParse(newVal.ToString(), out TResult);
                    GetComponent<CanvasGroup>().alpha = TResult;
                }),
                "oncomplete", (System.Action<object>)((newVal) =>
                {
                    gameObject.SetActive(false);
                    isTransitioning = false;
                })
            ));
        }
    }
}
