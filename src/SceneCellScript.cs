/*
 * One entry in the scenes list. Init picks a localized label from the scene's condition
 * requirements and marks the entry locked or unlocked. Click replays an unlocked scene: it sets
 * the clock from the event's start hour, resets the squire name, loads the visual-novel block and
 * opens vnScene, which reopens the extras popup when the player returns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ObriTro;

public class SceneCellScript : MonoBehaviour
{
    [SerializeField]
    Text sceneName;
    [SerializeField]
    Image lockIcon;

    SceneDataHolder assignedScene;

    public void Init(string scene, bool isLocked, SceneDataHolder _toAssign)
    {
        string sceneDisplay = scene;
        // The block name is shown unless a first condition requirement exists.
        if (_toAssign.conditionRequirements[0] != null)
        {
            if (_toAssign.conditionRequirements.Count == 1)
            {
                sceneDisplay = LocalizationService.Instance.GetXMLLocalizedText("scenelist_" + _toAssign.conditionRequirements[0]);
            }
            else
            {
                // Several requirements are joined with semicolons: A then B gives key
                // scenelist_A;B.
                string toAppend = "";
                foreach (var item in _toAssign.conditionRequirements)
                {
                    if(!toAppend.IsNullOrEmpty())
                        toAppend += ";" + item;
                    else
                        toAppend += item;
                }

                sceneDisplay = LocalizationService.Instance.GetXMLLocalizedText("scenelist_" + toAppend);
            }
        }
        sceneName.text = sceneDisplay;
        lockIcon.enabled = isLocked;
        if (isLocked)
        {
            // Locked cells are made non-interactable, so Click is not reached through the button.
            GetComponent<Button>().interactable = false;
        }
        assignedScene = _toAssign;
        sceneName.color = (isLocked) ? Color.gray : Color.white;
    }

    public void Click()
    {
        Debug.LogWarning("Playing Scene " + assignedScene.blockName);
        // Checked again here because Click can also be called directly.
        if (assignedScene.IsUnlocked)
        {
            EventScene toPlay = DataContainerBase<EventScenesManager>.Instance.GetEventSceneByPath(assignedScene.scenePath);
            if (toPlay != null)
            {
                // Keep the hour within 6:00-23:00, the range the backgrounds cover
                var timestamp = Mathf.Clamp(toPlay.eventDayCondition.StartHour,6,23);
                // The clamped start hour is passed as the third argument: a start hour of 3
                // becomes 6, and 25 becomes 23.
                DataContainerBase<TimeDataContainer>.Instance.SetDateTime(new MedivalDateTime(0, 0, timestamp, 0));
            }

            // The squire name is set to Squire before the scene loads.
            DataContainerBase<PlayerDataContainer>.Instance.SquireName = "Squire";
            // The path is split on slashes, and only the first two parts are passed on:
            // Chapter1/Intro loads block Intro from Chapter1.
            string[] blockToLoad = assignedScene.scenePath.Split('/');
            DataContainerBase<VNDataManager>.Instance.SetSceneData(assignedScene);
            DataContainerBase<VNDataManager>.Instance.LoadVNScene(blockToLoad[0], blockToLoad[1], false);

            SceneService.Instance.LoadScene("vnScene", returnToSceneAction:
            () =>
            {
                // When the player leaves the VN scene, the extras popup is opened again.
                PopupService.Instance.ShowExtrasPopup();
            });
        }
    }
}
