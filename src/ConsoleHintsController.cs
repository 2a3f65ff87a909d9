/*
 * Persistent singleton that lays out console button hints whenever InputService raises
 * HintsDidUpdate. Each run clears the spawned hint widgets, then takes the ConsoleHintPlacer
 * components on the top popup, or every placer in the scene when there are none or a refresh was
 * requested. For each active placer it shows and fills the image reserved for every registered key
 * it has a place for. Nothing happens while the controller type is Off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This controller is to be attached to the LocalizationService, usually used to set up console input hints to display them somewhere in our Console UI.
/// </summary>
public class ConsoleHintsController : BELRENEXSingletonBase<ConsoleHintsController>
{ 
    /// <summary>
    /// Spawned hint widgets; ClearHints destroys them and empties the list.
    /// </summary>
    [SerializeField]
    List<ConsoleHintScript> currentHints = new List<ConsoleHintScript>();
    /// <summary>
    /// Keys given an image in the current run. ClearHints resets it, and a key appears once for
    /// each placer that places it.
    /// </summary>
    List<KBKeyTypes> keysPlaced = new List<KBKeyTypes>();

    [SerializeField]
    Transform hintParent;
    [SerializeField]
    GameObject hintTemplate;

    /// <summary>
    /// Set by RefreshHints to skip the top-popup lookup for one run. It is reset only when a run
    /// gets past the Off check.
    /// </summary>
    bool doRefresh;

    protected override void OnEnable()
    {
        base.OnEnable();
        // OnDisable removes this handler, so a disabled controller ignores hint updates.
        BELRENEXSingletonBase<InputService>.Instance.HintsDidUpdate += GenerateHints;

        DontDestroyOnLoad(gameObject);
    }

    void OnDisable()
    {
        BELRENEXSingletonBase<InputService>.Instance.HintsDidUpdate -= GenerateHints;
    }

    public void GenerateHints()
    {
        if(BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType() != ControllerType.Off)
        {
            ClearHints();

            List<ConsoleHintPlacer> hints = new List<ConsoleHintPlacer>();

            // The top popup wins, but only placers on its own GameObject count, not those on its
            // children.
            if (!doRefresh && !BELRENEXSingletonBase<PopupService>.Instance.PopupStack.IsNullOrEmpty())
            {
                PopupClass topPopup = BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Peek();

                if (topPopup != null && topPopup.gameObject)
                {
                    hints = topPopup.gameObject.GetComponents<ConsoleHintPlacer>().ToList();
                }
            }

            if (hints.IsNullOrEmpty())
            {
                // Falls back to every active placer in the loaded scenes.
                hints = FindObjectsOfType<ConsoleHintPlacer>().ToList();
            }

            if (!hints.IsNullOrEmpty())
            {
                foreach (ConsoleHintPlacer consoleHintPlacer in hints)
                {
                    if (consoleHintPlacer.gameObject.activeInHierarchy)
                    {
                        List<ConsoleHintPlaces> places = consoleHintPlacer.places;
                        foreach (HintObject hint in BELRENEXSingletonBase<InputService>.Instance.registeredEvents)
                        {
                            // Find takes the first place listed for the key, so later duplicates
                            // for that key in the same placer are ignored.
                            ConsoleHintPlaces match = places.Find(x => x.keyType == hint.keyType);

                            if (match != null)
                            {
                                ConsoleHintScript check = currentHints.Find(x => x.keyType == hint.keyType);

                                // A spawned widget for the same key is destroyed, so the key is
                                // not shown twice.
                                if (check)
                                {
                                    Destroy(check.gameObject);
                                }

                                match.hintImg.gameObject.SetActive(true);

                                string controllerType = BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType().ToString();
                                // The sprite name "HINT_<controller>_<key>" uses the controller
                                // type's name as it stands.
                                match.hintImg.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>("consolehints", "HINT_" + controllerType + "_" + hint.keyType.ToString());

                                keysPlaced.Add(hint.keyType);
                            }
                        }
                    }
                }
            }
            doRefresh = false;
        }         
    }

    /// <summary>
    /// Only spawned widgets are destroyed; images on placers keep their active state and sprite.
    /// </summary>
    public void ClearHints()
    {
        keysPlaced.Clear();

        if (!currentHints.IsNullOrEmpty())
        {
            foreach (ConsoleHintScript script in currentHints)
            {
                if (script && script.gameObject)
                {
                    Destroy(script.gameObject);
                }
            }
            currentHints.Clear();
        }
    }

    //function is here to make sure fireplace hintes are properly generated after playing tutorial, bit of a bother fix, would rather have a super stable system like this.
    public void RefreshHints()
    {
        // Setting doRefresh first makes GenerateHints search every placer in the scene instead of
        // the top popup. Afterwards any SwitchBessyTutorial in the scene is refreshed.
        doRefresh = true;
        GenerateHints();
        SwitchBessyTutorial tut = GameObject.FindObjectOfType<SwitchBessyTutorial>();
        if (tut)
        {
            tut.RefreshTutorial();
        }
    }
}
