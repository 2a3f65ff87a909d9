/*
 * Binds dialogue hotkeys to VN actions. AssignKB registers the handlers on the say dialog's
 * InputManager, and each handler checks the VN manager's state before acting. ShowUI reveals a
 * hidden dialogue UI and reports whether it did: next-line and hide presses then only bring the UI
 * back, while skip, auto and backlog show it and still act.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;
using Fungus;
using UnityEngine.EventSystems;

public class VNMenuUIScript : MonoBehaviour 
{
	private VNManager _vnManager;
	/// <summary>
	/// Fetches VNManager.Instance on first use and caches it once found.
	/// </summary>
	private VNManager vnManager
	{
		get{

			if (_vnManager == null)
				_vnManager = VNManager.Instance;

			return _vnManager;
		}
	}
	private LoveEsquireSayDialogue LESayDialogue;
	private bool mMouseTrigg = false;

	//assigning keyboard hotkey events to menu buttons

	public InputManager AssignKB(List<GameObject> buttonPass = null)
	{
		if (_vnManager == null)
			_vnManager = VNManager.Instance;

		InputManager im;

		im = vnManager.DefaultSayDialog.GetComponentInChildren<InputManager> ();
		im.AssignFunctions (KBKeyTypes.OnLCtrlPressed, OnSelectSkip, "hintSkipScene");
		im.AssignFunctions (KBKeyTypes.OnAKeyPressed, OnSelectAuto, "hintAutoScene");
		im.AssignFunctions (KBKeyTypes.OnMouseButtonPressed, OnSelectMouse, "");
		im.AssignFunctions (KBKeyTypes.OnSpacePressed, OnSelectNextText, "");
		im.AssignFunctions (KBKeyTypes.OnScrollPressed, OnSelectHideUI, "");
		// With controller input the backlog has its own button; otherwise the cancel key opens it.
		KBKeyTypes bklogKey = ((GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER) ? KBKeyTypes.OnBacklogControllerButton : KBKeyTypes.OnCancelPressed);
        im.AssignFunctions(bklogKey, OnSelectBacklog, "hintOpenBacklog");
		return im;
	}

	void Start()
	{
		//Cache
		if(vnManager != null)
			LESayDialogue = vnManager.DefaultSayDialog.GetComponent<LoveEsquireSayDialogue> ();
	}

	void OnSelectSkip()
	{
		// Skip is ignored while already skipping or when the VN isn't running; otherwise the skip
		// button's own onClick runs, so the key and the button share one path.
		if (VNManager.Instance.IsSkipping == false && VNManager.Instance.VN_Status == VN_STATUSES.RUNNING) {
			ShowUI ();
			((ExtraSayDialogueUIHandler)vnManager.DefaultSayDialog.GetComponent<ExtraSayDialogueUIHandler> ()).skipButton.onClick.Invoke ();
		}
	}
		
	void OnSelectAuto()
	{
		if (VNManager.Instance.VN_Status == VN_STATUSES.RUNNING) {
			ShowUI ();
			VNManager.Instance.ToggleAutoNext ();
		}
	}

	public void OnSelectBacklog()
	{
		if (VNManager.Instance.VN_Status == VN_STATUSES.RUNNING) {
			StopAuto ();
			ShowUI ();
			BacklogManager.Instance.OpenBacklog ();
		}
	}

	void OnSelectMouse()
	{
		// OnSelectHideUI sets mMouseTrigg, so the first mouse press after a scroll press only
		// clears the flag instead of showing the UI.
		if(!mMouseTrigg)
			ShowUI ();
		else
			mMouseTrigg = false;
		
	}
		
	void OnSelectNextText()
	{
		PopupClass popup = null;

		if (BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Count > 0) {
			popup = BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Peek ();
		}

		// Advancing is allowed only when no popup is open or when the top popup carries
		// FocusObjectCanvasScript.
		FocusObjectCanvasScript focuspop = null;
		if (popup != null && popup.gameObject != null) {
			focuspop = popup.gameObject.GetComponent<FocusObjectCanvasScript> ();
		}

		//completes 1 line and proceeds with command index (Sentence)

		if (BELRENEXSingletonBase<PopupService>.Instance.CheckIfHasPopup() == false || focuspop != null) {
			StopAuto ();
			// Clears the EventSystem selection before advancing; if the UI was hidden, this press
			// only shows it and SetNextLineFlag is not called.
			EventSystem.current.SetSelectedGameObject (null);
			if (ShowUI () == false)
				vnManager.DefaultSayDialog.GetComponent<DialogInput>().SetNextLineFlag();
		}
	}

	void OnSelectHideUI()
	{
        StopAuto ();
		mMouseTrigg = true;
		// Scroll toggles the UI: a hidden UI is shown again, and a visible one is hidden with its
		// CanvasGroup passed to CanvasFadeIn with 0, against the 1 used in ShowUI.
		if (ShowUI () == false) {
			LESayDialogue.PublicHideUI ();
			CanvasGroup cg = GetComponent<CanvasGroup>();
			ObriTroUtilities.CanvasFadeIn (ref cg, 0f);
		}
	}

	public void StopAuto()
	{
		//cancels auto if it is true

        if (vnManager.IsAutoMode == true)
        {
            // Auto is switched off through the say dialog's toggle handler, not on the manager
            // directly.
            vnManager.DefaultSayDialog.GetComponent<ExtraSayDialogueUIHandler>().ChangeAutoToggleState(false);
        }
	}

	bool ShowUI()
	{
		if (LESayDialogue.isUIHidden) {
			LESayDialogue.PublicShowUI ();
			CanvasGroup cg = GetComponent<CanvasGroup>();
			ObriTroUtilities.CanvasFadeIn (ref cg, 1f);
			return true;
		}

		return false;
	}
}
