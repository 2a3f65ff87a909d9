/*
 * Builds the backlog popup. Init rebuilds one BacklogPartScript row per entry in BacklogManager's
 * backlog data, scrolls to the newest row, and hands the rows' play buttons to the InputManager
 * for up/down navigation, with Escape bound to HideBacklog. Each row receives this script so that
 * all rows share currentWaveAnim, the one wave animation allowed to run. HideBacklog closes the
 * popup, stops any backlog voice still playing and reactivates the Fungus say dialog found during
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BacklogUIScript : MonoBehaviour
{
	List<GameObject> backlogParts = new List<GameObject>();
	public GameObject BacklogPartObj;

	public ScrollRect scrollRect;
	Fungus.SayDialog sayDialogue;
	public Transform backlogPartsHolder;
	public FrameByFrameAnimation currentWaveAnim;

	InputManager inpManager;

	List<GameObject> buttonsToAdd = new List<GameObject>();

	public void Init()
	{
		GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

		sayDialogue = FindObjectOfType<Fungus.SayDialog>();

		ClearBacklogParts();
		SpawnBacklogParts(BacklogManager.Instance.backlogData);

		//scroll to bottom
		scrollRect.verticalNormalizedPosition = 0f;

		//handling input
		ObriTro.ObriTroUtilities.SetupListNavUpDown(ref buttonsToAdd);

		// Every direction points at the first play button, so the first navigation press from any
		// key lands on it. With no buttons, the profile stays empty.
		NavStartProfile rcProf = new NavStartProfile();
		if (buttonsToAdd.Count > 0)
		{
			Selectable firstTf = buttonsToAdd[0].GetComponent<Selectable>();

			rcProf.m_SelectDown = firstTf;
			rcProf.m_SelectLeft = firstTf;
			rcProf.m_SelectRight = firstTf;
			rcProf.m_SelectUp = firstTf;
		}

		inpManager = GetComponent<InputManager>();

		if (inpManager != null)
		{
			inpManager.navProfile = rcProf;
			inpManager.Init(buttonsToAdd);
			inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, HideBacklog, "closeText");
		}
		else
			Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
	}

	public void SpawnBacklogParts(List<BacklogData> backlogData)
	{
		foreach (BacklogData backlog in backlogData)
		{
			SpawnBacklogPart(backlog);
		}
	}

	public void SpawnBacklogPart(BacklogData backlogData)
	{
		//create new obj
		GameObject newObj = Instantiate(BacklogPartObj, backlogPartsHolder, false);
		BacklogPartScript part = newObj.GetComponent<BacklogPartScript>();
		part.SetBacklogData(backlogData, this);
		
		//set all sounds on the scroller to scroll sa downwards
		if (part.playSoundButton.gameObject.activeInHierarchy)  //activeInHierarchy debug friendly
		{
			// Buttons that are not active in the hierarchy, such as those under a parent that
			// SetBacklogData deactivated, get neither scroller wiring nor navigation.
			part.playSoundButton.GetComponent<GiftCellSelectScroller>().viewPort = scrollRect;
			buttonsToAdd.Add(part.playSoundButton.gameObject);
		}

		backlogParts.Add(newObj);
	}

	public void ClearBacklogParts()
	{
		for (int i = 0; i < backlogParts.Count; i++)
		{
			Destroy(backlogParts[i]);
		}

		backlogParts.Clear();
	}

	public void HideBacklog()
	{
		PopupService.Instance.CloseTopestPopup(true);

		if (SoundService.Instance.
			BacklogVoiceSource != null && SoundService.Instance.BacklogVoiceSource.isPlaying)
		{
			SoundService.Instance.StopVoice();
		}

		// sayDialogue is assigned in Init, so HideBacklog needs Init to have run first.
		sayDialogue.gameObject.SetActive(true);
	}
}
