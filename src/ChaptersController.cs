/*
 * Builds the scenes page: a fixed row of group buttons plus a list of scene cells for the chosen
 * girl ID. Init registers the group buttons as one up/down input section and then shows group 0.
 * Each repopulation destroys the old scene cells and adds a new section holding only the unlocked
 * cells. OnDisable destroys the cells and removes every section.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChaptersController : MonoBehaviour
{
    [SerializeField]
    GameObject sceneCell;
    [SerializeField]
    List<GameObject> subGroupCells;

    List<GameObject> sceneCells;

    private InputManager inputManager;

    public void Init()
    {
        sceneCells = new List<GameObject>();
        inputManager = GetComponentInParent<InputManager>();
        // The group buttons form the first section, which later scene sections are stacked above.
        InitInputManagerSections(subGroupCells);

        PopulateScenes(0);
    }

    private void OnDisable()
    {
        CleanCells();
        DeInitInputManagerSections();
    }

    public void ButtonPopulateScenes(int girlID)
    {
        if (!sceneCells.IsNullOrEmpty())
        {
            // The topmost section is removed only when LatestSection is above 1, so the
            // group-button section stays in place.
            if (inputManager.LatestSection > 1)
            {
                inputManager.RemoveToppestSection();
            }
            CleanCells();
        }

        // PopulateScenes does not clear old cells, so callers must clean first, as this method and
        // a freshly created list in Init do.
        PopulateScenes(girlID);
    }

    public void PopulateScenes(int girlID)
    {
        // The integer is cast straight to the Girls enum, so button values must match its
        // numbering.
        List<SceneDataHolder> scenes = DataContainerBase<SceneDataContainer>.Instance.GetScenesFor((Girls)girlID);

        List<GameObject> unlockedChapters = new List<GameObject>();

        foreach (var scene in scenes)
        {
            // Clones the scene-cell template next to itself, under the same parent.
            SceneCellScript go = GameObject.Instantiate(sceneCell, sceneCell.transform.parent).GetComponent<SceneCellScript>();
            go.gameObject.SetActive(true);
            go.Init(scene.blockName, !scene.IsUnlocked, scene);
            sceneCells.Add(go.gameObject);

            // Locked scenes still appear, but only unlocked ones join the input section, so
            // controller navigation skips locked cells.
            if (scene.IsUnlocked)
                unlockedChapters.Add(go.gameObject);
        }

        InitInputManagerSections(unlockedChapters);
    }

    private void CleanCells()
    {
        if (!sceneCells.IsNullOrEmpty())
        {
            foreach (GameObject item in sceneCells)
            {
                Destroy(item);
            }
            sceneCells.Clear();
        }
    }

    private void InitInputManagerSections(List<GameObject> cells)
    {
        // Links the given cells to each other for up/down navigation before they are handed to the
        // input manager.
        ObriTro.ObriTroUtilities.SetupListNavUpDown(ref cells);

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
