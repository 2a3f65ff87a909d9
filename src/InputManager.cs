/*
 * Manages keyboard and controller navigation for one UI screen: it keeps NavigatableButton records
 * for the screen's Selectables, grouped into numbered sections, and attaches a SelectionHandler to
 * each one. Init builds the list, sorts copies of it by world x and y, and hands them to the
 * handlers before registering with InputService. RegisterListeners subscribes private forwarders
 * to InputService events, and each forwarder calls the single UnityAction stored for its key by
 * AssignFunctions. When no button reports itself selected, arrow presses fall back to a
 * NavStartProfile entry target. Sections are pushed by AddSection and popped by
 * RemoveToppestSection, and SectionUp, SectionDown and GotoSection repoint the profile at the
 * current section. DeInit restores the button list and profile to the snapshots taken in Awake,
 * Start and Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Source of directional moves and of the simulated Enter. This class only clears it on section
	/// changes or copies it into prevButton.
	/// </summary>
	[HideInInspector]
	public GameObject currentButton;

	/// <summary>
	/// Set by UnregisterListeners and reselected by RegisterListeners, so a screen that loses and
	/// regains input keeps its focus.
	/// </summary>
	[HideInInspector]
	public GameObject prevButton;

	/// <summary>
	/// Entry targets used by the arrow handlers while no nav button reports isSelected. Section
	/// changes edit its fields in place.
	/// </summary>
	[SerializeField]
	public NavStartProfile navProfile;

	/// <summary>
	/// Second choice for an arrow press, read only when the primary target exists but is inactive
	/// or not interactable.
	/// </summary>
	[SerializeField]
	public NavStartProfile backupNavProfile;

	/// <summary>
	/// A separate copy of navProfile's four targets, taken in Start and Init. DeInit assigns this
	/// object itself to navProfile, so Init must take a fresh copy before section changes edit
	/// navProfile in place again.
	/// </summary>
	private NavStartProfile origNavProfile;

	[Space]
	[SerializeField]
	public List<NavigatableButton> navButtons;

	/// <summary>
	/// Copy of the inspector list made in Awake. It holds the same element objects, so the ids and
	/// sounds written by Init stay on them after DeInit restores from this list.
	/// </summary>
	private List<NavigatableButton> origNavButtons;

	/// <summary>
	/// Every entry created from a GameObject list. RemoveToppestSection and RemoveSections take
	/// entries out of navButtons but leave them here; only DeInit clears this list.
	/// </summary>
	private List<NavigatableButton> addedButtons;

	public int currentSection;

	/// <summary>
	/// Ascending by world x, rebuilt whenever the button set grows and passed to every newly
	/// attached SelectionHandler.
	/// </summary>
	private List<NavigatableButton> sortX;

	/// <summary>
	/// Same as sortX, but ascending by world y.
	/// </summary>
	private List<NavigatableButton> sortY;

	/// <summary>
	/// One HintObject per key type that currently has an action. The list is exposed through
	/// RegisteredEvents.
	/// </summary>
	private List<HintObject> registeredEvents;

	/// <summary>
	/// One callback slot per key. AssignFunctions overwrites a slot, so each key runs at most one
	/// action at a time.
	/// </summary>
	private UnityAction OnUpArrowKeyPressed;

	private UnityAction OnRightArrowKeyPressed;

	private UnityAction OnLeftArrowKeyPressed;

	private UnityAction OnDownArrowKeyPressed;

	private UnityAction OnBackspacePressed;

	private UnityAction OnEscapePressed;

	private UnityAction OnEnterPressed;

	private UnityAction OnLCtrlPressed;

	private UnityAction OnAKeyPressed;

	private UnityAction OnHKeyPressed;

	private UnityAction OnSpacePressed;

	private UnityAction OnMouseButtonPressed;

	private UnityAction OnScrollPositive;

	private UnityAction OnScrollNegative;

	private UnityAction OnScrollPressed;

	private UnityAction OnLTriggerPressed;

	private UnityAction OnRTriggerPressed;

	private UnityAction OnTabKeyPressed;

	/// <summary>
	/// Highest section id pushed so far. Section 0 is the base set, and this value only changes
	/// through AddSection, RemoveToppestSection and RemoveSections.
	/// </summary>
	public int LatestSection { get; private set; }

	public List<HintObject> RegisteredEvents
	{
		get
		{
			return this.registeredEvents;
		}
	}

	/// <summary>
	/// When true, a controller Enter press that already clicked the current button also runs the
	/// OnEnterPressed action. DeInit resets it to false.
	/// </summary>
	public bool CallEnterCallback { get; set; }

	private void Awake()
	{
		if (this.navButtons == null)
		{
			this.navButtons = new List<NavigatableButton>();
		}
		this.addedButtons = new List<NavigatableButton>();
		// The null guard above runs first, so this snapshot is always a real list that DeInit can
		// copy.
		this.origNavButtons = new List<NavigatableButton>(this.navButtons);
		this.registeredEvents = new List<HintObject>();
	}

	private void Start()
	{
		if (this.navProfile != null)
		{
			// Copies the targets into a new object so that later in-place edits of navProfile do
			// not change the snapshot.
			this.origNavProfile = new NavStartProfile(this.navProfile.m_SelectUp, this.navProfile.m_SelectDown, this.navProfile.m_SelectLeft, this.navProfile.m_SelectRight);
		}
	}

	/// <summary>
	/// Rebuilds navigation for the screen. With no base buttons and no extra objects, it skips
	/// straight to InputService registration, the optional selection clear and the controller
	/// bindings.
	/// </summary>
	public void Init(List<GameObject> buttonsToAdd = null, bool clearSelected = true)
	{
		if (this.navButtons.Count > 0 || !buttonsToAdd.IsNullOrEmpty<GameObject>())
		{
			int id = this.navButtons.Count;
			this.currentSection = 0;
			if (this.navProfile == null)
			{
				this.navProfile = new NavStartProfile();
			}
			// Re-snapshots the profile on every Init, which replaces the object that DeInit may
			// have shared with navProfile.
			this.origNavProfile = new NavStartProfile(this.navProfile.m_SelectUp, this.navProfile.m_SelectDown, this.navProfile.m_SelectLeft, this.navProfile.m_SelectRight);
			// Drops base entries whose object is inactive in the hierarchy or whose Selectable is
			// disabled or not interactable, before ids are assigned.
			this.navButtons.RemoveAll((NavigatableButton x) => !x.buttonObj.activeInHierarchy || !x.buttonObj.GetComponent<Selectable>().enabled || !x.buttonObj.GetComponent<Selectable>().interactable);
			id = 0;
			// Renumbers the survivors 0..n-1 and leaves id at n for the extra buttons. For
			// example, with 5 base entries and 2 removed, the ids are 0, 1 and 2, and the first
			// added button gets 3.
			while (id < this.navButtons.Count)
			{
				NavigatableButton value = this.navButtons[id];
				this.NormalizeNavButtons(ref value, id);
				this.navButtons[id] = value;
				id++;
			}
			if (buttonsToAdd != null)
			{
				foreach (GameObject gameObject in buttonsToAdd)
				{
					if (gameObject.activeInHierarchy)
					{
						Selectable component = gameObject.GetComponent<Selectable>();
						if (component.enabled && component.interactable)
						{
							// Extra buttons join section 0, and their neighbours are copied from
							// the Selectable's own Unity Navigation settings.
							NavigatableButton item = this.CreateNavButton(0, id, component);
							Navigation navigation = component.navigation;
							item.objSelectDown.obj = navigation.selectOnDown;
							item.objSelectLeft.obj = navigation.selectOnLeft;
							item.objSelectRight.obj = navigation.selectOnRight;
							item.objSelectUp.obj = navigation.selectOnUp;
							this.navButtons.Add(item);
							this.addedButtons.Add(item);
							id++;
						}
					}
				}
			}
			// Both sorted lists are rebuilt from the complete button list, so they include the
			// base entries as well as the extra ones.
			this.sortX = new List<NavigatableButton>(this.navButtons);
			this.sortY = new List<NavigatableButton>(this.navButtons);
			this.sortX.Sort(delegate (NavigatableButton p1, NavigatableButton p2)
			{
				Vector3 position = p1.buttonObj.transform.position;
				return position.x.CompareTo(p2.buttonObj.transform.position.x);
			});
			this.sortY.Sort(delegate (NavigatableButton p1, NavigatableButton p2)
			{
				Vector3 position = p1.buttonObj.transform.position;
				return position.y.CompareTo(p2.buttonObj.transform.position.y);
			});
			// A button that already has a SelectionHandler is not re-initialised, so it keeps the
			// record and sorted lists it was first given. DeInit destroys handlers so that the
			// next Init attaches new ones.
			foreach (NavigatableButton navButton in this.navButtons)
			{
				if (navButton.buttonObj.activeInHierarchy && navButton.buttonObj.GetComponent<SelectionHandler>() == null)
				{
					navButton.buttonObj.AddComponent<SelectionHandler>().Init(navButton, this.sortX, this.sortY);
				}
			}
		}
		InputService.Instance.Init(this, clearSelected);
		if (clearSelected)
		{
			EventSystem.current.SetSelectedGameObject(null);
		}
		// On a controller, the four arrow slots are bound to the Move methods, which follow each
		// Selectable's explicit navigation links.
		if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
		{
			this.AssignControllerButtonNavigation();
		}
	}

	/// <summary>
	/// Pushes a new section on top of the existing ones. Only entries created here carry the new
	/// section id.
	/// </summary>
	public void AddSection(List<GameObject> section)
	{
		if (!section.IsNullOrEmpty<GameObject>())
		{
			// The counter goes up before the objects are filtered, so a list whose objects are all
			// inactive or non-interactable still creates a section with no entries.
			this.LatestSection++;
			int id = this.navButtons.Count - 1;
			foreach (GameObject gameObject in section)
			{
				// Checks the object's own active flag, unlike Init, so a child of an inactive
				// parent is still accepted.
				if (gameObject.activeSelf)
				{
					Selectable component = gameObject.GetComponent<Selectable>();
					if (component.enabled && component.interactable)
					{
						NavigatableButton item = this.CreateNavButton(this.LatestSection, id, component);
						Navigation navigation = component.navigation;
						item.objSelectDown.obj = navigation.selectOnDown;
						item.objSelectLeft.obj = navigation.selectOnLeft;
						item.objSelectRight.obj = navigation.selectOnRight;
						item.objSelectUp.obj = navigation.selectOnUp;
						this.navButtons.Add(item);
						this.addedButtons.Add(item);
						id++;
					}
				}
			}
			this.sortX = new List<NavigatableButton>(this.navButtons);
			this.sortY = new List<NavigatableButton>(this.navButtons);
			this.sortX.Sort(delegate (NavigatableButton p1, NavigatableButton p2)
			{
				Vector3 position = p1.buttonObj.transform.position;
				return position.x.CompareTo(p2.buttonObj.transform.position.x);
			});
			this.sortY.Sort(delegate (NavigatableButton p1, NavigatableButton p2)
			{
				Vector3 position = p1.buttonObj.transform.position;
				return position.y.CompareTo(p2.buttonObj.transform.position.y);
			});
			foreach (NavigatableButton navButton in this.navButtons)
			{
				// Attaches handlers without an active check, because objects from this call may
				// still be hidden in the hierarchy.
				if (navButton.buttonObj.GetComponent<SelectionHandler>() == null)
				{
					navButton.buttonObj.AddComponent<SelectionHandler>().Init(navButton, this.sortX, this.sortY);
				}
			}
		}
	}

	/// <summary>
	/// Pops the top section by removing its entries from navButtons. If the user is inside that
	/// section, currentSection steps down one level as well.
	/// </summary>
	public void RemoveToppestSection()
	{
		if (this.LatestSection != 0)
		{
			foreach (NavigatableButton item in this.addedButtons)
			{
				if (item.sectionId == this.LatestSection)
				{
					this.navButtons.Remove(item);
				}
			}
			if (this.currentSection == this.LatestSection)
			{
				this.currentSection--;
			}
			this.LatestSection--;
			return;
		}
		// Section 0 is never removed here, and the call only logs a message.
		Debug.Log("Can't remove base section.");
	}

	/// <summary>
	/// Removes every entry added from code, including section-0 extras added by Init, and returns
	/// both counters to the base section.
	/// </summary>
	public void RemoveSections()
	{
		foreach (NavigatableButton item in this.addedButtons)
		{
			this.navButtons.Remove(item);
		}
		this.currentSection = 0;
		this.LatestSection = 0;
	}

	/// <summary>
	/// A negative val always returns true. Otherwise the result is currentSection &lt;= val; for
	/// example, with val = 1, section 1 gives true and section 2 gives false.
	/// </summary>
	public bool IsInRootSection(int val = 0)
	{
		return val < 0 || this.currentSection <= val;
	}

	public bool IsInLeafSection()
	{
		return this.currentSection == this.LatestSection;
	}

	public void CleanNavButtons()
	{
		if (this.navButtons != null)
		{
			// Unity's overloaded == treats destroyed objects as null, so this also drops entries
			// whose object has been destroyed.
			int removedCount = this.navButtons.RemoveAll((NavigatableButton x) => x.buttonObj == null);
			if (removedCount > 0)
			{
				Debug.LogWarning("Removed " + removedCount + " null nav buttons");
			}
		}
	}
	/// <summary>
	/// Tears down the screen in order: it prunes destroyed entries so GetComponent is not called on
	/// them, removes the handlers, drops the added entries and restores the inspector list.
	/// </summary>
	public void DeInit(bool selectPrevButton = true)
	{
		this.CleanNavButtons();
		this.navProfile = this.origNavProfile;
		this.CallEnterCallback = false;
		for (int i = 0; i < this.navButtons.Count; i++)
		{
			if (this.navButtons[i] != null && this.navButtons[i].buttonObj.GetComponent<SelectionHandler>() != null)
			{
				// DestroyImmediate, unlike Destroy, removes the handler right away, so an Init in
				// the same frame sees no handler and attaches a new one.
				UnityEngine.Object.DestroyImmediate(this.navButtons[i].buttonObj.GetComponent<SelectionHandler>());
			}
		}
		if (!this.addedButtons.IsNullOrEmpty<NavigatableButton>())
		{
			foreach (NavigatableButton item in this.addedButtons)
			{
				this.navButtons.Remove(item);
			}
			this.addedButtons.Clear();
		}
		// A new copy is made each time so that later Add and Remove calls never change the Awake
		// snapshot.
		this.navButtons = new List<NavigatableButton>(this.origNavButtons);
		InputService.Instance.DeInit(selectPrevButton);
	}

	public void AssignControllerButtonNavigation()
	{
		// The empty localization key is stored in the HintObject that AssignFunctions records for
		// each arrow.
		this.AssignFunctions(KBKeyTypes.OnUpArrowKeyPressed, new UnityAction(this.MoveUp), "");
		this.AssignFunctions(KBKeyTypes.OnDownArrowKeyPressed, new UnityAction(this.MoveDown), "");
		this.AssignFunctions(KBKeyTypes.OnLeftArrowKeyPressed, new UnityAction(this.MoveLeft), "");
		this.AssignFunctions(KBKeyTypes.OnRightArrowKeyPressed, new UnityAction(this.MoveRight), "");
	}

	public void RemoveControllerButtonNavigation()
	{
		this.RemoveFunction(KBKeyTypes.OnUpArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnDownArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnLeftArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnRightArrowKeyPressed);
	}

	/// <summary>
	/// Moves along the current button's explicit navigation link. It does nothing while the console
	/// cursor is on, when there is no current button, or when the link is empty. The other three
	/// Move methods follow the same rule.
	/// </summary>
	private void MoveUp()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn && this.currentButton)
		{
			Selectable selectOnUp = this.currentButton.GetComponent<Selectable>().navigation.selectOnUp;
			if (selectOnUp)
			{
				EventSystem.current.SetSelectedGameObject(selectOnUp.gameObject);
			}
		}
	}

	private void MoveDown()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn && this.currentButton)
		{
			Selectable selectOnDown = this.currentButton.GetComponent<Selectable>().navigation.selectOnDown;
			if (selectOnDown)
			{
				EventSystem.current.SetSelectedGameObject(selectOnDown.gameObject);
			}
		}
	}

	private void MoveLeft()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn && this.currentButton)
		{
			Selectable selectOnLeft = this.currentButton.GetComponent<Selectable>().navigation.selectOnLeft;
			if (selectOnLeft)
			{
				EventSystem.current.SetSelectedGameObject(selectOnLeft.gameObject);
			}
		}
	}

	private void MoveRight()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn && this.currentButton)
		{
			Selectable selectOnRight = this.currentButton.GetComponent<Selectable>().navigation.selectOnRight;
			if (selectOnRight)
			{
				EventSystem.current.SetSelectedGameObject(selectOnRight.gameObject);
			}
		}
	}

	/// <summary>
	/// Clicks the current button for a controller and returns true whenever a Selectable was found,
	/// even if it is neither a Button nor a Toggle. The click sound plays in every such case.
	/// </summary>
	private bool SimulateEnter()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn && this.currentButton)
		{
			Selectable component = this.currentButton.GetComponent<Selectable>();
			if (component)
			{
				SoundService.Instance.PlaySFX(InputService.Instance.buttonClick, false);
				Button button = component as Button;
				if (button != null)
				{
					button.onClick.Invoke();
				}
				Toggle toggle = component as Toggle;
				if (toggle != null)
				{
					// Assigning isOn through the property fires the Toggle's onValueChanged event,
					// just as a real click would.
					toggle.isOn = !toggle.isOn;
				}

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Forwarders like this one run the action stored for their key, if any, and skip the
	/// console-cursor check that the arrow and Enter handlers make.
	/// </summary>
	private void InputManager_OnMouseButtonPressed()
	{
		if (this.OnMouseButtonPressed != null)
		{
			this.OnMouseButtonPressed();
		}
	}

	/// <summary>
	/// Runs the assigned action first, then falls back to the profile only when no nav button's
	/// handler reports isSelected. Every entry must therefore carry a SelectionHandler.
	/// </summary>
	private void InputManager_OnUpArrowKeyPressed()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn)
		{
			if (this.OnUpArrowKeyPressed != null)
			{
				this.OnUpArrowKeyPressed();
			}
			if (this.navButtons.Find((NavigatableButton x) => x.buttonObj.GetComponent<SelectionHandler>().isSelected) == null && this.navProfile.m_SelectUp != null)
			{
				// The primary target wins when it is active and interactable. The backup is tried
				// only when the primary target is unusable.
				if (this.navProfile.m_SelectUp.gameObject.activeInHierarchy && this.navProfile.m_SelectUp.IsInteractable())
				{
					this.SelectSelectable(this.navProfile.m_SelectUp.gameObject);
					return;
				}
				if (this.backupNavProfile.m_SelectUp != null && this.backupNavProfile.m_SelectUp.gameObject.activeInHierarchy && this.backupNavProfile.m_SelectUp.IsInteractable())
				{
					this.SelectSelectable(this.backupNavProfile.m_SelectUp.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Same order as the up handler, using the right-hand targets.
	/// </summary>
	private void InputManager_OnRightArrowKeyPressed()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn)
		{
			if (this.OnRightArrowKeyPressed != null)
			{
				this.OnRightArrowKeyPressed();
			}
			if (this.navButtons.Find((NavigatableButton x) => x.buttonObj.GetComponent<SelectionHandler>().isSelected) == null && this.navProfile.m_SelectRight != null)
			{
				if (this.navProfile.m_SelectRight.gameObject.activeInHierarchy && this.navProfile.m_SelectRight.IsInteractable())
				{
					this.SelectSelectable(this.navProfile.m_SelectRight.gameObject);
					return;
				}
				if (this.backupNavProfile.m_SelectRight != null && this.backupNavProfile.m_SelectRight.gameObject.activeInHierarchy && this.backupNavProfile.m_SelectRight.IsInteractable())
				{
					this.SelectSelectable(this.backupNavProfile.m_SelectRight.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Same order as the up handler, using the left-hand targets.
	/// </summary>
	private void InputManager_OnLeftArrowKeyPressed()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn)
		{
			if (this.OnLeftArrowKeyPressed != null)
			{
				this.OnLeftArrowKeyPressed();
			}
			if (this.navButtons.Find((NavigatableButton x) => x.buttonObj.GetComponent<SelectionHandler>().isSelected) == null && this.navProfile.m_SelectLeft != null)
			{
				if (this.navProfile.m_SelectLeft.gameObject.activeInHierarchy && this.navProfile.m_SelectLeft.IsInteractable())
				{
					this.SelectSelectable(this.navProfile.m_SelectLeft.gameObject);
					return;
				}
				if (this.backupNavProfile.m_SelectLeft != null && this.backupNavProfile.m_SelectLeft.gameObject.activeInHierarchy && this.backupNavProfile.m_SelectLeft.IsInteractable())
				{
					this.SelectSelectable(this.backupNavProfile.m_SelectLeft.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Same order as the up handler, using the downward targets.
	/// </summary>
	private void InputManager_OnDownArrowKeyPressed()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn)
		{
			if (this.OnDownArrowKeyPressed != null)
			{
				this.OnDownArrowKeyPressed();
			}
			if (this.navButtons.Find((NavigatableButton x) => x.buttonObj.GetComponent<SelectionHandler>().isSelected) == null && this.navProfile.m_SelectDown != null)
			{
				if (this.navProfile.m_SelectDown.gameObject.activeInHierarchy && this.navProfile.m_SelectDown.IsInteractable())
				{
					this.SelectSelectable(this.navProfile.m_SelectDown.gameObject);
					return;
				}
				if (this.backupNavProfile.m_SelectDown != null && this.backupNavProfile.m_SelectDown.gameObject.activeInHierarchy && this.backupNavProfile.m_SelectDown.IsInteractable())
				{
					this.SelectSelectable(this.backupNavProfile.m_SelectDown.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Selects a target only if it belongs to a registered nav button, so a profile target outside
	/// navButtons is ignored.
	/// </summary>
	private void SelectSelectable(GameObject toSelect)
	{
		NavigatableButton navigatableButton = this.navButtons.Find((NavigatableButton x) => x.buttonObj == toSelect);
		if (navigatableButton != null)
		{
			EventSystem.current.SetSelectedGameObject(navigatableButton.buttonObj);
		}
	}

	private void Instance_OnBackspacePressed()
	{
		if (this.OnBackspacePressed != null)
		{
			this.OnBackspacePressed();
		}
	}

	private void InpServiceInstanceOnSpacePressed()
	{
		if (this.OnSpacePressed != null)
		{
			this.OnSpacePressed();
		}
	}

	private void InpServiceInstanceOnScrollPressed()
	{
		if (this.OnScrollPressed != null)
		{
			this.OnScrollPressed();
		}
	}

	private void InpServiceInstanceOnScrollPositive()
	{
		if (this.OnScrollPositive != null)
		{
			this.OnScrollPositive();
		}
	}

	private void InpServiceInstanceOnScrollNegative()
	{
		if (this.OnScrollNegative != null)
		{
			this.OnScrollNegative();
		}
	}

	private void InpServiceInstanceOnLCtrlPressed()
	{
		if (this.OnLCtrlPressed != null)
		{
			this.OnLCtrlPressed();
		}
	}

	private void InpServiceInstanceOnAKeyPressed()
	{
		if (this.OnAKeyPressed != null)
		{
			this.OnAKeyPressed();
		}
	}

	private void InpServiceInstanceOnHKeyPressed()
	{
		if (this.OnHKeyPressed != null)
		{
			this.OnHKeyPressed();
		}
	}

	private void InpServiceInstance_OnEscapePressed()
	{
		if (this.OnEscapePressed != null)
		{
			this.OnEscapePressed();
		}
	}

	/// <summary>
	/// Plays the click sound when an action is assigned and no nav button is selected. On a
	/// controller it then simulates the click, and if that click found a Selectable and
	/// CallEnterCallback is false, it stops there. For example, with a controller, a current button
	/// and CallEnterCallback false, the button is clicked and OnEnterPressed is skipped.
	/// </summary>
	private void InpServiceInstance_OnEnterPressed()
	{
		if (!ConsoleInputManager.Instance.IsCursorOn)
		{
			if (this.OnEnterPressed != null && this.navButtons.Find((NavigatableButton x) => x.buttonObj.GetComponent<SelectionHandler>().isSelected) == null)
			{
				SoundService.Instance.PlaySFX(InputService.Instance.buttonClick, false);
			}
			if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER && this.SimulateEnter() && !this.CallEnterCallback)
			{
				return;
			}
			if (this.OnEnterPressed != null)
			{
				this.OnEnterPressed();
			}
		}
	}

	private void InpServiceInstanceOnLTriggerPressed()
	{
		if (this.OnLTriggerPressed != null)
		{
			this.OnLTriggerPressed();
		}
	}

	private void InpServiceInstanceOnRTriggerPressed()
	{
		if (this.OnRTriggerPressed != null)
		{
			this.OnRTriggerPressed();
		}
	}

	private void InpServiceInstanceOnTabPressed()
	{
		if (this.OnTabKeyPressed != null)
		{
			this.OnTabKeyPressed();
		}
	}

	/// <summary>
	/// Enters the next section up. All four profile directions point at the first entry of that
	/// section in list order, and the selection is cleared so the next arrow press enters through
	/// the profile.
	/// </summary>
	public void SectionUp()
	{
		this.currentSection++;
		List<NavigatableButton> list = this.navButtons.FindAll((NavigatableButton x) => x.sectionId == this.currentSection);
		if (!list.IsNullOrEmpty<NavigatableButton>())
		{
			this.navProfile.m_SelectUp = list[0].buttonObj.GetComponent<Selectable>();
			this.navProfile.m_SelectDown = this.navProfile.m_SelectUp;
			this.navProfile.m_SelectLeft = this.navProfile.m_SelectUp;
			this.navProfile.m_SelectRight = this.navProfile.m_SelectUp;
			this.currentButton = null;
			EventSystem.current.SetSelectedGameObject(null);
			return;
		}
		Debug.LogError("Nav Section " + this.currentSection + " is empty.");
		// An empty section is never entered; the counter is put back after the error is logged.
		this.currentSection--;
	}

	/// <summary>
	/// Steps down one section without checking whether it has entries. A non-zero target section
	/// must have at least one entry, because list[0] is read, and currentSection should be above 0
	/// before the call.
	/// </summary>
	public void SectionDown()
	{
		this.currentSection--;
		List<NavigatableButton> list = this.navButtons.FindAll((NavigatableButton x) => x.sectionId == this.currentSection);
		if (this.currentSection == 0)
		{
			// Back at the base section, the profile becomes a new copy of the snapshot, so it
			// starts from the original entry targets.
			this.navProfile = new NavStartProfile(this.origNavProfile.m_SelectUp, this.origNavProfile.m_SelectDown, this.origNavProfile.m_SelectLeft, this.origNavProfile.m_SelectRight);
		}
		else
		{
			this.navProfile.m_SelectUp = list[0].buttonObj.GetComponent<Selectable>();
			this.navProfile.m_SelectDown = this.navProfile.m_SelectUp;
			this.navProfile.m_SelectLeft = this.navProfile.m_SelectUp;
			this.navProfile.m_SelectRight = this.navProfile.m_SelectUp;
		}
		this.currentButton = null;
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Jumps to any section that has entries. Up enters at the first entry and down at the last,
	/// and left and right get no entry target. For example, a section holding A, B and C maps up to
	/// A and down to C.
	/// </summary>
	public void GotoSection(int section)
	{
		List<NavigatableButton> list = this.navButtons.FindAll((NavigatableButton x) => x.sectionId == section);
		if (!list.IsNullOrEmpty<NavigatableButton>())
		{
			this.currentSection = section;
			if (this.currentSection == 0)
			{
				this.navProfile = new NavStartProfile(this.origNavProfile.m_SelectUp, this.origNavProfile.m_SelectDown, this.origNavProfile.m_SelectLeft, this.origNavProfile.m_SelectRight);
			}
			else
			{
				this.navProfile.m_SelectUp = list[0].buttonObj.GetComponent<Selectable>();
				this.navProfile.m_SelectDown = list[list.Count - 1].buttonObj.GetComponent<Selectable>();
				this.navProfile.m_SelectLeft = null;
				this.navProfile.m_SelectRight = null;
			}
			EventSystem.current.SetSelectedGameObject(null);
			return;
		}
		Debug.Log("Section " + section + " is empty!");
	}

	/// <summary>
	/// Base entries keep the sectionId set in the inspector; only their id, owner and sounds are
	/// written here.
	/// </summary>
	private void NormalizeNavButtons(ref NavigatableButton btn, int id)
	{
		btn.buttonId = id;
		btn.inpManager = this;
		this.SetNavButtonSound(ref btn);
	}

	public NavigatableButton CreateNavButton(int section, int id, Selectable button)
	{
		NavigatableButton navigatableButton = new NavigatableButton();
		navigatableButton.sectionId = section;
		navigatableButton.buttonId = id;
		navigatableButton.buttonObj = button.gameObject;
		navigatableButton.inpManager = this;
		this.SetNavButtonSound(ref navigatableButton);
		return navigatableButton;
	}
	/// <summary>
	/// Picks sounds in three cases. With no CustomButtonSoundScript the defaults are used. Exit
	/// uses the exit click with the default hover. Custom overwrites only the non-empty strings,
	/// and any other type leaves the entry's existing sounds as they are.
	/// </summary>
	private void SetNavButtonSound(ref NavigatableButton navButton)
	{
		CustomButtonSoundScript customButtonSoundScript = navButton.buttonObj.GetComponent<CustomButtonSoundScript>();
		if (customButtonSoundScript != null)
		{
			ButtonSoundType buttonSoundType = customButtonSoundScript.buttonSoundType;
			if (buttonSoundType != ButtonSoundType.Exit)
			{
				if (buttonSoundType != ButtonSoundType.Custom)
				{
					return;
				}
				string buttonClick = customButtonSoundScript.buttonClick;
				if (!string.IsNullOrEmpty(buttonClick))
				{
					navButton.clickSound = buttonClick;
				}
				buttonClick = customButtonSoundScript.buttonHover;
				if (!string.IsNullOrEmpty(buttonClick))
				{
					navButton.hoverSound = buttonClick;
				}
			}
			else
			{
				navButton.clickSound = InputService.Instance.buttonExit;
				navButton.hoverSound = InputService.Instance.buttonHover;
				return;
			}
		}
		else
		{
			navButton.clickSound = InputService.Instance.buttonClick;
			navButton.hoverSound = InputService.Instance.buttonHover;
		}
	}

	/// <summary>
	/// Switches every entry's handler to navigation mode None. Each entry must have a
	/// SelectionHandler, or GetComponent returns null.
	/// </summary>
	public void DisableButtons()
	{
		foreach (NavigatableButton navigatableButton in this.navButtons)
		{
			navigatableButton.buttonObj.GetComponent<SelectionHandler>().ChangeNavMode(UnityEngine.UI.Navigation.Mode.None);
		}
	}

	public void EnableButtons()
	{
		foreach (NavigatableButton navigatableButton in this.navButtons)
		{
			navigatableButton.buttonObj.GetComponent<SelectionHandler>().ChangeNavMode(UnityEngine.UI.Navigation.Mode.Explicit);
		}
	}

	/// <summary>
	/// Stores an action for a key and replaces any earlier one. Backlog and Cancel share the
	/// backspace slot, ButtonY shares the A-key slot, and OnTab and OnTabPressed share the tab
	/// slot.
	/// </summary>
	public void AssignFunctions(KBKeyTypes type, UnityAction function, string localizationKey = "closeText")
	{
		switch (type)
		{
		case KBKeyTypes.OnMouseButtonPressed:
			this.OnMouseButtonPressed = function;
			break;
		case KBKeyTypes.OnUpArrowKeyPressed:
			this.OnUpArrowKeyPressed = function;
			break;
		case KBKeyTypes.OnRightArrowKeyPressed:
			this.OnRightArrowKeyPressed = function;
			break;
		case KBKeyTypes.OnLeftArrowKeyPressed:
			this.OnLeftArrowKeyPressed = function;
			break;
		case KBKeyTypes.OnDownArrowKeyPressed:
			this.OnDownArrowKeyPressed = function;
			break;
		case KBKeyTypes.OnBackspacePressed:
			this.OnBackspacePressed = function;
			break;
		case KBKeyTypes.OnEscapePressed:
			this.OnEscapePressed = function;
			break;
		case KBKeyTypes.OnEnterPressed:
			// The Enter action is installed at the end of the frame, so Enter presses handled
			// earlier in this frame still see the old action or none. The component must be active
			// for the coroutine to start.
			base.StartCoroutine(this.RegisterSubmitDelay(function));
			break;
		case KBKeyTypes.OnSpacePressed:
			this.OnSpacePressed = function;
			break;
		case KBKeyTypes.OnLCtrlPressed:
			this.OnLCtrlPressed = function;
			break;
		case KBKeyTypes.OnAKeyPressed:
			this.OnAKeyPressed = function;
			break;
		case KBKeyTypes.OnScrollPositive:
			this.OnScrollPositive = function;
			break;
		case KBKeyTypes.OnScrollNegative:
			this.OnScrollNegative = function;
			break;
		case KBKeyTypes.OnScrollPressed:
			this.OnScrollPressed = function;
			break;
		case KBKeyTypes.OnHKeyPressed:
			this.OnHKeyPressed = function;
			break;
		case KBKeyTypes.OnLTriggerPressed:
			this.OnLTriggerPressed = function;
			break;
		case KBKeyTypes.OnRTriggerPressed:
			this.OnRTriggerPressed = function;
			break;
		case KBKeyTypes.OnBacklogControllerButton:
		case KBKeyTypes.OnCancelPressed:
			this.OnBackspacePressed = function;
			break;
		case KBKeyTypes.OnButtonY:
			this.OnAKeyPressed = function;
			break;
		case KBKeyTypes.OnTab:
		case KBKeyTypes.OnTabPressed:
			this.OnTabKeyPressed = function;
			break;
		}
		// A hint is added once per exact key type, so a later call for the same key keeps the
		// first localization key. Aliased types get separate hints even though they share a slot.
		if (this.registeredEvents.Find((HintObject x) => x.keyType == type) == null)
		{
			this.registeredEvents.Add(new HintObject(type, localizationKey));
		}
	}

	/// <summary>
	/// Clears a key's slot. Clearing an alias such as OnCancelPressed also clears the backspace
	/// action, but only the hint for the exact type passed is removed.
	/// </summary>
	public void RemoveFunction(KBKeyTypes type)
	{
		switch (type)
		{
		case KBKeyTypes.OnMouseButtonPressed:
			this.OnMouseButtonPressed = null;
			break;
		case KBKeyTypes.OnUpArrowKeyPressed:
			this.OnUpArrowKeyPressed = null;
			break;
		case KBKeyTypes.OnRightArrowKeyPressed:
			this.OnRightArrowKeyPressed = null;
			break;
		case KBKeyTypes.OnLeftArrowKeyPressed:
			this.OnLeftArrowKeyPressed = null;
			break;
		case KBKeyTypes.OnDownArrowKeyPressed:
			this.OnDownArrowKeyPressed = null;
			break;
		case KBKeyTypes.OnBackspacePressed:
			this.OnBackspacePressed = null;
			break;
		case KBKeyTypes.OnEscapePressed:
			this.OnEscapePressed = null;
			break;
		case KBKeyTypes.OnEnterPressed:
			// A pending Enter registration from AssignFunctions earlier this frame still assigns
			// its action after this line.
			this.OnEnterPressed = null;
			break;
		case KBKeyTypes.OnSpacePressed:
			this.OnSpacePressed = null;
			break;
		case KBKeyTypes.OnLCtrlPressed:
			this.OnLCtrlPressed = null;
			break;
		case KBKeyTypes.OnAKeyPressed:
			this.OnAKeyPressed = null;
			break;
		case KBKeyTypes.OnScrollPositive:
			this.OnScrollPositive = null;
			break;
		case KBKeyTypes.OnScrollNegative:
			this.OnScrollNegative = null;
			break;
		case KBKeyTypes.OnScrollPressed:
			this.OnScrollPressed = null;
			break;
		case KBKeyTypes.OnHKeyPressed:
			this.OnHKeyPressed = null;
			break;
		case KBKeyTypes.OnLTriggerPressed:
			this.OnLTriggerPressed = null;
			break;
		case KBKeyTypes.OnRTriggerPressed:
			this.OnRTriggerPressed = null;
			break;
		case KBKeyTypes.OnBacklogControllerButton:
		case KBKeyTypes.OnCancelPressed:
			this.OnBackspacePressed = null;
			break;
		case KBKeyTypes.OnButtonY:
			this.OnAKeyPressed = null;
			break;
		case KBKeyTypes.OnTab:
		case KBKeyTypes.OnTabPressed:
			this.OnTabKeyPressed = null;
			break;
		}
		HintObject hintObject = this.registeredEvents.Find((HintObject x) => x.keyType == type);
		if (hintObject != null)
		{
			this.registeredEvents.Remove(hintObject);
		}
	}

	private IEnumerator RegisterSubmitDelay(UnityAction function)
	{
		yield return new WaitForEndOfFrame();
		this.OnEnterPressed = function;
		yield break;
	}

	/// <summary>
	/// Syncs the arrow bindings with the current input device, reselects the remembered button and
	/// subscribes all forwarders. Each call adds another subscription, so it should be paired with
	/// UnregisterListeners to keep each forwarder from running more than once per event.
	/// </summary>
	public void RegisterListeners(bool selectPrevButton = true)
	{
		if (InputService.Instance.didInputDeviceChanged)
		{
			if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.MOUSE_KB)
			{
				this.RemoveControllerButtonNavigation();
			}
			else
			{
				this.AssignControllerButtonNavigation();
			}
			// Recording the device and clearing the flag means the next call does not rebind the
			// arrows for the same device again.
			InputService.Instance.prevInputDevice = GameData.INPUT_DEVICE;
			InputService.Instance.didInputDeviceChanged = false;
		}
		if (selectPrevButton && this.prevButton)
		{
			EventSystem.current.SetSelectedGameObject(this.prevButton);
		}
		InputService.Instance.OnMouseButtonPressed += new InputService.OnMouseButtonPressedHandler(this.InputManager_OnMouseButtonPressed);
		InputService.Instance.OnUpArrowKeyPressed += new InputService.OnUpArrowKeyPressedHandler(this.InputManager_OnUpArrowKeyPressed);
		InputService.Instance.OnRightArrowKeyPressed += new InputService.OnRightArrowKeyPressedHandler(this.InputManager_OnRightArrowKeyPressed);
		InputService.Instance.OnLeftArrowKeyPressed += new InputService.OnLeftArrowKeyPressedHandler(this.InputManager_OnLeftArrowKeyPressed);
		InputService.Instance.OnDownArrowKeyPressed += new InputService.OnDownArrowKeyPressedHandler(this.InputManager_OnDownArrowKeyPressed);
		InputService.Instance.OnBackspacePressed += new InputService.OnBackspacePressedHandler(this.Instance_OnBackspacePressed);
		InputService.Instance.OnEscapePressed += new InputService.OnEscapePressedHandler(this.InpServiceInstance_OnEscapePressed);
		InputService.Instance.OnEnterPressed += new InputService.OnEnterPressedHandler(this.InpServiceInstance_OnEnterPressed);
		InputService.Instance.OnLCtrlPressed += new InputService.OnLCtrlPressedHandler(this.InpServiceInstanceOnLCtrlPressed);
		InputService.Instance.OnAKeyPressed += new InputService.OnAKeyPressedHandler(this.InpServiceInstanceOnAKeyPressed);
		InputService.Instance.OnHKeyPressed += new InputService.OnHKeyPressedHandler(this.InpServiceInstanceOnHKeyPressed);
		InputService.Instance.OnScrollPositive += new InputService.OnScrollPositiveHandler(this.InpServiceInstanceOnScrollPositive);
		InputService.Instance.OnScrollNegative += new InputService.OnScrollNegativeHandler(this.InpServiceInstanceOnScrollNegative);
		InputService.Instance.OnScrollPressed += new InputService.OnScrollPressedHandler(this.InpServiceInstanceOnScrollPressed);
		InputService.Instance.OnSpacePressed += new InputService.OnSpacePressedHandler(this.InpServiceInstanceOnSpacePressed);
		InputService.Instance.OnLTriggerPressed += new InputService.OnLTriggerPressedHandler(this.InpServiceInstanceOnLTriggerPressed);
		InputService.Instance.OnRTriggerPressed += new InputService.OnRTriggerPressedHandler(this.InpServiceInstanceOnRTriggerPressed);
		InputService.Instance.OnTabPressed += new InputService.OnTabPressedHandler(this.InpServiceInstanceOnTabPressed);
	}

	/// <summary>
	/// Saves the current button for the next RegisterListeners. Delegate equality compares target
	/// and method, so these new delegate instances remove the subscriptions added earlier.
	/// </summary>
	public void UnregisterListeners()
	{
		if (this.currentButton)
		{
			this.prevButton = this.currentButton;
		}
		InputService.Instance.OnMouseButtonPressed -= new InputService.OnMouseButtonPressedHandler(this.InputManager_OnMouseButtonPressed);
		InputService.Instance.OnUpArrowKeyPressed -= new InputService.OnUpArrowKeyPressedHandler(this.InputManager_OnUpArrowKeyPressed);
		InputService.Instance.OnRightArrowKeyPressed -= new InputService.OnRightArrowKeyPressedHandler(this.InputManager_OnRightArrowKeyPressed);
		InputService.Instance.OnLeftArrowKeyPressed -= new InputService.OnLeftArrowKeyPressedHandler(this.InputManager_OnLeftArrowKeyPressed);
		InputService.Instance.OnDownArrowKeyPressed -= new InputService.OnDownArrowKeyPressedHandler(this.InputManager_OnDownArrowKeyPressed);
		InputService.Instance.OnBackspacePressed -= new InputService.OnBackspacePressedHandler(this.Instance_OnBackspacePressed);
		InputService.Instance.OnEscapePressed -= new InputService.OnEscapePressedHandler(this.InpServiceInstance_OnEscapePressed);
		InputService.Instance.OnEnterPressed -= new InputService.OnEnterPressedHandler(this.InpServiceInstance_OnEnterPressed);
		InputService.Instance.OnLCtrlPressed -= new InputService.OnLCtrlPressedHandler(this.InpServiceInstanceOnLCtrlPressed);
		InputService.Instance.OnAKeyPressed -= new InputService.OnAKeyPressedHandler(this.InpServiceInstanceOnAKeyPressed);
		InputService.Instance.OnHKeyPressed -= new InputService.OnHKeyPressedHandler(this.InpServiceInstanceOnHKeyPressed);
		InputService.Instance.OnScrollPositive -= new InputService.OnScrollPositiveHandler(this.InpServiceInstanceOnScrollPositive);
		InputService.Instance.OnScrollNegative -= new InputService.OnScrollNegativeHandler(this.InpServiceInstanceOnScrollNegative);
		InputService.Instance.OnScrollPressed -= new InputService.OnScrollPressedHandler(this.InpServiceInstanceOnScrollPressed);
		InputService.Instance.OnSpacePressed -= new InputService.OnSpacePressedHandler(this.InpServiceInstanceOnSpacePressed);
		InputService.Instance.OnLTriggerPressed -= new InputService.OnLTriggerPressedHandler(this.InpServiceInstanceOnLTriggerPressed);
		InputService.Instance.OnRTriggerPressed -= new InputService.OnRTriggerPressedHandler(this.InpServiceInstanceOnRTriggerPressed);
		InputService.Instance.OnTabPressed -= new InputService.OnTabPressedHandler(this.InpServiceInstanceOnTabPressed);
	}
}
