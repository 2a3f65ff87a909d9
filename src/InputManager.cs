using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Token: 0x0200062E RID: 1582
public class InputManager : MonoBehaviour
{
	// Token: 0x0400209F RID: 8351
	[HideInInspector]
	public GameObject currentButton;

	// Token: 0x040020A0 RID: 8352
	[HideInInspector]
	public GameObject prevButton;

	// Token: 0x040020A1 RID: 8353
	[SerializeField]
	public NavStartProfile navProfile;

	// Token: 0x040020A2 RID: 8354
	[SerializeField]
	public NavStartProfile backupNavProfile;

	// Token: 0x040020A3 RID: 8355
	private NavStartProfile origNavProfile;

	// Token: 0x040020A4 RID: 8356
	[Space]
	[SerializeField]
	public List<NavigatableButton> navButtons;

	// Token: 0x040020A5 RID: 8357
	private List<NavigatableButton> origNavButtons;

	// Token: 0x040020A6 RID: 8358
	private List<NavigatableButton> addedButtons;

	// Token: 0x040020A7 RID: 8359
	public int currentSection;

	// Token: 0x040020A8 RID: 8360
	private List<NavigatableButton> sortX;

	// Token: 0x040020A9 RID: 8361
	private List<NavigatableButton> sortY;

	// Token: 0x040020AA RID: 8362
	private List<HintObject> registeredEvents;

	// Token: 0x040020AB RID: 8363
	private UnityAction OnUpArrowKeyPressed;

	// Token: 0x040020AC RID: 8364
	private UnityAction OnRightArrowKeyPressed;

	// Token: 0x040020AD RID: 8365
	private UnityAction OnLeftArrowKeyPressed;

	// Token: 0x040020AE RID: 8366
	private UnityAction OnDownArrowKeyPressed;

	// Token: 0x040020AF RID: 8367
	private UnityAction OnBackspacePressed;

	// Token: 0x040020B0 RID: 8368
	private UnityAction OnEscapePressed;

	// Token: 0x040020B1 RID: 8369
	private UnityAction OnEnterPressed;

	// Token: 0x040020B2 RID: 8370
	private UnityAction OnLCtrlPressed;

	// Token: 0x040020B3 RID: 8371
	private UnityAction OnAKeyPressed;

	// Token: 0x040020B4 RID: 8372
	private UnityAction OnHKeyPressed;

	// Token: 0x040020B5 RID: 8373
	private UnityAction OnSpacePressed;

	// Token: 0x040020B6 RID: 8374
	private UnityAction OnMouseButtonPressed;

	// Token: 0x040020B7 RID: 8375
	private UnityAction OnScrollPositive;

	// Token: 0x040020B8 RID: 8376
	private UnityAction OnScrollNegative;

	// Token: 0x040020B9 RID: 8377
	private UnityAction OnScrollPressed;

	// Token: 0x040020BA RID: 8378
	private UnityAction OnLTriggerPressed;

	// Token: 0x040020BB RID: 8379
	private UnityAction OnRTriggerPressed;

	private UnityAction OnTabKeyPressed;

	// Token: 0x1700036B RID: 875
	public int LatestSection { get; private set; }

	// Token: 0x1700036C RID: 876
	public List<HintObject> RegisteredEvents
	{
		get
		{
			return this.registeredEvents;
		}
	}

	// Token: 0x1700036D RID: 877
	public bool CallEnterCallback { get; set; }

	// Token: 0x06002898 RID: 10392 RVA: 0x000F99C8 File Offset: 0x000F7BC8
	private void Awake()
	{
		if (this.navButtons == null)
		{
			this.navButtons = new List<NavigatableButton>();
		}
		this.addedButtons = new List<NavigatableButton>();
		this.origNavButtons = new List<NavigatableButton>(this.navButtons);
		this.registeredEvents = new List<HintObject>();
	}

	// Token: 0x06002899 RID: 10393 RVA: 0x000F9A08 File Offset: 0x000F7C08
	private void Start()
	{
		if (this.navProfile != null)
		{
			this.origNavProfile = new NavStartProfile(this.navProfile.m_SelectUp, this.navProfile.m_SelectDown, this.navProfile.m_SelectLeft, this.navProfile.m_SelectRight);
		}
	}

