/*
 * Extends a say dialogue for the town with leave and action buttons, and a next mask whose state
 * is the inverse of keyboard navigation. It also provides choice buttons wired for controller
 * navigation and top or bottom text layouts. A space press is fed to DialogInput as a left click.
 * Callers activate it, set the character, show the UI, configure buttons and then call Say.
 * OnEnable hooks the fade-out event, and OnDisable stops the writer, strips button listeners and
 * unhooks that event.
 */
using ObriTro;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TownSayDialogue : LoveEsquireSayDialogue
{
	public Button m_LeaveButton;
	public Button m_ActionButton;
	public Image m_NextMask;
	public GameObject m_ChoicesPanel;
	public Transform m_ChoicesContainer;
	public Button m_ChoiceButton;
	public InputManager m_InputManager;

	[Space]
	public RectTransform storyTextPanel;
	public RectTransform textTopRect;
	public RectTransform textBotRect;
	public RectTransform nameTopRect;
	public RectTransform nameBotRect;
	public Character nullPrefab;

	/// <summary>
	/// Choice buttons instantiated by AddNewChoice, kept so they can be destroyed and navigated.
	/// </summary>
	List<Button> ChoiceButtons = new List<Button>();
	Girls selectedGirl;

	protected override void Update()
	{
		// Builds a left-button pointer event so that space acts like clicking the dialogue.
		if (InputService.Instance.InControlActions.spaceButtonAction.WasPressed)
		{
			PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current)
			{
				button = PointerEventData.InputButton.Left
			};
			GetComponent<DialogInput>().SetDialogClickedFlag(data);
		}
		base.Update();
	}

	public void SetContinueIndicator(bool val)
	{
		contIndicator = val;
	}

	/// <summary>
	/// Copies position, anchors and pivot from a template rect and reparents both name panels.
	/// Values other than TOP and BOTTOM change nothing.
	/// </summary>
	public void SetPosition(HelperSide side = HelperSide.BOTTOM)
	{
		switch (side)
		{
			case HelperSide.BOTTOM:
				storyTextPanel.anchoredPosition = textBotRect.anchoredPosition;
				storyTextPanel.anchorMin = textBotRect.anchorMin;
				storyTextPanel.anchorMax = textBotRect.anchorMax;
				storyTextPanel.pivot = textBotRect.pivot;
				WaifuNamePanel.GetComponent<RectTransform>().SetParent(nameBotRect);
				NormalNamePanel.GetComponent<RectTransform>().SetParent(nameBotRect);
				break;
			case HelperSide.TOP:
				storyTextPanel.anchoredPosition = textTopRect.anchoredPosition;
				storyTextPanel.anchorMin = textTopRect.anchorMin;
				storyTextPanel.anchorMax = textTopRect.anchorMax;
				storyTextPanel.pivot = textTopRect.pivot;
				WaifuNamePanel.GetComponent<RectTransform>().SetParent(nameTopRect);
				NormalNamePanel.GetComponent<RectTransform>().SetParent(nameTopRect);
				break;
		}
	}

	public void SetNullCharacter()
	{
		SetCharacter(nullPrefab);
	}

	/// <summary>
	/// The chosen girl is stored even when the button is hidden.
	/// </summary>
	public void SetDialogueAction(Girls chara, bool isActive = false, string btnText = "", UnityAction function = null)
	{
		m_ActionButton.gameObject.SetActive(isActive);
		selectedGirl = chara;
		if (isActive)
		{
			Button.ButtonClickedEvent callback = new Button.ButtonClickedEvent();

			if (function != null)
			{
				callback.AddListener(function);
			}
			// The click event is replaced, not appended, so earlier listeners are dropped. A null
			// function leaves the button with no listener.
			m_ActionButton.onClick = callback;
			m_ActionButton.GetComponentInChildren<Text>().text = btnText;
		}
	}

    public void SetLeaveButton(bool isActive, UnityAction function = null)
	{
		// The parent object is toggled, so the leave button's container shows and hides with it.
		m_LeaveButton.transform.parent.gameObject.SetActive(isActive);

		if (isActive)
		{
			// The listener is replaced only when the button is active and a function is given.
			// Otherwise the previous listener stays.
			if (function != null)
			{
				Button.ButtonClickedEvent callback = new Button.ButtonClickedEvent();
				callback.AddListener(function);
				m_LeaveButton.onClick = callback;
			}
		}
	}

	protected override void OnEnable()
	{
		if (TransitionHandler.Instance != null)
		{
			TransitionHandler.Instance.OnFadeOutStart += HideAndClose_OnFadeOutStart;
		}

		// The label is reset to the localized gift text on every enable, so SetDialogueAction must
		// run after enabling for btnText to stick.
		m_ActionButton.GetComponentInChildren<Text>().text = LocalizationService.Instance.GetLocalizedText("giftText");
	}

	protected override void OnDisable()
	{
		// The writer is stopped and the text cleared before the base class disables.
		writer.ForceStopWriter();
		Clear();

		base.OnDisable();

		ResetButton(m_ActionButton);
		ResetButton(m_LeaveButton);

		m_ActionButton.onClick.RemoveAllListeners();
		m_LeaveButton.onClick.RemoveAllListeners();

		if (TransitionHandler.Instance != null)
		{
			TransitionHandler.Instance.OnFadeOutStart -= HideAndClose_OnFadeOutStart;
		}
	}

	/// <summary>
	/// Strips listeners and resets navigation to Automatic, undoing any explicit navigation set
	/// elsewhere.
	/// </summary>
	private void ResetButton(Button btn)
	{
		btn.onClick.RemoveAllListeners();
		Navigation nav = new Navigation();
		nav.mode = Navigation.Mode.Automatic;
		btn.navigation = nav;
	}

	/// <summary>
	/// When a fade-out starts, this blanks the text and name, hides the UI and drops the next mask,
	/// which re-enables keyboard navigation.
	/// </summary>
	protected void HideAndClose_OnFadeOutStart()
	{
		storyText.text = "";
		SetName(nameText, "", Color.white);
		HideUI();
		SetNextMaskActive(false);
	}

	public void TownShowUI()
	{
		gameObject.SetActive(true);
		ShowUI();
		// Sorts three above the popup depth, so at depth 10 the order is 13.
		GetComponent<Canvas>().sortingOrder = BELRENEXSingletonBase<PopupService>.Instance.CurrentDepth + 3;

		if (m_NextMask.enabled)
		{
			InputService.Instance.isKBNavActive = false;
		}
	}

	public void TownHideUI()
	{
		HideUI();

		// Keyboard navigation comes back only if no input block is still active.
		if (!TransitionHandler.Instance.HasInputBlock())
		{
			InputService.Instance.isKBNavActive = true;
		}

		if (gameObject != null)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetNextMaskActive(bool value)
	{
		// The mask and keyboard navigation are always opposite.
		BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = !value;
		m_NextMask.enabled = value;
	}

	public void AddNewChoice(string text, UnityAction callback)
	{
		Button go = Instantiate(m_ChoiceButton, m_ChoicesContainer);
		go.gameObject.SetActive(true);
		go.onClick.AddListener(callback);
		go.GetComponentInChildren<Text>().text = text;

		ChoiceButtons.Add(go);
	}

	/// <summary>
	/// Activating with an input manager requires at least one choice, because the first and last
	/// buttons set the navigation start profile.
	/// </summary>
	public void SetChoicesPanelActive(bool isActive)
	{
		m_ChoicesPanel.SetActive(isActive);
		if (m_InputManager != null)
		{
			if (isActive)
			{
				List<GameObject> navObjs = new List<GameObject>();
				foreach (Button btn in ChoiceButtons)
				{
					navObjs.Add(btn.gameObject);
				}

				ObriTroUtilities.SetupListNavUpDown(ref navObjs);

				NavStartProfile profile = new NavStartProfile()
				{
					m_SelectUp = ChoiceButtons[0],
					m_SelectDown = ChoiceButtons[ChoiceButtons.Count - 1]
				};
				m_InputManager.navProfile = profile;

				m_InputManager.Init(navObjs, true);
			}
			else
			{
				m_InputManager.DeInit(true);
			}
		}
	}

	/// <summary>
	/// Destroys the instantiated choice buttons but leaves the panel visible.
	/// </summary>
	public void ClearChoices()
	{
		for (int idx = 0; idx < ChoiceButtons.Count; idx++)
		{
			Destroy(ChoiceButtons[idx].gameObject);
		}
		ChoiceButtons.Clear();
	}
}
