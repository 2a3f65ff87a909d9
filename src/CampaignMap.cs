/*
 * Runs the campaign stage-select map. Start loads stage and dialogue data and parks the map
 * off-screen. Init, which Start calls only in debug mode, reads cleared-stage progress, styles and
 * wires each node button, and then has the companion greet the player with yes and no choices. Yes
 * slides the map in, while No or the home button play a reply and run the exit callback. Picking a
 * node asks for confirmation, after which StartStage fills the shared campaign container with both
 * player units and the chosen stage and loads the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class CampaignMap : MonoBehaviour
{
	[SerializeField]
	private List<Button> m_NodeButtons = new List<Button>();
	[SerializeField]
	private Dictionary<int, CampaignStage> m_StageDatas = new Dictionary<int, CampaignStage>();
	[SerializeField]
	private Dictionary<int, DialogueData> m_DialogueDatas = new Dictionary<int, DialogueData>();

	public bool debugMode;
	public bool debugMobs;

	[SerializeField]
	private Button m_HomeButton;
	[SerializeField]
	private DialogueData m_specialDialogues;
	[SerializeField]
	private StageInfoController m_StageInfoController;
	
	/// <summary>
	/// Number of stages the player has cleared, so the node button at this zero-based index is the
	/// next playable one.
	/// </summary>
	private int clearedStages;
	/// <summary>
	/// One-based node number from the button listeners, used directly as the key into the stage and
	/// dialogue dictionaries.
	/// </summary>
	private int selectedStage;
	
	[SerializeField]
	private Transform m_SplitCharacterHolder;
	[SerializeField]
	private CanvasGroup m_CanpaignMapCanvasGroup;
	[SerializeField]
	private GameObject m_Map;
	[SerializeField]
	private Image m_BlockingMaskImage;
	[SerializeField]
	private GameObject characterObject;
	private SplitCharacter currentCharacter;

	[Space]
	[SerializeField]
	private Sprite m_NodeClearedNormalSprite;
	[SerializeField]
	private Sprite m_NodeClearedHighlightedSprite;

	[Space]
	[SerializeField]
	private Sprite m_NodeUnclearedNormalSprite;
	[SerializeField]
	private Sprite m_NodeUnclearedHighlightedSprite;

	[Space]
	[SerializeField]
	private Sprite m_NodeLockedNormalSprite;
	[SerializeField]
	private Sprite m_NodeLockedHighlightedSprite;

	[SerializeField]
	private InputManager m_InputManager;
	/// <summary>
	/// Invoked when the player leaves the map, either through the No choice or by returning home.
	/// </summary>
	private UnityEngine.Events.UnityAction m_OnExitCallback;
	
	/// <summary>
	/// Set in Start when the visual-novel flag is false, and makes StartStage launch stage 0
	/// instead of the selected one.
	/// </summary>
	public bool isTutorial;

	void Start()
	{
		mapRectTransform = m_Map.GetComponent<RectTransform>();
		
		positionIn = mapRectTransform.anchoredPosition;
		// The off-screen position is 2100 units below the layout position. SlideTransition lerps
		// between these two points, so Start must run before any slide.
		positionOut = mapRectTransform.anchoredPosition + new Vector2(0, -2100);

		mapRectTransform.anchoredPosition = positionOut;
		
		var canvas = GetComponent<Canvas>();
		canvas.worldCamera = PopupService.Instance.mainCamera;
		canvas.sortingOrder = 99;

		if(debugMode)
		{
			GameLoader.Instance.InitializeCampaignMapDataParser();
			PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel", 0);
			Application.runInBackground = true;

			SqlText.Instance.Init();
		}

		// Indices 0 to 15 inclusive are queried, and stage 0 is the one StartStage uses for the
		// tutorial.
		for (int i = 0; i <= 15; i++)
		{
			var stage = GameLoader.Instance.CampaignMapDataParser.LoadCampaignStage(i);
			var dialogue = GameLoader.Instance.CampaignMapDataParser.LoadCampaignNodeDialogue(i);

			if (stage != null)
			{
				m_StageDatas.Add(i, stage);
			}

			m_DialogueDatas.Add(i, dialogue);
		}

		m_specialDialogues = GameLoader.Instance.CampaignMapDataParser.LoadCampaignSpecialDialogues();

		if(debugMode)
		{
			if(strInputField != null)
			{
				strInputField.text = m_DebugStr.ToString();
			}
			if(intInputField != null)
			{
				intInputField.text = m_DebugInt.ToString();
			}
			if(chaInputField != null)
			{
				chaInputField.text = m_DebugCha.ToString();
			}
			
			// Outside debug mode Init is not called here, so the owner must call it to wire the
			// buttons and show the greeting.
			Init();
			
			StartCoroutine(SlideTransition(true, () =>
			{
				SetControlActive(true);
			}));

			TransitionHandler.Instance.FadeInScene(false);
		}
		else
		{
			if (!VNDataManager.Instance.GetBool("campafter"))
				isTutorial = true;
		}
	}

	public void Init(UnityEngine.Events.UnityAction onExitCallback = null)
	{
		InitializeTalkData();

		m_OnExitCallback = onExitCallback;

		if (GameUtility.GetGamePlayer() != null)
		{
			clearedStages = GameUtility.GetGamePlayer().CampaignClearedStages;
		}

		// Clamps a negative saved count to zero so the button comparisons below start from a valid
		// baseline.
		if (clearedStages < 0)
		{
			clearedStages = 0;
		}

		if(debugMode)
		{
			// Debug mode unlocks button i-1 for every i from 1 to Count-1 of the stage dictionary,
			// whatever the progress, and labels each button with its number.
			for (int i = 1; i < m_StageDatas.Count; i++)
			{
				m_NodeButtons[i - 1].interactable = true;
				m_NodeButtons[i - 1].targetGraphic.GetComponent<Image>().sprite = m_NodeUnclearedNormalSprite;

				SpriteState spriteState = new SpriteState();
				spriteState.highlightedSprite = m_NodeUnclearedHighlightedSprite;
				spriteState.pressedSprite = m_NodeUnclearedHighlightedSprite;
				spriteState.selectedSprite = m_NodeUnclearedHighlightedSprite;
				m_NodeButtons[i - 1].spriteState = spriteState;

				// Copying the loop variable gives each listener its own stage number, because a C#
				// for-loop variable is shared across iterations.
				int stageIndex = i;
				m_NodeButtons[i - 1].onClick.AddListener(() => { SelectStage(stageIndex); });
				
				Debug.Log(m_NodeButtons[i - 1].gameObject.name);
				
				var text = m_NodeButtons[i - 1].GetComponentInChildren<Text>(true);
				text.text = i.ToString();
				text.gameObject.SetActive(true);
			}
		}
		else
		{
			for (int i = 1; i <= m_NodeButtons.Count; i++)
			{
				var text = m_NodeButtons[i - 1].GetComponentInChildren<Text>(true);
				text.text = i.ToString();
				text.gameObject.SetActive(false);

				// For example, with clearedStages 3, buttons 0 to 2 show as cleared, button 3
				// (stage 4) is the open uncleared node, and buttons 4 onward are locked.
				if (i - 1 == clearedStages)
				{
					m_NodeButtons[i - 1].interactable = true;
					m_NodeButtons[i - 1].targetGraphic.GetComponent<Image>().sprite = m_NodeUnclearedNormalSprite;

					SpriteState spriteState = new SpriteState();
					spriteState.highlightedSprite = m_NodeUnclearedHighlightedSprite;
					spriteState.pressedSprite = m_NodeUnclearedHighlightedSprite;
					spriteState.selectedSprite = m_NodeUnclearedHighlightedSprite;
					m_NodeButtons[i - 1].spriteState = spriteState;

					int stageIndex = i;
					m_NodeButtons[i - 1].onClick.AddListener(() => { SelectStage(stageIndex); });

					text.gameObject.SetActive(true);
				}
				else if (i - 1 < clearedStages)
				{
					// Cleared nodes stay clickable only once 15 or more stages are cleared.
					if (clearedStages >= 15)
					{
						m_NodeButtons[i - 1].interactable = true;
					}
					else
					{
						m_NodeButtons[i - 1].interactable = false;
					}

					m_NodeButtons[i - 1].targetGraphic.GetComponent<Image>().sprite = m_NodeClearedNormalSprite;

					SpriteState spriteState = new SpriteState();
					spriteState.highlightedSprite = m_NodeClearedHighlightedSprite;
					spriteState.pressedSprite = m_NodeClearedHighlightedSprite;
					spriteState.selectedSprite = m_NodeClearedHighlightedSprite;
					m_NodeButtons[i - 1].spriteState = spriteState;

					int stageIndex = i;
					m_NodeButtons[i - 1].onClick.AddListener(() => { SelectStage(stageIndex); });

					text.gameObject.SetActive(true);
				}
				else
				{
					m_NodeButtons[i - 1].interactable = false;
					m_NodeButtons[i - 1].targetGraphic.GetComponent<Image>().sprite = m_NodeLockedNormalSprite;
					// Locked nodes get no transition, so the locked sprite does not change on
					// hover or press.
					m_NodeButtons[i - 1].transition = Selectable.Transition.None;
					text.gameObject.SetActive(false);
				}
			}
		}

		m_HomeButton.onClick.AddListener(OnExitCampaign);

		if(!debugMode)
		{
			// Picks a random greeting. When the group is missing or empty, the localized default
			// line, voice clip and smile expression are used instead.
			var greetingTalks = talkData != null ? talkData.GetGroup("greeting") : null;
			CampaignMapTalk chosenTalk = null;
			
			int randomIndex = -1;
			if (greetingTalks != null && greetingTalks.campaignMapTalks.Count > 0)
				randomIndex = UnityEngine.Random.Range(0, greetingTalks.campaignMapTalks.Count);

			if (randomIndex >= 0)
				chosenTalk = greetingTalks.campaignMapTalks[randomIndex];

			currentCharacter = Instantiate(characterObject, m_SplitCharacterHolder, false).GetComponent<SplitCharacter>();
			currentCharacter.transform.localPosition = Vector3.zero;

			string sayText = LocalizationService.Instance.GetLocalizedText("rakeHoulsText");
			string vaFile = "VA_Hugh_HeyKiddo_2";
			string expression = "smile";

			if (chosenTalk != null)
			{
				sayText = chosenTalk.text;
				// Only a chosen talk has its text replaced in non-default languages, looked up by
				// its voice file name.
				if (!SqlText.Instance.isGameDefaultLanguage)
					sayText = LocalizationService.Instance.GetLocalizedVNText(chosenTalk.vaFile);
				vaFile = chosenTalk.vaFile;
				expression = chosenTalk.characterExpression;
			}

			currentCharacter.SetExpressionConfig(expression);
			currentCharacter.SetBody(0);

			if (TownController.Instance.townSayDialogue.gameObject.activeSelf)
				TownController.Instance.townSayDialogue.TownHideUI();

				TownController.Instance.townSayDialogue.SetActive(true);
				TownController.Instance.townSayDialogue.SetLeaveButton(false);
				TownController.Instance.townSayDialogue.TownShowUI();
				TownController.Instance.townSayDialogue.SetNextMaskActive(true);
				TownController.Instance.townSayDialogue.SetCharacter(currentCharacter);
				// Once the line finishes, the companion offers two choices that lead to OnYesClick
				// and OnNoClick.
				TownController.Instance.townSayDialogue.Say(sayText, true, true, false, true, null, vaFile, () =>
				{
					TownController.Instance.townSayDialogue.SetNextMaskActive(false);
					TownController.Instance.townSayDialogue.AddNewChoice(LocalizationService.Instance.GetLocalizedText("letsGoText"), () =>
					{
						OnYesClick();
					});
					TownController.Instance.townSayDialogue.AddNewChoice(LocalizationService.Instance.GetLocalizedText("holdSecText"), () =>
					{
						OnNoClick();
					});
					TownController.Instance.townSayDialogue.SetChoicesPanelActive(true);
				}, 60);

			// The map stays invisible until a slide transition raises its alpha.
			m_CanpaignMapCanvasGroup.alpha = 0;
		}
		
		PlayerDataContainer playerDataContainer = PlayerDataContainer.Instance;
	}
	void Update()
	{
		if(debugMode)
		{
			if(rInputField != null)
			{
				int.TryParse(rInputField.text, out r);
			}
			if(gInputField != null)
			{
				int.TryParse(gInputField.text, out g);
			}
			if(bInputField != null)
			{
				int.TryParse(bInputField.text, out b);
			}

			// TryParse leaves 0 for unparsable text, and the clamp keeps each channel within
			// 0–255, so typing 300 gives 255. The preview shows the color that StartStage will
			// store.
			r = Mathf.Clamp(r, 0, 255);
			g = Mathf.Clamp(g, 0, 255);
			b = Mathf.Clamp(b, 0, 255);

			previewImage.color = new Color(r / 255f, g / 255f, b / 255f);
		}
	}

	/// <summary>
	/// Shows or hides the blocking mask. When enabling, it also rebinds the input manager so that
	/// Escape calls OnReturnHome.
	/// </summary>
	private void SetControlActive(bool isActive)
	{
		if(isActive)
		{
			m_BlockingMaskImage.gameObject.SetActive(false);

			if (m_InputManager != null)
			{
				m_InputManager.Init(null, true);
				m_InputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnReturnHome, "closeText");
			}
		}
		else
		{
			m_BlockingMaskImage.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sets the starting alpha and then changes it by the frame's delta time each frame, so a full
	/// fade takes about one second before the callback runs.
	/// </summary>
	private IEnumerator Fade(bool isFadeIn, UnityEngine.Events.UnityAction callback = null)
	{
		if (isFadeIn)
		{
			m_CanpaignMapCanvasGroup.alpha = 0;
		}
		else
		{
			m_CanpaignMapCanvasGroup.alpha = 1;
		}

		m_CanpaignMapCanvasGroup.gameObject.SetActive(true);

		while (true)
		{
			if (isFadeIn)
			{
				m_CanpaignMapCanvasGroup.alpha += Time.deltaTime;

				if (m_CanpaignMapCanvasGroup.alpha >= 1)
					break;
			}
			else
			{
				m_CanpaignMapCanvasGroup.alpha -= Time.deltaTime;
				
				if (m_CanpaignMapCanvasGroup.alpha <= 0)
					break;
			}
			
			yield return null;
		}

		if (callback != null)
			callback();
	}
	/// <summary>
	/// Moves the map between its off-screen and layout positions over one second with a quadratic
	/// ease-in-out, shifting canvas alpha by delta time each frame, and then runs the callback.
	/// </summary>
	private IEnumerator SlideTransition(bool slideIn, UnityEngine.Events.UnityAction callback = null)
	{
		RectTransform mapRectTransform = m_Map.GetComponent<RectTransform>();
		if(slideIn)
		{
			mapRectTransform.anchoredPosition = positionOut;
		}
		else
		{
			mapRectTransform.anchoredPosition = positionIn;
		}

		// One frame passes with the map at its start position before the map is activated and
		// animated.
		yield return null;

		m_Map.gameObject.SetActive(true);
		
		float currentTime = 0.0f;
		float t = 0.0f;
		float totalTime = 1.0f;

		float c = 1.0f;
		float b = 0.0f;
		float d = totalTime;

		float value = 0.0f;

		while (true)
		{
			currentTime += Time.deltaTime;

			t = currentTime;
			// t is elapsed time divided by half the duration, so the first half accelerates and
			// the second half decelerates. At 0.25 s the value is 0.125, at 0.75 s it is 0.875,
			// and at 1 s it reaches 1.
			t /= d / 2.0f;
			if (t < 1.0f)
			{
				value = (c / 2.0f * t * t + b);
			}
			else
			{
				t--;
				value = (-c / 2.0f * (t * (t - 2.0f) - 1.0f) + b);
			}

			if (slideIn)
			{
				m_CanpaignMapCanvasGroup.alpha += Time.deltaTime;
				mapRectTransform.anchoredPosition = Vector3.Lerp(positionOut, positionIn, value);
				
				if (currentTime >= totalTime)
					break;
			}
			else
			{
				m_CanpaignMapCanvasGroup.alpha -= Time.deltaTime;
				mapRectTransform.anchoredPosition = Vector3.Lerp(positionIn, positionOut, value);

				if (currentTime >= totalTime)
					break;
			}
						
			yield return null;
		}

		if (callback != null)
			callback();
	}
	
	int r;
	int g;
	int b;

	public int m_DebugStr;
	public int m_DebugInt;
	public int m_DebugCha;

	public InputField strInputField;
	public InputField intInputField;
	public InputField chaInputField;

	public Image previewImage;
	public Toggle colorBGToggle;

	public InputField rInputField;
	public InputField gInputField;
	public InputField bInputField;

	Vector3 positionIn;
    Vector3 positionOut;
	
	RectTransform mapRectTransform;
	CampaignMapTalkData talkData;

	#region ButtonMethods
	/// <summary>
	/// Plays a random yes_response line, or the default one. It then hides the dialogue and
	/// companion and blocks input while the map slides in. Finally it enables controls and focuses
	/// the next uncleared node.
	/// </summary>
	private void OnYesClick()
    {
		var group = talkData != null ? talkData.GetGroup("yes_response") : null;
		CampaignMapTalk chosenTalk = null;

		int randomIndex = -1;
		if (group != null && group.campaignMapTalks.Count > 0)
			randomIndex = UnityEngine.Random.Range(0, group.campaignMapTalks.Count);

		if (randomIndex >= 0)
			chosenTalk = group.campaignMapTalks[randomIndex];

		string sayText = LocalizationService.Instance.GetLocalizedText("headOffText");
		string vaFile = "VA_Hugh_Yeah_2";
		string expression = "happy";

		if (chosenTalk != null)
		{
			sayText = chosenTalk.text;
			vaFile = chosenTalk.vaFile;
			expression = chosenTalk.characterExpression;
		}

		// Unlike the greeting, the localized lookup here also applies to the default voice file.
		if (!SqlText.Instance.isGameDefaultLanguage)
			sayText = LocalizationService.Instance.GetLocalizedVNText(vaFile);

		TownController.Instance.townSayDialogue.SetNextMaskActive(true);
		TownController.Instance.townSayDialogue.SetChoicesPanelActive(false);
		TownController.Instance.townSayDialogue.ClearChoices();

		currentCharacter.SetExpressionConfig(expression);
		TownController.Instance.townSayDialogue.Say(sayText, true, true, false, true, null, vaFile, () =>
		{
			TransitionHandler.Instance.CreateInputBlock();
			TownController.Instance.townSayDialogue.TownHideUI();
			TownController.Instance.townSayDialogue.gameObject.SetActive(false);

			currentCharacter.gameObject.SetActive(false);

			StartCoroutine(SlideTransition(true, () =>
			{
				TransitionHandler.Instance.DestroyInputBlock();

				SetControlActive(true);

				// The index is capped at the last button, so with 15 buttons and 15 cleared
				// stages, button 14 is focused.
				StartCoroutine(SelectButton(m_NodeButtons[Mathf.Min(clearedStages, m_NodeButtons.Count - 1)]));
			}));
			
		}, 60);
	}
	/// <summary>
	/// Plays a random no_response line, then hides the dialogue, closes the top popup and runs the
	/// exit callback without ever showing the map.
	/// </summary>
	private void OnNoClick()
	{
		var group = talkData != null ? talkData.GetGroup("no_response") : null;
		CampaignMapTalk chosenTalk = null;

		int randomIndex = -1;
		if (group != null && group.campaignMapTalks.Count > 0)
			randomIndex = UnityEngine.Random.Range(0, group.campaignMapTalks.Count);

		if (randomIndex >= 0)
			chosenTalk = group.campaignMapTalks[randomIndex];

		string sayText = LocalizationService.Instance.GetLocalizedText("waitAllDayText");
		string vaFile = "VA_Hugh_Sigh_1";
		string expression = "sigh";

		if (chosenTalk != null)
		{
			sayText = chosenTalk.text;
			vaFile = chosenTalk.vaFile;
			expression = chosenTalk.characterExpression;
		}

		if (!SqlText.Instance.isGameDefaultLanguage)
			sayText = LocalizationService.Instance.GetLocalizedVNText(vaFile);

		TownController.Instance.townSayDialogue.SetNextMaskActive(true);
		TownController.Instance.townSayDialogue.SetChoicesPanelActive(false);

		currentCharacter.SetExpressionConfig(expression);
		TownController.Instance.townSayDialogue.ClearChoices();
		TownController.Instance.townSayDialogue.Say(sayText, true, true, false, true, null, vaFile, () =>
		{
			TownController.Instance.townSayDialogue.TownHideUI();
			TownController.Instance.townSayDialogue.SetActive(false);
			TownController.Instance.townSayDialogue.SetNextMaskActive(false);

			PopupService.Instance.CloseTopestPopup();

			if (m_OnExitCallback != null)
				m_OnExitCallback();
		}, 60);
	}

	/// <summary>
	/// Stores the one-based stage number and asks for confirmation, and only the yes answer calls
	/// StartStage.
	/// </summary>
	public void SelectStage(int index)
	{
        Debug.Log("index " + index);
        selectedStage = index;

		PopupService.Instance.ShowConfirmationPopup(StartStage, null, LocalizationService.Instance.GetLocalizedText("campStartText"), "",
            LocalizationService.Instance.GetLocalizedText("yesText"), LocalizationService.Instance.GetLocalizedText("noText"));
    }

	public void StartStage()
	{
		if(debugMode)
		{
			if(strInputField != null)
			{
				// int.Parse throws on empty or non-numeric text, so the debug fields must hold
				// integers when a stage starts.
				m_DebugStr = int.Parse(strInputField.text);
			}
			if(intInputField != null)
			{
				m_DebugInt = int.Parse(intInputField.text);
			}
			if(chaInputField != null)
			{
				m_DebugCha = int.Parse(chaInputField.text);
			}

			CampaignDataContainer.Instance.debugBG = colorBGToggle.isOn;
			CampaignDataContainer.Instance.debugBGColor = new Color(r / 255f, g / 255f,  b / 255f);

			PlayerStat debugStr = new PlayerStat(m_DebugStr, 10, 0);
			PlayerStat debugInt = new PlayerStat(m_DebugInt, 10, 0);
			PlayerStat debugCha = new PlayerStat(m_DebugCha, 10, 0);

			PlayerDataContainer.Instance.MCData.SetMCData(debugStr, debugInt, debugCha, 0);

			// In the tutorial, the debug stats just set are replaced with zeros.
			if(isTutorial)
			{
				debugStr = new PlayerStat(0, 10, 0);
				debugInt = new PlayerStat(0, 10, 0);
				debugCha = new PlayerStat(0, 10, 0);

				PlayerDataContainer.Instance.MCData.SetMCData(debugStr, debugInt, debugCha, 0);
			}
		}

		PlayerDataContainer playerDataContainer = PlayerDataContainer.Instance;

		// Mob 2 becomes the hugh unit and mob 1 the knight. Both copy the player's current stats
		// and take their HP from LEUtilities.
		Mob hugh = GameLoader.Instance.CampaignMapDataParser.GetMob(2);
		hugh.str = playerDataContainer.StrValue;
		hugh.intel = playerDataContainer.IntValue;
		hugh.cha = playerDataContainer.ChaValue;
        // Attack is scaled and then truncated, so 10 attack with a multiplier of 1.5 gives 15.
        hugh.attack = (int)(hugh.attack * LEDataContainerManager.Instance.CurrentMultipliers.HughDamageMultiplier);
		hugh.baseHP = LEUtilities.GetHP(CampaignCharacter.HUGH);

		Mob knight = GameLoader.Instance.CampaignMapDataParser.GetMob(1);
		knight.altName = playerDataContainer.MCData.CharacterName;
		knight.str = playerDataContainer.StrValue;
		knight.intel = playerDataContainer.IntValue;
		knight.cha = playerDataContainer.ChaValue;
		knight.baseHP = LEUtilities.GetHP(CampaignCharacter.SQUIRE);

		CampaignDataContainer.Instance.isDebugMode = debugMode;
		// Units are appended to the shared list, which this method does not clear.
		CampaignDataContainer.Instance.playerUnits.Add(hugh);
		CampaignDataContainer.Instance.playerUnits.Add(knight);

		if (isTutorial)
		{
			// The tutorial uses stage 0 and sets no stage or special dialogue.
			CampaignDataContainer.Instance.SelectedCampaignStage = m_StageDatas[0];
			CampaignDataContainer.Instance.selectedCampaignStageIndex = 0;
			CampaignDataContainer.Instance.isTutorial = true;
		}
		else
		{
			CampaignDataContainer.Instance.SelectedCampaignStage = m_StageDatas[selectedStage];
			CampaignDataContainer.Instance.campaignStageDialogue = m_DialogueDatas[selectedStage];
			CampaignDataContainer.Instance.specialDialogues = m_specialDialogues;
			CampaignDataContainer.Instance.selectedCampaignStageIndex = selectedStage;
			CampaignDataContainer.Instance.isTutorial = false;
		}

		SceneService.Instance.LoadSceneAsync("campaignScene2");
	}

	/// <summary>
	/// Blocks controls and picks a return_response line, then slides the map out. After the slide
	/// it re-shows the dialogue and companion, and once the line ends it calls OnReturnHome.
	/// </summary>
	public void OnExitCampaign()
	{
		SetControlActive(false);

		var group = talkData != null ? talkData.GetGroup("return_response") : null;
		CampaignMapTalk chosenTalk = null;

		int randomIndex = -1;
		if (group != null && group.campaignMapTalks.Count > 0)
			randomIndex = UnityEngine.Random.Range(0, group.campaignMapTalks.Count);

		if (randomIndex >= 0)
			chosenTalk = group.campaignMapTalks[randomIndex];

		string sayText = LocalizationService.Instance.GetLocalizedText("waitAllDayText");
		string vaFile = "VA_Hugh_Sigh_1";
		string expression = "sigh";

		if (chosenTalk != null)
		{
			sayText = chosenTalk.text;
			vaFile = chosenTalk.vaFile;
			expression = chosenTalk.characterExpression;
		}

		if (!SqlText.Instance.isGameDefaultLanguage)
			sayText = LocalizationService.Instance.GetLocalizedVNText(vaFile);

		StartCoroutine(SlideTransition(false, () =>
		{
			TownController.Instance.townSayDialogue.SetNextMaskActive(true);
			TownController.Instance.townSayDialogue.TownShowUI();

			TownController.Instance.townSayDialogue.gameObject.SetActive(true);

			currentCharacter.gameObject.SetActive(true);
			currentCharacter.SetExpressionConfig(expression);

			TownController.Instance.townSayDialogue.Say(sayText, true, true, false, true, null, vaFile, () =>
			{
				OnReturnHome();
			}, 60);
		}));
	}

	/// <summary>
	/// Hides the companion and dialogue, turns the blocking mask back on, closes the top popup and
	/// runs the exit callback. Escape reaches this method directly, without a reply line.
	/// </summary>
	private void OnReturnHome()
	{
		currentCharacter.gameObject.SetActive(false);
		TownController.Instance.townSayDialogue.SetActive(false);
		TownController.Instance.townSayDialogue.SetNextMaskActive(false);
		m_BlockingMaskImage.gameObject.SetActive(true);

		PopupService.Instance.CloseTopestPopup();

		if (m_OnExitCallback != null)
			m_OnExitCallback();
	}
	#endregion

	/// <summary>
	/// Loads talk groups from external XML first, then from the campaign asset bundle, then from
	/// Resources, and deserializes them into talkData, which every talk picker reads.
	/// </summary>
	public void InitializeTalkData()
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(CampaignMapTalkData));
		StringReader stringReader = null;

		string xmlString = AssetService.Instance.TryLoadXMLExternally("Campaign/CampaignMapTalkData");
		if (string.IsNullOrEmpty(xmlString))
		{
			TextAsset xmlText1 = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "CampaignMapTalkData", false);

			if (xmlText1 == null)
				xmlText1 = Resources.Load<TextAsset>("CampaignMapTalkData");

			stringReader = new StringReader(xmlText1.text);
		}
		else
		{
			stringReader = new StringReader(xmlString);
		}

		// DTD declarations are skipped and no external resources are resolved while reading.
		XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
		talkData = (CampaignMapTalkData)xmlSerializer.Deserialize(XmlReader.Create(stringReader, readerSettings));
	}

	/// <summary>
	/// Waits until the end of the frame before selecting, so the selection happens after that
	/// frame's other UI changes.
	/// </summary>
	public IEnumerator SelectButton(Button button)
    {
		yield return new WaitForEndOfFrame();
		button.Select();
	}
}