	// Token: 0x0600289A RID: 10394 RVA: 0x000F9A68 File Offset: 0x000F7C68
	public void Init(List<GameObject> buttonsToAdd = null, bool clearSelected = true)
	{
		if (this.navButtons.Count > 0 || !buttonsToAdd.IsNullOrEmpty<GameObject>())
		{
			int num = this.navButtons.Count;
			this.currentSection = 0;
			if (this.navProfile == null)
			{
				this.navProfile = new NavStartProfile();
			}
			this.origNavProfile = new NavStartProfile(this.navProfile.m_SelectUp, this.navProfile.m_SelectDown, this.navProfile.m_SelectLeft, this.navProfile.m_SelectRight);
			this.navButtons.RemoveAll((NavigatableButton x) => !x.buttonObj.activeInHierarchy || !x.buttonObj.GetComponent<Selectable>().enabled || !x.buttonObj.GetComponent<Selectable>().interactable);
			num = 0;
			while (num < this.navButtons.Count)
			{
				NavigatableButton value = this.navButtons[num];
				this.NormalizeNavButtons(ref value, num);
				this.navButtons[num] = value;
				num++;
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
							NavigatableButton item = this.CreateNavButton(0, num, component);
							Navigation navigation = component.navigation;
							item.objSelectDown.obj = navigation.selectOnDown;
							item.objSelectLeft.obj = navigation.selectOnLeft;
							item.objSelectRight.obj = navigation.selectOnRight;
							item.objSelectUp.obj = navigation.selectOnUp;
							this.navButtons.Add(item);
							this.addedButtons.Add(item);
							num++;
						}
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
			foreach (NavigatableButton navigatableButton2 in this.navButtons)
			{
				if (navigatableButton2.buttonObj.activeInHierarchy && navigatableButton2.buttonObj.GetComponent<SelectionHandler>() == null)
				{
					navigatableButton2.buttonObj.AddComponent<SelectionHandler>().Init(navigatableButton2, this.sortX, this.sortY);
				}
			}
		}
		InputService.Instance.Init(this, clearSelected);
		if (clearSelected)
		{
			EventSystem.current.SetSelectedGameObject(null);
		}
		if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
		{
			this.AssignControllerButtonNavigation();
		}
	}

	// Token: 0x06002A22 RID: 10786 RVA: 0x000F9E04 File Offset: 0x000F8004
	public void AddSection(List<GameObject> section)
	{
		if (!section.IsNullOrEmpty<GameObject>())
		{
			this.LatestSection++;
			int num = this.navButtons.Count - 1;
			foreach (GameObject gameObject in section)
			{
				if (gameObject.activeSelf)
				{
					Selectable component = gameObject.GetComponent<Selectable>();
					if (component.enabled && component.interactable)
					{
						NavigatableButton item = this.CreateNavButton(this.LatestSection, num, component);
						Navigation navigation = component.navigation;
						item.objSelectDown.obj = navigation.selectOnDown;
						item.objSelectLeft.obj = navigation.selectOnLeft;
						item.objSelectRight.obj = navigation.selectOnRight;
						item.objSelectUp.obj = navigation.selectOnUp;
						this.navButtons.Add(item);
						this.addedButtons.Add(item);
						num++;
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
			foreach (NavigatableButton navigatableButton2 in this.navButtons)
			{
				if (navigatableButton2.buttonObj.GetComponent<SelectionHandler>() == null)
				{
					navigatableButton2.buttonObj.AddComponent<SelectionHandler>().Init(navigatableButton2, this.sortX, this.sortY);
				}
			}
		}
	}

	// Token: 0x06002A23 RID: 10787 RVA: 0x000FA11C File Offset: 0x000F831C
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
		Debug.Log("Can't remove base section.");
	}

	// Token: 0x06002A24 RID: 10788 RVA: 0x000FA1C8 File Offset: 0x000F83C8
	public void RemoveSections()
	{
		foreach (NavigatableButton item in this.addedButtons)
		{
			this.navButtons.Remove(item);
		}
		this.currentSection = 0;
		this.LatestSection = 0;
	}

	// Token: 0x06002A25 RID: 10789 RVA: 0x000FA237 File Offset: 0x000F8437
	public bool IsInRootSection(int val = 0)
	{
		return val < 0 || this.currentSection <= val;
	}

	// Token: 0x06002A26 RID: 10790 RVA: 0x000FA248 File Offset: 0x000F8448
	public bool IsInLeafSection()
	{
		return this.currentSection == this.LatestSection;
	}

	// Token: 0x06002A27 RID: 10791 RVA: 0x000FA258 File Offset: 0x000F8458
	public void CleanNavButtons()
	{
		if (this.navButtons != null)
		{
			int num = this.navButtons.RemoveAll((NavigatableButton x) => x.buttonObj == null);
			if (num > 0)
			{
				Debug.LogWarning("Removed " + num + " null nav buttons");
			}
		}
	}
	public void DeInit(bool selectPrevButton = true)
	{
		this.CleanNavButtons();
		this.navProfile = this.origNavProfile;
		this.CallEnterCallback = false;
		for (int i = 0; i < this.navButtons.Count; i++)
		{
			if (this.navButtons[i] != null && this.navButtons[i].buttonObj.GetComponent<SelectionHandler>() != null)
			{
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
		this.navButtons = new List<NavigatableButton>(this.origNavButtons);
		InputService.Instance.DeInit(selectPrevButton);
	}

	// Token: 0x06002A29 RID: 10793 RVA: 0x000FA3A8 File Offset: 0x000F85A8
	public void AssignControllerButtonNavigation()
	{
		this.AssignFunctions(KBKeyTypes.OnUpArrowKeyPressed, new UnityAction(this.MoveUp), "");
		this.AssignFunctions(KBKeyTypes.OnDownArrowKeyPressed, new UnityAction(this.MoveDown), "");
		this.AssignFunctions(KBKeyTypes.OnLeftArrowKeyPressed, new UnityAction(this.MoveLeft), "");
		this.AssignFunctions(KBKeyTypes.OnRightArrowKeyPressed, new UnityAction(this.MoveRight), "");
	}

	// Token: 0x06002A2A RID: 10794 RVA: 0x000FA40A File Offset: 0x000F860A
	public void RemoveControllerButtonNavigation()
	{
		this.RemoveFunction(KBKeyTypes.OnUpArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnDownArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnLeftArrowKeyPressed);
		this.RemoveFunction(KBKeyTypes.OnRightArrowKeyPressed);
	}

	// Token: 0x06002A2B RID: 10795 RVA: 0x000FA42C File Offset: 0x000F862C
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

	// Token: 0x06002A2C RID: 10796 RVA: 0x000FA488 File Offset: 0x000F8688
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

	// Token: 0x06002A2D RID: 10797 RVA: 0x000FA4E4 File Offset: 0x000F86E4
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

	// Token: 0x06002A2E RID: 10798 RVA: 0x000FA540 File Offset: 0x000F8740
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

	// Token: 0x06002A2F RID: 10799 RVA: 0x000FA5A0 File Offset: 0x000F87A0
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
					toggle.isOn = !toggle.isOn;
				}

				return true;
			}
		}
		return false;
	}

