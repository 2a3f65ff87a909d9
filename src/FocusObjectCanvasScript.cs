/*
 * Drives the focus-object popup canvas. LoadItem splits a slash-separated path into a folder and a
 * sprite name, marks that sprite unlocked in the gallery, loads it through the asset service and
 * shows it, and can hook a click action onto blockObj. OnEnable publishes the instance through the
 * static Instance field, which the show and hide commands check. Hide clears that field and then
 * asks the popup service to close the top popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using UnityEngine.SceneManagement;

public class FocusObjectCanvasScript : MonoBehaviour
{
    public static FocusObjectCanvasScript Instance;
    public Image imageHolder;
    public string ObjectToLoad;
    public GameObject blockObj;
    BELRENEXAction onClickAction;

    public void LoadItem(string itemToLoad, BELRENEXAction action = null, bool swallowClick = false)
    {
        // With swallowClick false, the raycaster is off and the canvas group neither blocks
        // raycasts nor is interactable, so clicks reach whatever lies underneath.
        GetComponent<GraphicRaycaster>().enabled = swallowClick;
        if (!swallowClick)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().interactable = false;
        }
        string[] imageInfo = itemToLoad.Split('/');
        if (action != null)
        {
            // Every trigger added here calls the shared field, so triggers added by earlier calls
            // also run the most recently passed action.
            onClickAction = action;
            EventTrigger trigger = (EventTrigger)blockObj.AddComponent(typeof(EventTrigger));
            var pointerDownEvent = new EventTrigger.TriggerEvent();
            pointerDownEvent.AddListener((eventData) => onClickAction());
            var entry = new EventTrigger.Entry
            {
                callback = pointerDownEvent,
                eventID = EventTriggerType.PointerClick
            };
            trigger.triggers.Add(entry);
        }
        string spriteDir = "";
        // Example: "Gallery/CGs/scene01" gives spriteDir "Gallery/CGs" and sprite name "scene01";
        // a path with no slash gives an empty directory.
        for (int i = 0; i < imageInfo.Length-1; i++)
        {
            if (i > 0) { spriteDir += "/"; }
            spriteDir += imageInfo[i];
        }
        string spriteToLoad = imageInfo[imageInfo.Length-1];
        GameUtility.GetGameData().setGalleryUnlocked(spriteToLoad);
        Sprite newSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(spriteDir, spriteToLoad);
        imageHolder.sprite = newSprite;
    }

    private void OnEnable()
    {
        Instance = this;
        //grabbing from singleton for same camera reasons
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
    }

    public void Hide()
    {
        Instance = null;
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
    }
}
