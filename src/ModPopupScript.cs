/*
 * Drives the mod list popup. Each time the popup is enabled it rebuilds one list entry per mod
 * known to the mod service. Its buttons turn all mods on or off, apply the current setup through
 * the mod service, or close the popup. CurrSetMod records which way the next toggle goes and is
 * reset to install each time the popup opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModPopupScript : MonoBehaviour
{
    public List<ModItemHandler> modItemObjects = new List<ModItemHandler>();
    public GameObject modItem;
    public Text detailsText;
    public bool CurrSetMod = true;
    public Transform contentHolder;

    private void OnEnable()
    {
        CurrSetMod = true;
        detailsText.gameObject.SetActive(false);
        SpawnItems();
    }

    public void SpawnItems()
    {
        ClearModItems();
        // Walks the service's list from last to first, so the entries appear in reverse order of
        // that list.
        for (int i = BELRENEXSingletonBase<ModService>.Instance.modObjects.Count-1; i >= 0; i--)
        {
            SpawnItem(BELRENEXSingletonBase<ModService>.Instance.modObjects[i]);
        }
    }

    public void SpawnItem(ModObject zippedMod)
    {
        ModItemHandler zippedItem = Instantiate(modItem, contentHolder).GetComponent<ModItemHandler>();
        zippedItem.Assign(zippedMod, this);
        modItemObjects.Add(zippedItem);
    }

    /// <summary>
    /// Destroys the spawned entries and empties the list, so a rebuild never duplicates them.
    /// </summary>
    public void ClearModItems()
    {
        for (int i=0;i<modItemObjects.Count;i++)
        {
            Destroy(modItemObjects[i].gameObject);
        }
        modItemObjects.Clear();
    }

    /// <summary>
    /// Has the service clean its zipped mod list before the entries are rebuilt from it.
    /// </summary>
    public void RefreshModList()
    {
        BELRENEXSingletonBase<ModService>.Instance.CleanZippedMods();
        SpawnItems();
    }

    public void ShowZipDetails(ModObject toShow)
    {
        detailsText.gameObject.SetActive(true);
        detailsText.text = "Name:" + toShow.ModName + "\nDescription: " + toShow.Description + "\nAuthor: " + toShow.Author;
    }

    public void Close()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
    }

    public void Apply()
    {
        Debug.Log("Applying current mod setup");
        BELRENEXSingletonBase<ModService>.Instance.InstallMods();
    }

    /// <summary>
    /// Sets every mod to the current direction, where true gives each mod a top priority through
    /// SetPriority(bool) and false gives it 0. It then flips the direction, so the next press does
    /// the opposite.
    /// </summary>
    public void ToggleMods()
    {
        for (int i=BELRENEXSingletonBase<ModService>.Instance.modObjects.Count-1;i >= 0; i--)
        {
            BELRENEXSingletonBase<ModService>.Instance.modObjects[i].SetPriority(CurrSetMod);
        }
        CurrSetMod = !CurrSetMod;
        RefreshModList();
    }

}