	// Token: 0x06002A30 RID: 10800 RVA: 0x000FA618 File Offset: 0x000F8818
	private void InputManager_OnMouseButtonPressed()
	{
		if (this.OnMouseButtonPressed != null)
		{
			this.OnMouseButtonPressed();
		}
	}

	// Token: 0x06002A31 RID: 10801 RVA: 0x000FA630 File Offset: 0x000F8830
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

	// Token: 0x06002A32 RID: 10802 RVA: 0x000FA714 File Offset: 0x000F8914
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

	// Token: 0x06002A33 RID: 10803 RVA: 0x000FA7F8 File Offset: 0x000F89F8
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

	// Token: 0x06002A34 RID: 10804 RVA: 0x000FA8DC File Offset: 0x000F8ADC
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

	// Token: 0x06002A35 RID: 10805 RVA: 0x000FA9C0 File Offset: 0x000F8BC0
	private void SelectSelectable(GameObject toSelect)
	{
		NavigatableButton navigatableButton = this.navButtons.Find((NavigatableButton x) => x.buttonObj == toSelect);
		if (navigatableButton != null)
		{
			EventSystem.current.SetSelectedGameObject(navigatableButton.buttonObj);
		}
	}

	// Token: 0x06002A36 RID: 10806 RVA: 0x000FAA10 File Offset: 0x000F8C10
	private void Instance_OnBackspacePressed()
	{
		if (this.OnBackspacePressed != null)
		{
			this.OnBackspacePressed();
		}
	}

	// Token: 0x06002A37 RID: 10807 RVA: 0x000FAA28 File Offset: 0x000F8C28
	private void InpServiceInstanceOnSpacePressed()
	{
		if (this.OnSpacePressed != null)
		{
			this.OnSpacePressed();
		}
	}

	// Token: 0x06002A38 RID: 10808 RVA: 0x000FAA40 File Offset: 0x000F8C40
	private void InpServiceInstanceOnScrollPressed()
	{
		if (this.OnScrollPressed != null)
		{
			this.OnScrollPressed();
		}
	}

	// Token: 0x06002A39 RID: 10809 RVA: 0x000FAA58 File Offset: 0x000F8C58
	private void InpServiceInstanceOnScrollPositive()
	{
		if (this.OnScrollPositive != null)
		{
			this.OnScrollPositive();
		}
	}

	// Token: 0x06002A3A RID: 10810 RVA: 0x000FAA70 File Offset: 0x000F8C70
	private void InpServiceInstanceOnScrollNegative()
	{
		if (this.OnScrollNegative != null)
		{
			this.OnScrollNegative();
		}
	}

