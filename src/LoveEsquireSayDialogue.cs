/*
 * Extends the Fungus SayDialog with two name panels: one carrying a heart for speakers mapped in
 * the Girls list, and a normal panel for everyone else. Inside the VN flow it hides when
 * TransitionHandler's fade-out starts and shows when fade-in is done; outside it, it watches
 * spawned options popups instead. Typing speed and punctuation pauses come from PlayerPrefs
 * through GetSaySettings, which is read on enable and again after options are saved. HideUI and
 * ShowUI are ignored while a transition runs in the scene named "vnScene".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;
using System;

/// <summary>
/// One inspector entry linking a Fungus Character to its Girls value. Lookups in both directions
/// scan the list and take the first match.
/// </summary>
[System.Serializable]
public class AssignedCharacterObj
{
	public string name;
	public Character girlChara;
	public Girls girlID;
}

public class LoveEsquireSayDialogue : SayDialog
{
	[SerializeField]
	protected GameObject WaifuNamePanel;  //contains heart

	[SerializeField]
	protected Text waifuNameText;

	[SerializeField]
	protected GameObject NormalNamePanel;

	public GameObject autoNextIndicator;

	[SerializeField]
	private List<AssignedCharacterObj> Girls;

	//for test
	private int TextSpeed = 60;
	private bool WillPauseAtPunctuations = true;
	public string charaSubbedName = "";

	[SerializeField]
	protected GameObject _buttonsPanel;

	private Writer dialogueWriter;

	protected override void OnEnable()
	{
		base.OnEnable();

		GetSaySettings();
		// A live VNManager selects the transition subscriptions. Otherwise the popup service is
		// used, so settings saved in an options popup still reach this dialog.
		if (VNManager.Instance != null)  //script harus doubly dipake karena di eventnya ga ada story jadi yg kena cuma gratsalyanan
		{
			if (TransitionHandler.Instance != null)
			{
				TransitionHandler.Instance.OnFadeOutStart += Instance_OnFadeOutStart;
				TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
			}
		}
		else if (PopupService.Instance != null)
		{
			PopupService.Instance.OnPopupSpawn += Instance_OnPopupSpawn;
		}
	}

	private void Instance_OnPopupSpawn(MonoBehaviour popup)
	{
		if (popup is OptionsController)
		{
			// Each spawned OptionsController gets its own listener, which reruns GetSaySettings
			// when settings are saved.
			OptionsController newOpt = popup as OptionsController;
			if (newOpt != null)
			{
				newOpt.OnSettingsSaved.AddListener(M_Instance_OnSettingsSaved);
			}
		}
	}
 
	protected virtual void OnDisable()
	{
		// Both are let go whatever was taken, as the VN manager may already be gone when the scene unloads.
		if (TransitionHandler.Instance != null)
		{
			TransitionHandler.Instance.OnFadeOutStart -= Instance_OnFadeOutStart;
			TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
		}
		if (PopupService.Instance != null)
		{
			PopupService.Instance.OnPopupSpawn -= Instance_OnPopupSpawn;
		}
	}

	private void M_Instance_OnSettingsSaved()
	{
		GetSaySettings();
	}

	protected override void HideUI()
	{
		//only do when its not transitioning or when not in the vn scene
		if (!TransitionHandler.Instance.Transitioning ||
			SceneService.Instance.CurrentScene != "vnScene")
		{
			// During a transition in "vnScene" the call is dropped entirely. Fade-out start still
			// hides because FadeOut raises OnFadeOutStart before it sets Transitioning. Fade-in
			// done still shows because FadeIn clears Transitioning before raising that event.
			base.HideUI();

			if (WaifuNamePanel != null && WaifuNamePanel.activeInHierarchy)
				WaifuNamePanel.GetComponent<WaifuNamePanelScript>().setHeartActive(false);
		}
	}

	protected override void ShowUI()
	{
		//only do when its not transitioning or when not in the vn scene
		if (!TransitionHandler.Instance.Transitioning ||
			SceneService.Instance.CurrentScene != "vnScene")
		{
			base.ShowUI();

			if (WaifuNamePanel.activeInHierarchy)
				WaifuNamePanel.GetComponent<WaifuNamePanelScript>().setHeartActive(true);
		}
	}

	public void PublicShowUI()
	{
		ShowUI();
	}

	public void PublicHideUI()
	{
		HideUI();
	}

	protected void Instance_OnFadeOutStart()
	{
		// Text and name are blanked before hiding, so the following ShowUI does not bring back the
		// previous line.
		storyText.text = "";
		SetName(nameText, "", Color.white);
		HideUI();
	}

	protected void Instance_OnFadeInDone()
	{
		ShowUI();
	}

	public float UIAlpha
	{
		get
		{
			return targetAlpha;
		}
		set
		{
			targetAlpha = value;
		}
	}

	public override void SetCharacterName(string name, Color color)
	{
		// speakingCharacter must already be set, for example through SetSpeakingCharacter. A
		// character absent from Girls maps to NOTGIRL and uses the normal panel.
		Girls grillEnum = CharacterToEnum(speakingCharacter);
		if (grillEnum != global::Girls.NOTGIRL)
		{
			WaifuNamePanel.SetActive(true);
			NormalNamePanel.SetActive(false);
			WaifuNamePanel.GetComponent<WaifuNamePanelScript>().InitializeHeart(grillEnum, false);
			SetName(waifuNameText, name, color);
		}
		else
		{
			WaifuNamePanel.SetActive(false);
			NormalNamePanel.SetActive(true);
			SetName(nameText, name, color);
		}
	}

	public void IncreaseHeart(Girls girl)
	{
		WaifuNamePanel.GetComponent<WaifuNamePanelScript>().DoIncreaseAnimate(girl);
	}

	public void ArcUpHeart(Girls girl)
	{
		WaifuNamePanel.GetComponent<WaifuNamePanelScript>().DoArcUpAnimate(girl);
	}

	protected void SetName(Text txtPanel, string name, Color color)
	{
		string formatedName;
		formatedName = stringSubstituter.SubstituteStrings(name);

		txtPanel.text = formatedName;
		txtPanel.color = color;
		// Visibility set here is overwritten by the space check below. An empty or all-space name
		// such as "   " hides the panel's parent, and any other name shows it; the substituted
		// name is also kept in charaSubbedName.
		txtPanel.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(formatedName));

		//check if only space
		if (formatedName.Replace(" ", "").Length == 0)
		{
			txtPanel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			txtPanel.transform.parent.gameObject.SetActive(true);
		}

		charaSubbedName = formatedName;
	}

	protected Girls CharacterToEnum(Character chara)
	{
		foreach (AssignedCharacterObj girl in Girls)
		{
			if (girl.girlChara == chara)
				return girl.girlID;
		}

		return global::Girls.NOTGIRL;
	}

	public Character EnumToCharacter(Girls girl)
	{
		foreach (AssignedCharacterObj girlID in Girls)
		{
			if (girlID.girlID == girl)
				return girlID.girlChara;
		}

		return null;
	}

	/// <summary>
	/// Set girl character, if cant find, use GiftGiver aka the bottom left name panel's name
	/// </summary>
	/// <param name="charaToSpeak"></param>
	public void SetSpeakingCharacter(Character charaToSpeak)
	{
		if (charaToSpeak == null)
		{
			// A null speaker is replaced with whatever the converter returns for this key.
			charaToSpeak = BELRENEXCommandConverter.GetCharacter(""); //The giftgiver char
		}

		speakingCharacter = charaToSpeak;
	}

	public void SetSpeakingCharacter(Girls girl)
	{
		// A girl missing from the list leaves speakingCharacter null, unlike the Character
		// overload, which substitutes a fallback.
		speakingCharacter = EnumToCharacter(girl);
	}

	protected float GetAffectionFloat(Girls grill)
	{
		float girlAffection = 0f;
		if (GirlsController.Instance != null)
		{
			DataContainerBase<GirlsDataContainer>.Instance.GetGirl(grill);
		}

		return girlAffection;
	}

	public void GetSaySettings()
	{
		// The stored speed is scaled by VNManager.TEXT_SPEED_MULTIPLIER and truncated by the int
		// cast, so a product of 37.8 becomes 37. A StylizedTransition value of 1 enables
		// punctuation pauses; any other value, including the 0 returned for a missing key,
		// disables them.
		TextSpeed = (int)(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed") * VNManager.TEXT_SPEED_MULTIPLIER);
		WillPauseAtPunctuations = (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "StylizedTransition")) == 1 ? true : false;

		if (dialogueWriter == null)
		{
			// The Writer is looked up once and cached. If none exists, the settings are only kept
			// in the fields.
			dialogueWriter = GetComponent<Writer>();
		}

		if (dialogueWriter != null)
		{
			dialogueWriter.PunctuationPause = WillPauseAtPunctuations == true ? VNManager.PUNCTUATION_PAUSE_TIME : 0f;
		}
	}

	public void SetButtonsPanelActive(bool status)
	{
		_buttonsPanel.SetActive(status);
	}
}
