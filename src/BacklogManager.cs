/*
 * Collects the backlog entries for the current story as a serialized list, and opens the backlog
 * popup only while a Fungus SayDialog exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 0649

public class BacklogManager : MonoBehaviour {
	public static BacklogManager Instance;
	public List<BacklogData> backlogData {
		get {
			return _backlogData;
		}
	}

	[SerializeField]
	private List<BacklogData> _backlogData = new List<BacklogData>();

	public GameObject backlogUI;
	public GameObject sayDialogue;

  void OnEnable () {
    // The first enabled instance becomes the shared one and is never cleared.
    if (Instance == null)
      Instance = this;
  }

  public void ClearData()
  {
    backlogData.Clear ();
  }

	public void AddData(string name, string storyText, string storyAudio = null, Sprite charaSprite = null )
  {
		name.Replace (" ", "");
    AddData(new BacklogData (name, storyText, storyAudio, charaSprite));
  }

  public void AddData(BacklogData toAdd)
  {
    backlogData.Add (toAdd);
  }

  public void OpenBacklog()
  {
    if(FindObjectOfType<Fungus.SayDialog>() != null)
    {
      PopupService.Instance.ShowVNBacklogPopup ();
      // Cached so the backlog UI can find the dialog later.
      sayDialogue = FindObjectOfType<Fungus.SayDialog> ().gameObject;
    }
  }
}