	// Token: 0x06002A3B RID: 10811 RVA: 0x000FAA88 File Offset: 0x000F8C88
	private void InpServiceInstanceOnLCtrlPressed()
	{
		if (this.OnLCtrlPressed != null)
		{
			this.OnLCtrlPressed();
		}
	}

	// Token: 0x06002A3C RID: 10812 RVA: 0x000FAAA0 File Offset: 0x000F8CA0
	private void InpServiceInstanceOnAKeyPressed()
	{
		if (this.OnAKeyPressed != null)
		{
			this.OnAKeyPressed();
		}
	}

	// Token: 0x06002A3D RID: 10813 RVA: 0x000FAAB8 File Offset: 0x000F8CB8
	private void InpServiceInstanceOnHKeyPressed()
	{
		if (this.OnHKeyPressed != null)
		{
			this.OnHKeyPressed();
		}
	}

	// Token: 0x06002A3E RID: 10814 RVA: 0x000FAAD0 File Offset: 0x000F8CD0
	private void InpServiceInstance_OnEscapePressed()
	{
		if (this.OnEscapePressed != null)
		{
			this.OnEscapePressed();
		}
	}

	// Token: 0x06002A3F RID: 10815 RVA: 0x000FAAE8 File Offset: 0x000F8CE8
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

	// Token: 0x06002A40 RID: 10816 RVA: 0x000FAB7A File Offset: 0x000F8D7A
	private void InpServiceInstanceOnLTriggerPressed()
	{
		if (this.OnLTriggerPressed != null)
		{
			this.OnLTriggerPressed();
		}
	}

	// Token: 0x06002A41 RID: 10817 RVA: 0x000FAB92 File Offset: 0x000F8D92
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

	// Token: 0x06002A42 RID: 10818 RVA: 0x000FABAC File Offset: 0x000F8DAC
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
		this.currentSection--;
	}

	// Token: 0x06002A43 RID: 10819 RVA: 0x000FAC8C File Offset: 0x000F8E8C
	public void SectionDown()
	{
		this.currentSection--;
		List<NavigatableButton> list = this.navButtons.FindAll((NavigatableButton x) => x.sectionId == this.currentSection);
		if (this.currentSection == 0)
		{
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

	// Token: 0x06002A44 RID: 10820 RVA: 0x000FADB4 File Offset: 0x000F8FB4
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

	// Token: 0x06002A45 RID: 10821 RVA: 0x000FAEC8 File Offset: 0x000F90C8
	private void NormalizeNavButtons(ref NavigatableButton btn, int id)
	{
		btn.buttonId = id;
		btn.inpManager = this;
		this.SetNavButtonSound(ref btn);
	}

	// Token: 0x06002A46 RID: 10822 RVA: 0x000FAEE0 File Offset: 0x000F90E0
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

	// Token: 0x06002A4A RID: 10826 RVA: 0x000FB0D8 File Offset: 0x000F92D8
	public void DisableButtons()
	{
		foreach (NavigatableButton navigatableButton in this.navButtons)
		{
			navigatableButton.buttonObj.GetComponent<SelectionHandler>().ChangeNavMode(UnityEngine.UI.Navigation.Mode.None);
		}
	}

	// Token: 0x06002A4B RID: 10827 RVA: 0x000FB134 File Offset: 0x000F9334
	public void EnableButtons()
	{
		foreach (NavigatableButton navigatableButton in this.navButtons)
		{
			navigatableButton.buttonObj.GetComponent<SelectionHandler>().ChangeNavMode(UnityEngine.UI.Navigation.Mode.Explicit);
		}
	}

	// Token: 0x06002A4C RID: 10828 RVA: 0x000FB190 File Offset: 0x000F9390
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
		if (this.registeredEvents.Find((HintObject x) => x.keyType == type) == null)
		{
			this.registeredEvents.Add(new HintObject(type, localizationKey));
		}
	}

	// Token: 0x06002A4D RID: 10829 RVA: 0x000FB350 File Offset: 0x000F9550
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

	// Token: 0x06002A4E RID: 10830 RVA: 0x000FB604 File Offset: 0x000F9804
	private IEnumerator RegisterSubmitDelay(UnityAction function)
	{
		yield return new WaitForEndOfFrame();
		this.OnEnterPressed = function;
		yield break;
	}

	// Token: 0x06002A4F RID: 10831 RVA: 0x000FB61C File Offset: 0x000F981C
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

	// Token: 0x06002A50 RID: 10832 RVA: 0x000FB93C File Offset: 0x000F9B3C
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
