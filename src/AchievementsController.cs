/*
 * Drives the achievements page: it builds one clickable cell per loaded achievement in a
 * five-column grid and shows the chosen achievement's art, name and description in a detail area.
 * Cells are built only on the first Init, while the input-manager section holding them is added on
 * every Init and removed again in OnDisable. Awake must run before Init, because it creates the
 * cell list and finds the parent InputManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ObriTro;

public class AchievementsController : MonoBehaviour
{
    [SerializeField]
    GameObject m_AchievementButtonTemplate;
    [SerializeField]
    RectTransform m_ImagesContainerRectTransform;
    [SerializeField]
    Image m_AchievementImage;
    [SerializeField]
    Text m_AcievementName;
    [SerializeField]
    Text m_DescriptionText;
    [SerializeField]
    ScrollRect scrollRect;

    List<GameObject> cells;
    private InputManager inputManager;
    private bool isTransitioning = false;

    private void Awake()
    {
        // Created here rather than in Init, so cells survive disable and re-enable and the grid is
        // not rebuilt on later visits.
        cells = new List<GameObject>();
        // May be null when no parent InputManager exists; the section helpers check for this.
        inputManager = GetComponentInParent<InputManager>();
    }

    private void OnDisable()
    {
        // Pairs with InitInputManagerSections in Init, so each visit adds exactly one section.
        DeInitInputManagerSections();
    }

    public void Init()
    {
        // Cells are only built the first time; later calls skip straight to registering the
        // existing cells for input.
        if (cells.IsNullOrEmpty())
        {
            PopulateAchievements();
            // Rows are the cell count divided by five and rounded up: for example, 12 achievements
            // give ceil(12 / 5) = 3 rows of 5 columns.
            ObriTroUtilities.SetupGridNav(ref cells,
                Mathf.CeilToInt(((float)cells.Count) / 5f),
                5, ObriTroUtilities.NavOrientation.Horizontal);
            // Fills the detail area with the first achievement so it is not blank when the page
            // opens.
            OpenAchievement(0);
        }
        InitInputManagerSections();
    }

    private void PopulateAchievements()
    {
        if (!cells.IsNullOrEmpty())
        {
            foreach (GameObject go in cells)
                Destroy(go);
            cells.Clear();
        }

        for (int i = 0; i < GameLoader.Instance.AchievementData.achievements.Count; i++)
        {
            // Clones the template under the container; SetActive is needed because the template
            // itself may be kept inactive.
            GameObject go = GameObject.Instantiate(m_AchievementButtonTemplate, m_ImagesContainerRectTransform);
            go.SetActive(true);
            Sprite spr = null;
            bool isUnlocked = GameUtility.GetGameData().isAchievementUnlocked(
                GameLoader.Instance.AchievementData.achievements[i].id);
            // Locked cells get a null sprite; their art is never loaded.
            if (isUnlocked)
            {
                string imgString = GameLoader.Instance.AchievementData.achievements[i].image;
                spr = AssetService.Instance.GetRegularAsset<Sprite>("spritesnv",
                    imgString);
            }

            // Copies the loop counter, because a lambda capturing i directly would see the shared
            // loop variable's final value rather than this cell's index.
            int index = i;
            go.GetComponent<AchievementCellScript>().Init(isUnlocked, spr, () =>
            {
                OpenAchievement(index);
            });
            // Each cell is given the page's scroll rect to use as its viewport.
            go.GetComponent<GiftCellSelectScroller>().viewPort = scrollRect;
            cells.Add(go);
        }
    }

    public void OpenAchievement(int index)
    {
        Achievement achievement = GameLoader.Instance.AchievementData.achievements[index];
        // An unlocked achievement with id 7 shows localized text for keys ACHIEVEMENT_7 and
        // ACHIEVEMENT_DESC_7.
        if (GameUtility.GetGameData().isAchievementUnlocked(achievement.id))
        {
            string imgString = achievement.image;
            Sprite spr = AssetService.Instance.GetRegularAsset<Sprite>("spritesnv",
                imgString);
            m_AchievementImage.sprite = spr;
            m_AcievementName.text = LocalizationService.Instance.GetXMLLocalizedText("ACHIEVEMENT_" + achievement.id);
            m_DescriptionText.text = LocalizationService.Instance.GetXMLLocalizedText("ACHIEVEMENT_DESC_" + achievement.id);
        }
        else
        {
            // Locked entries show the shared Lock sprite and question marks, so nothing about them
            // is revealed.
            m_AchievementImage.sprite = AssetService.Instance.GetRegularAsset<Sprite>("spritesnv",
                "Lock");
            m_AcievementName.text = "???";
            m_DescriptionText.text = "???";
        }
    }

    private void InitInputManagerSections()
    {
        if (inputManager)
        {
            inputManager.AddSection(cells);
        }
    }

    private void DeInitInputManagerSections()
    {
        if (inputManager)
        {
            inputManager.RemoveSections();
        }
    }
}
