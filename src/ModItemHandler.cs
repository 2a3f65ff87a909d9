/*
 * Drives one row of the mod list. It shows a mod's name, priority and install toggle, plus the zip
 * name and type for zipped mods. The priority buttons swap this mod's InstallPriority with that of
 * the mod at a neighbouring index in ModService's list. Both the buttons and the toggle then ask
 * the parent settings screen or mod popup to refresh and show this mod's details. Assign must run
 * first, since every other method reads the assigned mod.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModItemHandler : MonoBehaviour
{
    public ModObject assignedMod;
    public Toggle toggleBox;
    public Button upPrioButton;
    public Button downPrioButton;
    public Text priorityText;
    public Text modNameText;
    public Text zipNameText;
    public Text locationText;

    ModPopupScript modPopup;
    ModsSettingsScript modSettings;

    public void Assign(ModObject toAssign, ModsSettingsScript parentScript)
    {
        assignedMod = toAssign;
        modSettings = parentScript;
        UpdateText();
    }

    public void Assign(ModObject toAssign, ModPopupScript parentScript)
    {
        assignedMod = toAssign;
        modPopup = parentScript;
        UpdateText();
    }

    public void ShowDetails()
    {
        if(modSettings != null)
        {
            modSettings.ShowZipDetails(assignedMod);
        }
        else if(modPopup != null)
        {
            modPopup.ShowZipDetails(assignedMod);
        }
    }

    public void SetPriority(int toSet)
    {
        int installQueue = ModService.Instance.GetItemsToInstallNum();
        // The neighbour index is this mod's index plus toSet, clamped to the list; e.g. index 0
        // with toSet -1 clamps to 0, the mod itself, so the swap leaves the priorities unchanged.
        int i = Mathf.Clamp(ModService.Instance.modObjects.IndexOf(assignedMod)+toSet,0,ModService.Instance.modObjects.Count-1);
        ModObject temp = null;
        if(i != -1 && i < ModService.Instance.modObjects.Count)
        temp = ModService.Instance.modObjects[i];

        if(temp != null)
        {
            // Priorities are only swapped with a neighbour that is marked for install.
            if(temp.ToInstall)
            {
                Debug.Log("Swapping with " + assignedMod.ModName + " <-> " + temp.ModName);
                Debug.Log("Rebuild~");
                int temppp = assignedMod.InstallPriority;
                assignedMod.SetPriority(temp.InstallPriority);
                temp.SetPriority(temppp);

                RefreshParentList();
            }
        }
        ShowDetails();
    }

    public void OnCheckBoxClick(Toggle po)
    {
        if(po.isOn)
            assignedMod.SetPriority(true);
        else
            assignedMod.SetPriority(false);
        RefreshParentList();
        ShowDetails();
    }

    void RefreshParentList()
    {
        if(modSettings != null)
            modSettings.RefreshModList();
        else
            modPopup.RefreshModList();
    }

    public void SetPrioButton(bool isOn)
    {
        upPrioButton.interactable = isOn;
        downPrioButton.interactable = isOn;
    }

    public void UpdateText(bool updateToggle = true)
    {
        // Setting isOn raises the toggle's onValueChanged event, so callers can pass false to
        // update the row without raising it.
        if(updateToggle)
        {
            toggleBox.isOn = assignedMod.ToInstall;
        }
        
        SetPrioButton(assignedMod.ToInstall);

        priorityText.text = assignedMod.InstallPriority.ToString();
        modNameText.text = assignedMod.ModName;

        if(assignedMod is ZippedMod)
        {
            if(zipNameText != null)
            {
                zipNameText.gameObject.SetActive(true);
                zipNameText.text = (assignedMod as ZippedMod).ZipName;
            }

            if(locationText !=null)
            {
                locationText.gameObject.SetActive(true);
                locationText.text = (assignedMod as ZippedMod).ZippedModType.ToString();
            }
        }
        else
        {
            if(zipNameText != null)
            {
                zipNameText.gameObject.SetActive(false);
            }

            if(locationText !=null)
            {
                locationText.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        // Polled every frame, so the priority buttons follow the mod's install flag even when
        // something else changes it.
        SetPrioButton(assignedMod.ToInstall);
    }
}
