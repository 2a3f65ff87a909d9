/*
 * Drives the gallery popup. Category toggles pick a batch from the loaded gallery data, that
 * batch's subgroups become buttons, and the chosen subgroup's items become a grid of thumbnails
 * that open a fullscreen viewer. Init must run first: it wires the keys and selects category 0 and
 * then subgroup 0. Categories and subgroups are matched by the data's id fields, not by list
 * position. Each level also registers a navigation section on the InputManager, so sections are
 * torn down and rebuilt as the selection changes, and topDidDeinit decides which call removes
 * what.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObriTro;

public class GalleryController : MonoBehaviour
{
    [SerializeField]
    private InputManager m_InputManager;

    [SerializeField]
    private GameObject m_BackButton;

    [SerializeField]
    private List<Toggle> m_CategoryButtons = new List<Toggle>();

    [SerializeField]
    private GalleryButton m_SubGroupButtonTemplate;

    [SerializeField]
    private GalleryImage m_GalleryImageTemplate;

    [SerializeField]
    private RectTransform m_CategoriesRectTransform;

    [SerializeField]
    private RectTransform m_SubGroupRectTransform;

    [SerializeField]
    private RectTransform m_ImagesRectTransform;

    [SerializeField]
    private GameObject m_GalleryFullscreenImage;

    [SerializeField]
    private ScrollRect m_scrollView;

    /// <summary>
    /// Subgroup buttons built for the current category; they are destroyed and rebuilt on every
    /// category change.
    /// </summary>
    private List<GalleryButton> m_SubGroupButtons = new List<GalleryButton>();

    /// <summary>
    /// Thumbnail tiles for the current subgroup, rebuilt by each SelectSubGroup call.
    /// </summary>
    private List<GalleryImage> m_CurrentImages = new List<GalleryImage>();

    [Space]
    [SerializeField]
    private List<SplitBGObject> m_SplitBackrounds = new List<SplitBGObject>();

    /// <summary>
    /// -1 means nothing is selected yet; starting the category at -1 lets Init's SelectCategory(0)
    /// get past the same-category early return.
    /// </summary>
    private int m_CurrentCategoryIndex = -1;
    private int m_CurrentSubGroupIndex = -1;

    private int lastCGSelection = 0;

    /// <summary>
    /// Set by SelectCategory after it removes every input section. The next SelectSubGroup then
    /// skips removing the top section, which would be the subgroup list just added, and clears the
    /// flag.
    /// </summary>
    private bool topDidDeinit = false;
    public void Init()
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

        // The templates stay hidden; only their clones are shown.
        m_SubGroupButtonTemplate.gameObject.SetActive(false);
        m_GalleryImageTemplate.gameObject.SetActive(false);

        // With a controller, the nav profile is replaced and every nav entry except the back
        // button is dropped. Controller code in this class treats section 1 as the root instead of
        // section 0.
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            m_InputManager.navProfile = new NavStartProfile();
            NavigatableButton keptButton = m_InputManager.navButtons.Find(x => x.buttonObj == m_BackButton);
            m_InputManager.navButtons.Clear();
            m_InputManager.navButtons.Add(keptButton);
        }
        m_InputManager.Init(null, true);
        m_InputManager.CallEnterCallback = true;
        // Enter climbs one navigation section, the triggers page through categories, and Escape
        // steps back or closes.
        m_InputManager.AssignFunctions(KBKeyTypes.OnEnterPressed, UpSection, "");
        m_InputManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, PrevPage, "hintPrevPage");
        m_InputManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, NextPage, "hintNextPage");
        m_InputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, ClosePanel, "closeText");

        // Order matters: SelectCategory builds the subgroup section and sets topDidDeinit, so
        // SelectSubGroup(0) then adds the image grid without removing the subgroup section.
        SelectCategory(0);
        SelectSubGroup(0);
    }

    public void DownSection()
    {
        // Steps one section down unless already at the root, which is section 1 with a controller
        // and section 0 otherwise.
        if (m_InputManager)
        {
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                if (!m_InputManager.IsInRootSection(1))
                {
                    m_InputManager.SectionDown();
                }
            }
            else
            {
                if (!m_InputManager.IsInRootSection(0))
                {
                    m_InputManager.SectionDown();
                }
            }
        }
    }

    public void UpSection()
    {
        // Steps up only while a higher section exists, so Enter in the top section does nothing
        // here.
        if (m_InputManager && !m_InputManager.IsInLeafSection())
        {
            m_InputManager.SectionUp();
        }
    }

    public void NextPage()
    {
        // Category indices run from 0 to 3, so NextPage stops at 3 and PrevPage stops at 0.
        if (m_CurrentCategoryIndex < 3)
        {
            int newIndex = m_CurrentCategoryIndex + 1;
            // Setting the toggle without notify keeps ButtonSelectCategory from firing.
            // SelectCategory is called directly instead, and the UI selection is then cleared.
            m_CategoryButtons[newIndex].SetIsOnWithoutNotify(true);
            SelectCategory(newIndex);
            EventSystem.current.SetSelectedGameObject(null);
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(BELRENEXSingletonBase<InputService>.Instance.buttonClick, false);
            }
        }
    }

    public void PrevPage()
    {
        if (m_CurrentCategoryIndex > 0)
        {
            int newIndex = m_CurrentCategoryIndex - 1;
            m_CategoryButtons[newIndex].SetIsOnWithoutNotify(true);
            SelectCategory(newIndex);
            EventSystem.current.SetSelectedGameObject(null);
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(BELRENEXSingletonBase<InputService>.Instance.buttonClick, false);
            }
        }
    }

    public void ButtonSelectCategory(int categoryIndex)
    {
        // Ignores a toggle's off event and any reselection of the current category, so only a
        // newly turned-on toggle goes through.
        if (m_CategoryButtons[categoryIndex].isOn && categoryIndex != m_CurrentCategoryIndex)
        {
            SelectCategory(categoryIndex);
        }
    }

    void SelectCategory(int categoryIndex)
    {
        // The input sections and the subgroup index are reset before the same-category check, so
        // both resets happen on every call.
        topDidDeinit = true;
        m_InputManager.RemoveSections();
        m_CurrentSubGroupIndex = -1;
        if (m_CurrentCategoryIndex != categoryIndex)
        {
            m_CurrentCategoryIndex = categoryIndex;
        }
        else
        {
            return;
        }

        m_CurrentCategoryIndex = categoryIndex;

        foreach (GalleryButton subgroupButton in m_SubGroupButtons)
        {
            DestroyImmediate(subgroupButton.gameObject);
        }
        m_SubGroupButtons.Clear();

        // The batch is found by id, not position: category 2 uses the batch whose id is 2 wherever
        // it sits in the list.
        GalleryBatch currentBatch = GameLoader.Instance.GalleryData.galleryBatches.Find(x => x.id == m_CurrentCategoryIndex);

        foreach (GallerySubGroup subGroup in currentBatch.gallerySubGroups)
        {
            GalleryButton newSubgroupButton = Instantiate(m_SubGroupButtonTemplate, m_SubGroupRectTransform);
            newSubgroupButton.gameObject.SetActive(true);
            string subgroupName = subGroup.groupName;
            int subgroupCompletion = ProgressTracker.GetGalleryUnlockedProgressBySubGroup(m_CurrentCategoryIndex, subGroup.id);
            // The callback captures this button's toggle and subgroup id; SelectSubGroup(Toggle,
            // int) then filters out off events and repeat selections.
            newSubgroupButton.Init(subgroupName, subGroup.id, (value) => SelectSubGroup(newSubgroupButton.m_Button, subGroup.id), subgroupCompletion);
            m_SubGroupButtons.Add(newSubgroupButton);
        }

        // The subgroup buttons form one vertical list section for up/down navigation.
        List<GameObject> subgroupBatch = m_SubGroupButtons.Select(subgroupButton => subgroupButton.gameObject).ToList();
        ObriTroUtilities.SetupListNavUpDown(ref subgroupBatch);
        m_InputManager.AddSection(subgroupBatch);
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            UpSection();
        }
        // Turns on the first subgroup toggle so a subgroup is marked after each category change;
        // this needs at least one subgroup in the batch.
        m_SubGroupButtons.ToArray()[0].m_Button.isOn = true;
    }

    void SelectSubGroup(Toggle toggle, int subGroupIndex)
    {
        if (toggle.isOn && subGroupIndex != m_CurrentSubGroupIndex)
        {
            SelectSubGroup(subGroupIndex);
        }
    }

    void SelectSubGroup(int subGroupIndex)
    {
        // Normally removes the previous image grid section before adding a new one. Right after
        // SelectCategory the sections are already cleared, so removal is skipped once and the flag
        // is reset.
        if (!topDidDeinit)
        {
            m_InputManager.RemoveToppestSection();
        }
        else
        {
            topDidDeinit = false;
        }

        // A new subgroup starts scrolled to the left edge.
        m_scrollView.horizontalScrollbar.value = 0;

        m_CurrentSubGroupIndex = subGroupIndex;

        foreach (GalleryImage imageButton in m_CurrentImages)
        {
            DestroyImmediate(imageButton.gameObject);
        }
        m_CurrentImages.Clear();

        GalleryBatch currentBatch = GameLoader.Instance.GalleryData.galleryBatches.Find(x => x.id == m_CurrentCategoryIndex);
        GallerySubGroup currentSubGroup = currentBatch.gallerySubGroups.Find(x => x.id == m_CurrentSubGroupIndex);

        foreach (GalleryItem item in currentSubGroup.galleryItems)
        {
            GalleryImage newImageButton = Instantiate(m_GalleryImageTemplate, m_ImagesRectTransform);
            newImageButton.gameObject.SetActive(true);
            m_CurrentImages.Add(newImageButton);
            // Unlocked items get their thumbnail from the thumbs bundle and open the fullscreen
            // view on click. Locked items show only the padlock and get no click callback.
            if (GameUtility.GetGameData().isGalleryUnlocked(item.assetName))
            {
                Debug.Log("Item unlocked: " + item.assetName);
                Sprite TThumbAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.THUMBS, item.thumbnailName);
                newImageButton.GetComponent<GalleryImage>().Init(TThumbAsset, () => SelectImage(item.assetName));
            }
            else
            {
                Debug.Log("Item is still locked: " + item.assetName);
                newImageButton.GetComponent<GalleryImage>().Init();
            }
        }

        List<GameObject> CGBatch = m_CurrentImages.Select(imageButton => imageButton.gameObject).ToList();
        // The grid is 3 columns wide and the row count is rounded up: 7 images give 7 / 3 = 2.33,
        // so 3 rows.
        float batchLen = CGBatch.Count / 3.0f;
        ObriTroUtilities.SetupGridNav(ref CGBatch, 3, Mathf.CeilToInt(batchLen), ObriTroUtilities.NavOrientation.Vertical);
        m_InputManager.AddSection(CGBatch);
    }

    public void SelectImage(string assetName)
    {
        string assetPath = "";
        bool isFocusObject = false;
        GameObject thumbnailObject = null;
        // Each category builds its asset path differently; any index outside 0 to 3 leaves the
        // path empty.
        switch (m_CurrentCategoryIndex)
        {
            case 0:
            case 2:
                string[] splitNames = ObriTroUtilities.SplitNumbers(assetName);

                // When SplitNumbers returns more than one piece, the path is the first piece, then
                // "1@", then the last piece. GalleryFullScreenScript.Init reads the text after '@'
                // as the animation suffix.
                string imgPath = splitNames.Length > 1 ?
                    splitNames[0] + "1@" + splitNames[splitNames.Length - 1]
                    : assetName;

                assetPath = "AnimatedCGs/" + imgPath;
                break;
            case 1:
                // Finds the split background whose space-separated name contains this asset; if
                // several match, the last one wins.
                foreach (SplitBGObject splitBG in m_SplitBackrounds)
                {
                    var retrievedValues = new List<string>(splitBG.name.Split(' '));
                    if (retrievedValues.Contains(assetName))
                    {
                        thumbnailObject = splitBG.BG_Object;
                    }
                }

                assetPath = assetName;
                break;
            case 3:
                // Category 3 items open as focus objects with a dimmed backdrop.
                isFocusObject = true;

                assetPath = assetName;
                break;
        }


        // Each selection spawns a new fullscreen viewer, which destroys itself once closed.
        GameObject FullscreenImageObject = Instantiate(m_GalleryFullscreenImage);
        FullscreenImageObject.GetComponent<GalleryFullScreenScript>().Init(assetPath, thumbnailObject, isFocusObject);
    }

    public void ClosePanel()
    {
        // Escape first steps back down through the sections; the panel closes only from the root,
        // which is section 1 for controllers and 0 otherwise.
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            if (m_InputManager.currentSection > 1)
            {
                DownSection();
                return;
            }
        }
        else
        {
            if (m_InputManager.currentSection > 0)
            {
                DownSection();
                return;
            }
        }

        // Restores the main UI before closing this popup; this requires an ActionSelectionScript
        // in the scene.
        FindObjectOfType<ActionSelectionScript>().TweenFadeMainUI(true);
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }
}
