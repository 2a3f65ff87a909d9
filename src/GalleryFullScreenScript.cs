/*
 * Fullscreen viewer for one gallery entry. Init resolves the path to a focus-object sprite, a
 * time-of-day background, a prefab or a CG sprite, spawns it through InstantiateAsset, then starts
 * the fade-in; keyboard navigation stays off while it animates. Close runs the same fade inverted.
 * FinishAnimating uses isOpened so that its first call only marks the viewer as open and a later
 * call destroys it.
 */
using UnityEngine;

public class GalleryFullScreenScript : MonoBehaviour
{
    [SerializeField]
    private TweenFade m_fadeScript;

    [SerializeField]
    private GameObject m_containerObject;

    [SerializeField]
    private GameObject m_loadingObject;

    [SerializeField]
    private Transform m_CanvasObj;

    [SerializeField]
    private UnityEngine.UI.Image m_BlackBG;

    /// <summary>
    /// The spawned asset. It is not parented to this viewer in every branch, so FinishAnimating
    /// destroys it separately.
    /// </summary>
    private GameObject currentObject;

    [SerializeField]
    private InputManager inputManager;

    /// <summary>
    /// isAnimating blocks click-to-close while a fade runs; isOpened tells the opening
    /// FinishAnimating call apart from the closing one.
    /// </summary>
    private bool isAnimating;
    private bool isOpened;
    public void Init(string path, GameObject bgObj = null, bool isFocusObj = false)
    {
        if (isFocusObj)
        {
            // Focus objects get a partly transparent black backdrop, with the alpha computed by
            // Remap from 200 on a 0–255 range into 0–1.
            m_BlackBG.color = new Color(0, 0, 0,
                ObriTro.ObriTroUtilities.Remap(200, 0, 255, 0, 1));
        }

        isAnimating = true;
        // The fade is disabled while the asset is set up and re-enabled at the end with isInverse
        // false, which starts the fade-in.
        m_fadeScript.enabled = false;
        BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = false;

        // Lookup order is: the focus-object sprite by path, then the time-of-day background, then
        // the '@'-split path tried as a prefab, a focus sprite and a CG sprite.
        Sprite focusObject = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(
                    "others/focusobjects", path);

        if (focusObject)
        {
            InstantiateAsset(focusObject, isSpine: true);
        }
        else
        {
            if (bgObj != null)
            {
                // The time word in the path picks the background's day state, and "Night" maps to
                // EVENING. Each check is separate, so a path holding none of the words spawns
                // nothing.
                if (path.Contains("Morning"))
                {
                    InstantiateAsset(bgObj, DayStatuses.MORNING, isSpine: true);
                }
                if (path.Contains("Afternoon"))
                {
                    InstantiateAsset(bgObj, DayStatuses.AFTERNOON, isSpine: true);
                }
                if (path.Contains("Night"))
                {
                    InstantiateAsset(bgObj, DayStatuses.EVENING, isSpine: true);
                }
            }
            else
            {
                // Text before '@' is the asset name and text after it is the animation suffix:
                // "a@b" gives {"a", "b"}, and a path with no '@' gives one piece.
                string[] paramStrings = path.Split(new[] { '@' }, System.StringSplitOptions.None);

                Object assetObject = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(paramStrings[0]);

                if (assetObject == null)
                {
                    assetObject = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(
                        AssetBundleConstants.FOCUS_OBJ, paramStrings[0]);
                }

                if (assetObject == null)
                {
                    // The last fallback is the CG sprite named by the text after the last '/' of
                    // the first SplitNumbers piece, plus the suffix if there is one.
                    string[] splitNames = ObriTro.ObriTroUtilities.SplitNumbers(paramStrings[0]);
                    string[] folders = splitNames[0].Split(new[] { '/' }, System.StringSplitOptions.None);

                    assetObject = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(
                        "cg", folders[folders.Length - 1] + (paramStrings.Length > 1 ? paramStrings[1] : ""));
                }

                if (assetObject != null)
                {
                    if (paramStrings.Length > 1)
                    {
                        InstantiateAsset(assetObject, DayStatuses.NAN, paramStrings[1], isSpine: true);
                    }
                    else
                    {
                        InstantiateAsset(assetObject, isSpine: true);
                    }
                }
                else
                {
                    Debug.LogError("No CG: " + path);
                }
            }
        }

        // Only Escape is bound here; mouse clicks are handled in Update.
        if (inputManager)
        {
            inputManager.Init(null, true);
            inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
        }

        m_fadeScript.isInverse = false;
        m_fadeScript.enabled = true;
    }

    public void InstantiateAsset(Object asset, DayStatuses timeOfDay = DayStatuses.NAN, string action = "", bool isSpine = true)
    {
        // A time of day means a time-aware background prefab, parented to the canvas.
        if (timeOfDay != DayStatuses.NAN)
        {
            currentObject = Instantiate(asset, m_CanvasObj) as GameObject;
            currentObject.GetComponent<TimedLocationObjectHolder>().Init(timeOfDay);
        }
        else
        {
            if (asset is Sprite)
            {
                // A sprite gets a new SpriteRenderer object under the canvas, moved 10000 units
                // along x and scaled by 100.
                currentObject = new GameObject();
                currentObject.AddComponent<SpriteRenderer>();
                currentObject.GetComponent<SpriteRenderer>().sprite = (Sprite)asset;
                currentObject.transform.parent = m_CanvasObj;
                Vector3 tempPos = currentObject.transform.position;
                currentObject.transform.position = new Vector3(tempPos.x + 10000, tempPos.y, tempPos.z);
                currentObject.transform.localScale = new Vector3(100, 100, 100);
            }
            else
            {
                // Any other asset is spawned without a parent and must carry a SpineBGManager. It
                // loops either the named animation (first SplitNumbers piece of the asset name
                // plus the suffix) or animation 0.
                currentObject = Instantiate(asset) as GameObject;
                if (action != "")
                {
                    currentObject.GetComponent<SpineBGManager>().PlayAnimation(ObriTro.ObriTroUtilities.SplitNumbers(asset.name)[0] + action, true);
                }
                else
                {
                    currentObject.GetComponent<SpineBGManager>().PlayAnimation(0, true);
                }
                Vector3 tempPos = currentObject.transform.position;
                currentObject.transform.position = new Vector3(tempPos.x + 10000, tempPos.y, tempPos.z);
                currentObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    public void Update()
    {
        // Clicks count only between fades.
        if (!isAnimating)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Close();
            }
        }
    }

    public void Close()
    {
        // Reuses the same fade in reverse; the viewer is destroyed in FinishAnimating.
        m_fadeScript.isInverse = true;
        m_fadeScript.enabled = true;
        isAnimating = true;
    }

    public void FinishAnimating()
    {
        // Re-enables keyboard navigation on every call. The first call only sets isOpened; a later
        // call also deinitialises input and destroys the viewer and its spawned object.
        isAnimating = false;
        BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = true;
        if (isOpened)
        {
            BELRENEXSingletonBase<InputService>.Instance.DeInit(true);
            Destroy(gameObject);
            Destroy(currentObject);
        }
        isOpened = true;
    }
}
