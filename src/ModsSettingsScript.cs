/*
 * Builds the mod list UI from ModService.Instance.modObjects and passes user actions back to
 * ModService. Each enable rebuilds one row per mod. RefreshModList only raises a flag; the next
 * Update then cleans zipped mods and rebuilds, so several refresh requests in one frame cause one
 * rebuild. Applying the configuration and uploading both go through a confirmation popup. Applying
 * also shows a loading popup, which is marked done shortly after InstallMods returns.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ModsSettingsScript : MonoBehaviour {
	[SerializeField]
	private Text descriptionText;

	// Mods
	[SerializeField]
	private GameObject modsContentContainer;
	[SerializeField]
	private GameObject modsContentRow;

	private List<ModItemHandler> modItemObjects = new List<ModItemHandler>();

	/// <summary>
	/// WillRefresh marks a pending request; Refreshing guards the rebuild in Update.
	/// </summary>
	private bool WillRefresh = false;
	private bool Refreshing = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(WillRefresh && !Refreshing)
        {
			Refreshing = true;
			ModService.Instance.CleanZippedMods();
			SpawnItems();
			Refreshing = false;
			WillRefresh = false;
        }
	}

	void OnEnable()
	{
		SpawnItems();
	}

	#region waiting button methods
	public void ShowZipDetails(ModObject toShow)
	{
		descriptionText.text = "Name:" + toShow.ModName + "\n" +
						"Description: " + toShow.Description + "\n" +
						"Author: " + toShow.Author;
	}
	#endregion

	#region Spawning Ui
	private void SpawnItems()
	{
		ClearItems();
		// Rows are spawned from the last mod to the first, so the list shows ModService's order
		// reversed. The first row created, whose details are shown, is therefore the last mod.
		for(int i = ModService.Instance.modObjects.Count - 1; i >= 0; i--)
		{
			SpawnItem(ModService.Instance.modObjects[i]);
		}
	}
	private void SpawnItem(ModObject zippedMod)
	{
		// Clones the row prefab under the container. Its handler receives the mod and a reference
		// back to this script.
		ModItemHandler handle = (Instantiate(modsContentRow, modsContentContainer.transform) as GameObject).GetComponent<ModItemHandler>();
		if(handle != null)
		{
			handle.Assign(zippedMod, this);
			handle.gameObject.SetActive(true);
			modItemObjects.Add(handle);
			// Only the first row shows its details, so the description starts filled with that
			// mod.
			if(modItemObjects.Count == 1)
            {
				handle.ShowDetails();
            }
		}
	}
	private void ClearItems()
    {
		// Destroys every tracked row and empties the list before a rebuild.
		for (int i = 0; i < modItemObjects.Count; i++)
			Destroy(modItemObjects[i].gameObject);
		modItemObjects.Clear();
	}
    #endregion

    public void RefreshModList()
    {
		if (!WillRefresh)
			WillRefresh = true;
	}

	public void ApplyModOrder()
    {
        PopupService.Instance.ShowConfirmationPopup(
              () =>
              {
				  CallInstallModFromService();
              },
              () => {
				  CallCancel();
              },
              "Do you want to apply the current configuration?",
              "", "", "");
    }

    /// <summary>
    /// Waits the given seconds, then changes the loading text to done and marks the loading canvas
    /// as loaded.
    /// </summary>
    IEnumerator WaitForForce(float secs)
    {
        yield return new WaitForSeconds(secs);
        LoadingMessageCanvasScript.Instance.ChangeLoadingText("Done Loading Mods!", "");
        LoadingMessageCanvasScript.Instance.SetLoaded(true);
    }

    public void CallInstallModFromService()
    {
        PopupService.Instance.ShowLoadingMessagePopup(null, "Loading Mods- please wait...", "", "");
        ModService.Instance.InstallMods();
        // No completion step is scheduled when there is no loading canvas instance.
        if (LoadingMessageCanvasScript.Instance != null)
        {
            StartCoroutine(WaitForForce(0.4f));
        }
    }
    public void CallCancel()
    {
        //Nothing. The loading is meant to be one way.
    }

    public void ToggleAll()
    {
        // Decides by majority. If more mods are set to install than not, all are turned off; on a
        // tie or a minority, all are turned on. For example, 3 on and 2 off gives false, and 2 on
        // and 2 off gives true.
        int trues = 0, falses = 0;
        var l = ModService.Instance.modObjects;
        for (int i = 0; i < l.Count; i++)
        {
            if (l[i].ToInstall)
            {
                trues++;
            }
            else
            {
                falses++;
            }
        }

        bool toSetAll = false;
        if (trues > falses)
        {
            toSetAll = false;
        }
        else
        {
            toSetAll = true;
        }
        foreach (var zM in l)
        {
			zM.SetPriority(toSetAll);
        }
        // Rebuilds the list on the next Update so the rows show their new states.
        RefreshModList();
    }

    //BEGIN UPLOADING STUFF
    public void CallUploadMod()
    {
        ModService.Instance.UploadMod();
    }

    public void UploadMod()
    {
        PopupService.Instance.ShowConfirmationPopup(
              () =>
              {
                  CallUploadMod();
              },
              () =>
              {
                  CallCancel();
              },
              "Do you want to upload the current mod in the Mods folder?",
              "", "", "");
    }
    //END UPLOADING STUFF

}
