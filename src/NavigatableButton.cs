/*
 * Describes one navigable UI element: its GameObject, a wrapped Selectable target for each of four
 * directions, hover and click sound names, and hidden section and button ids with an owning
 * InputManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class NavigatableButton
{
    [HideInInspector] public int sectionId;
    [HideInInspector] public int buttonId;

    [HideInInspector] public InputManager inpManager;
    public GameObject buttonObj;
    /// <summary>
    /// Each direction starts as a fresh instance with isAuto false and obj null.
    /// </summary>
    public AutoSelectable objSelectUp = new AutoSelectable();
    public AutoSelectable objSelectDown = new AutoSelectable();
    public AutoSelectable objSelectLeft = new AutoSelectable();
    public AutoSelectable objSelectRight = new AutoSelectable();

    public string hoverSound;
    public string clickSound;
}
