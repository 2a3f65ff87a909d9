/*
 * One page of the save screen holding six slots. Init creates the slot objects only on its first
 * call and reports whether it did, which LoadGame uses to decide when to rebuild navigation. Slots
 * are split three to the left parent and three to the right, each wired to the page's scroll rect
 * and rect. ActivateSlots stores the page id and asks the parent LoadGame to switch to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class LoadGamePage : MonoBehaviour
{
    [HideInInspector]
    public int pageId;

    [SerializeField] private NavStartProfile navProfile;
    [SerializeField] private GameObject slotAsset;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private Transform leftSlotsParent;
    [SerializeField] private Transform rightSlotsParent;

    public List<SlotComponentsHolder> SlotObjects = new List<SlotComponentsHolder>();

    private static int totalSlots = 6;

    public ScrollRect GetScrollRect { get => scrollRect; }

    /// <summary>
    /// Returns true if iteration is the first time a scroll rect page was accessed
    /// </summary>
    public bool Init()
    {
        // An empty or null list means this is the first call, so slots are built and true is
        // returned; later calls return false.
        if (SlotObjects.IsNullOrEmpty())
        {
            InstantiateSlots();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void InstantiateSlots()
    {
        navProfile = new NavStartProfile();
        for (int i = 0; i < totalSlots; i++)
        {
            Transform slotParent = leftSlotsParent;
            // Integer division gives 6 / 2 = 3, so i 0 to 2 go left and 3 to 5 go right.
            if (i >= (totalSlots/2))
            {
                slotParent = rightSlotsParent;
            }

            GameObject obj = Instantiate(slotAsset, slotParent);
            LoadGamePageScroller loadGameScroller = obj.GetComponent<LoadGamePageScroller>();
            loadGameScroller.viewPort = scrollRect;
            loadGameScroller.rectToCheck = GetComponent<RectTransform>();
            SlotObjects.Add(obj.GetComponent<SlotComponentsHolder>());
        }

        navProfile.m_SelectUp = SlotObjects[0].GetComponent<Selectable>();
    }

    public void ActivateSlots()
    {
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "SavePage", pageId);
        GetComponentInParent<LoadGame>().ChangePage(pageId);
    }
}
