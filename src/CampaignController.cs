/*
 * Runs a turn-based battle between a knight and a squire on the player side and the enemy waves of
 * a campaign stage. Start spawns both allies and every wave up front. After the scene fades in,
 * NextWave activates one wave at a time, slides it in and plays story or banter lines before the
 * player gets control. Each turn the player picks one squire action, GetTurnSequence queues every
 * actor, and ProcessNextAction runs that queue one action at a time, calling itself again through
 * EndActionHandler and RemovePendingAction until the turn or the wave ends. Damage, heal, death
 * and charge callbacks feed gold pots, achievements, tutorials and one-shot banter flags, which
 * ChangeState reads when control returns to the player.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ObriTro;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Linq;

public class CampaignController : MonoBehaviour
{
    /// <summary>
    /// Raised from ProcessNextAction with the action about to run, just before its Do call.
    /// </summary>
    public event OnAssignCurrentActionHandler OnAssignCurrentAction;
    public delegate void OnAssignCurrentActionHandler(CampaignAction currentAction);

    public SpriteRenderer m_backgroundSpriteRenderer;

    [SerializeField]
    public Sprite debugSprite;

    /// <summary>
    /// Slot 0 holds the knight and slot 1 holds the squire. LoadCharacters assigns them in that
    /// order, and GetCharactersOfSide reads the slots in this order.
    /// </summary>
    public List<FieldPosition> alliedPositions = new List<FieldPosition>();
    /// <summary>
    /// Slot i is reassigned from entry i of the active wave in InitilizeWave, so this list needs at
    /// least as many slots as the largest wave.
    /// </summary>
    public List<FieldPosition> enemyPositions = new List<FieldPosition>();

    private CampaignAchievementManager campaignAchievementManager = new CampaignAchievementManager();

    /// <summary>
    /// Queue of actors for the current turn. The front entry is removed and asked for its action
    /// each time ProcessNextAction finds no current action.
    /// </summary>
    public List<CampaignCharacterController> characterTurnSequence = new List<CampaignCharacterController>();
    /// <summary>
    /// Actions that must finish before the turn or wave can close. While any remain,
    /// ProcessNextAction waits, and RemovePendingAction restarts it once the last one is gone.
    /// </summary>
    public List<CampaignAction> pendingActions = new List<CampaignAction>();

    /// <summary>
    /// Every character that takes part in end-of-turn updates and FindCharacter lookups. Living
    /// enemies are taken out again by RemoveCurrentWave.
    /// </summary>
    public List<CampaignCharacterController> battleCharacters = new List<CampaignCharacterController>();

    public CampaignCharacterController squire;
    public CampaignCharacterController knight;

    /// <summary>
    /// Enemy controllers for every wave of the stage, in stage order, all spawned inactive by
    /// LoadCharacters. Entries may be null and are skipped where they are used.
    /// </summary>
    public List<List<CampaignCharacterController>> waves = new List<List<CampaignCharacterController>>();

    public CampaignSayDialogue sayDialogue;

    public CampaignSpawner mobSpawner = new CampaignSpawner();

    [SerializeField]
    private CampaignUIController m_CampaignUIController;

    /// <summary>
    /// -1 means no squire action has been picked yet. SetControlsActive reselects the button at
    /// this index when it is 0 or more.
    /// </summary>
    private int selectedActionIndex = -1;

    /// <summary>
    /// Total damage each enemy took this turn, summed across hits. EndTurnUpdate reads the largest
    /// total and then clears the dictionary.
    /// </summary>
    private Dictionary<CampaignCharacterController, int> damageRecievedThisTurnDict = new Dictionary<CampaignCharacterController, int>();
    /// <summary>
    /// Distinct enemies damaged this turn. Its count is passed to the cheer achievement and it is
    /// cleared with the damage totals.
    /// </summary>
    private List<CampaignCharacterController> turnEnemiesDamaged = new List<CampaignCharacterController>();

    private int m_CurrentRecievedGold;
    /// <summary>
    /// Zero-based index into waves and currentStage.waves. CurrentWave exposes it one-based for the
    /// UI and for dialogue keys.
    /// </summary>
    private int m_CurrentWaveIndex;

    private CampaignAction m_CurrentAction;

    [SerializeField]
    private CampaignStates m_CampaignState;

    // SingleTon Campaign Instance!
    public static CampaignController Instance;
    public CampaignTutorialManager tutorialManager;
    public LimitBreakTutorial limitBreakTutorial;

    public CampaignStage currentStage;
    public InputManager inputManager;

    public List<GoldPot> goldpots = new List<GoldPot>();
    public List<GameObject> goldpotGameObjects = new List<GameObject>();

    public bool debugMode;

    [HideInInspector]
    public UnityEvent OnCampaignStateChangedEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnInitializedBattleEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnBattleEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnTurnEndEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnActionsQueueClearedEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnWaveDeletedEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnWaveTransitionDoneEvent = new UnityEvent();

    [HideInInspector]
    public WaveStartEvent OnWaveStartEvent = new WaveStartEvent();

    [HideInInspector]
    public UnityEvent OnWaveClearedEvent = new UnityEvent();

    [HideInInspector]
    public UnityIntEvent OnPlayerActionSelectedEvent = new UnityIntEvent();

    [HideInInspector]
    public UnityEvent OnAnyButtonPressedEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnLootEvent = new UnityEvent();

    [HideInInspector]
    public UnityEvent OnIdleEvent = new UnityEvent();

    public BanterSystem banterSystem;

    public CampaignStates CampaignState { get { return m_CampaignState; } }
    public int CurrentRecievedGold { get { return m_CurrentRecievedGold; }}
    public int CurrentWave { get { return m_CurrentWaveIndex + 1; } }
    public CampaignAction SelectedAction { get { return selectedAction; } set { selectedAction = value; }}
    public int SelectedActionIndex { get { return selectedActionIndex; } set { selectedActionIndex = value; } }
    public CampaignAction CurrentAction { get { return m_CurrentAction; } }

    private bool isControlsActive;

    [SerializeField]
    private GameObject goldPotTemplate;

    private CampaignAction selectedAction;

    /// <summary>
    /// Seconds spent waiting in SELECTING_ACTION while no dialog plays. It is kept through other
    /// states and reset only by SelectAction or when it reaches 30.
    /// </summary>
    private float idleTime;

    /// <summary>
    /// True while the squire's skill buttons show limit break versions. The limit break button
    /// toggles it, and OnChargeChangedHandler clears it when charge drops below the maximum.
    /// </summary>
    private bool limitBreakMode;
    /// <summary>
    /// Copied from limitBreakMode when an action is picked, and read by ChangeState to start the
    /// second limit break tutorial on the next return to SELECTING_ACTION.
    /// </summary>
    private bool limitBreakUsed;
    private bool hasLimitBreakSkill;

    private bool limitBreakTutorialMode;

    private bool isVictory;
    /// <summary>
    /// Guards the full-charge sound so it plays once per fill rather than on every charge change at
    /// the maximum.
    /// </summary>
    private bool fullCharge;

    private bool cheerUsed;

    /// <summary>
    /// One-shot banter requests set during a turn by KnightHurtHandler and EndActionHandler.
    /// ChangeState plays at most one of them on return to SELECTING_ACTION and then clears them
    /// all.
    /// </summary>
    private bool banditFirstAttackBanter;
    private bool slimeBossSummonBanter;
    private bool wolfBossSummonBanter;
    private bool banditBossSummonBanter;
    private bool barrierUsed;

    /// <summary>
    /// Ensures SetupManager builds skill button navigation only on the first activation of
    /// controls.
    /// </summary>
    private bool inputManagerInit;

    private void Awake()
    {
    }

    private void Start()
    {
        // In debug mode this scene loads the game data itself and may replace the background, so
        // it can run without the usual loading flow.
        debugMode = DataContainerBase<CampaignDataContainer>.Instance.isDebugMode;

        if (debugMode)
        {
            GameLoader.Instance.LoadGameData();

            GameLoader.Instance.InitializeCalendarData();
            GameLoader.Instance.InitializeItemData();
            GameLoader.Instance.InitializeStatusEffectData();
            GameLoader.Instance.InitializeGirlPreferencesData();
            GameLoader.Instance.InitializeGalleryData();
            GameLoader.Instance.InitializeTopicsData();
            GameLoader.Instance.InitializeAchievementsData();

            GameLoader.Instance.resourcesLoaded = true;

            if (DataContainerBase<CampaignDataContainer>.Instance.debugBG)
            {
                m_backgroundSpriteRenderer.sprite = debugSprite;
                m_backgroundSpriteRenderer.color = DataContainerBase<CampaignDataContainer>.Instance.debugBGColor;
            }
        }

        // Blocks input and shows the transition block until the first wave has finished entering.
        SetControlsActive(false);

        m_CampaignUIController.WaveTransitionController.OnTransitionEndEvent.AddListener(OnWaveTransitionDone);

        // Spawning is asynchronous, so it runs as a coroutine that polls each load task once per
        // frame.
        StartCoroutine(LoadCharacters());
    }

    private IEnumerator LoadCharacters()
    {
        //setup knight
        LoadingMobTask loadKnightTask = mobSpawner.SpawnAtSlot(alliedPositions[0], BattleSide.PLAYER, 0, DataContainerBase<CampaignDataContainer>.Instance.playerUnits[0]);

        while (!loadKnightTask.isDone)
        {
            yield return null;
        }

        knight = loadKnightTask.campaignCharacterController;
        alliedPositions[0].AssignedCharacterController = loadKnightTask.campaignCharacterController;

        knight.InitializeBehavior();

        //setup squire
        LoadingMobTask loadSquireTask = mobSpawner.SpawnAtSlot(alliedPositions[1], BattleSide.PLAYER, 1, DataContainerBase<CampaignDataContainer>.Instance.playerUnits[1]);

        while (!loadSquireTask.isDone)
        {
            yield return null;
        }

        sayDialogue.gameObject.SetActive(false);

        squire = loadSquireTask.campaignCharacterController;
        alliedPositions[1].AssignedCharacterController = loadSquireTask.campaignCharacterController;

        squire.InitializeBehavior();

        m_CampaignUIController.LimitBreakPanel.SetActive(false);

        // The squire gains the limit break skill when any one of Str, Int or Cha is 7 or more. For
        // example Str 6, Int 7 and Cha 3 qualify, while 6, 6 and 6 do not.
        if (squire.CharacterData.Str >= 7 || squire.CharacterData.Int >= 7 || squire.CharacterData.Cha >= 7)
        {
            hasLimitBreakSkill = true;
            m_CampaignUIController.CharacterStatCard1.ChargeBarPanel.SetActive(true);
        }
        else
        {
            m_CampaignUIController.CharacterStatCard1.ChargeBarPanel.SetActive(false);
        }

        m_CampaignUIController.CharacterStatCard1.Init(squire.CharacterData, null);
        m_CampaignUIController.CharacterStatCard2.Init(knight.CharacterData, null);

        for (int i = 0; i < squire.actions.Count; i++)
        {
            // C# for-loops share one loop variable, so a copy is captured to make each button
            // select its own action index instead of the final value of i.
            int index = i;

            // Buttons are added in action order, and UpdateUI relies on SkillButtons[i] matching
            // squire.actions[i].
            m_CampaignUIController.AddSkillButton(squire.actions[i].Name, () => SelectAction(index));
        }

        m_CampaignUIController.LimitBreakButton.Button.onClick.AddListener(OnLimitBreakButtonPressedHandler);

        //setup event listeners params

        knight.fadeOnDeath = false;
        // The knight alone gets the low-HP and bandit-hit handlers. Both characters share the
        // critical, damage and heal handlers.
        knight.CriticalHitEvent += OnCharacterCriticalhitHandler;
        knight.LowHPReachedEvent += OnLowHPReachedHandler;
        knight.DamageReceivedEvent += OnCharacterDamagedHandler;
        knight.DamageReceivedEvent += KnightHurtHandler;
        knight.HealedEvent += OnCharacterHealedHandler;

        m_CampaignUIController.InstantiateHealthBar(knight, true);

        // The event passes an int that is cast to StatusEffect. Only Cheered and Protected trigger
        // banter.
        knight.OnStatusEffectAppliedEvent.AddListener((statusEffectID) => 
        {
            StatusEffect statusEffect = (StatusEffect)statusEffectID;

            switch(statusEffect)
            {
                case StatusEffect.Cheered:
                {
                    banterSystem.PlayGenericBanter("cheer");
                    break;
                }

                case StatusEffect.Protected:
                {
                    banterSystem.PlayGenericBanter("taunt");
                    break;
                }
            }
        });

        squire.fadeOnDeath = false;
        squire.CriticalHitEvent += OnCharacterCriticalhitHandler;
        squire.DamageReceivedEvent += OnCharacterDamagedHandler;
        squire.HealedEvent += OnCharacterHealedHandler;

        m_CampaignUIController.InstantiateHealthBar(squire, true);

        battleCharacters.Add(squire);
        battleCharacters.Add(knight);

        squire.OnChargeChangedEvent.AddListener(OnChargeChangedHandler);

        UpdateUI();

        // Every wave is spawned now, one after another, and then deactivated. InitilizeWave later
        // only reactivates and registers the controllers. Null slots in a loaded wave are skipped
        // when deactivating.
        for (int i = 0; i < currentStage.waves.Count; i++)
        {
            LoadingWaveTask loadEnemiesTask = mobSpawner.SpawnWave(enemyPositions, currentStage.waves[i]);

            while (!loadEnemiesTask.isDone)
            {
                yield return null;
            }

            // Deactivate every Enemy of that current wave
            List<CampaignCharacterController> loadedWave = loadEnemiesTask.campaignCharacterControllers;

            foreach (CampaignCharacterController chara in loadedWave)
            {
                if (chara != null)
                {
                    chara.gameObject.SetActive(false);
                }
            }

            waves.Add(loadedWave);
        }

        // Tutorial stages show the tutorial manager instead of turning on the banter system.
        if (DataContainerBase<CampaignDataContainer>.Instance.isTutorial)
        {
            tutorialManager.gameObject.SetActive(true);
        }
        else
        {
            banterSystem.SetActive(true);
        }

        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();

        TransitionHandler.Instance.FadeInScene(false, 0);
        // Battle flow starts only when the fade-in completes, through OnFadeInDoneHandler.
        TransitionHandler.Instance.OnFadeInDone += OnFadeInDoneHandler;
    }

    private void OnFadeInDoneHandler()
    {
        // The handler unsubscribes itself so later fades do not start another wave.
        TransitionHandler.Instance.OnFadeInDone -= OnFadeInDoneHandler;

        campaignAchievementManager.UnlockAchievementFirstCampaignAttempt();

        // false keeps m_CurrentWaveIndex at 0 so the first wave is used without skipping it.
        NextWave(false);

        OnInitializedBattleEvent?.Invoke();
    }

    private void Update()
    {
        if (CampaignState == CampaignStates.SELECTING_ACTION && !banterSystem.IsDialogPlaying)
        {
            idleTime += Time.deltaTime;
        }

        // Thirty seconds of waiting plays idle banter and raises OnIdleEvent, then counting starts
        // again from zero.
        if (idleTime >= 30)
        {
            idleTime = 0;
            banterSystem.PlayGenericBanter("idle");
            OnIdle();
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so currentStage is already set when LoadCharacters reads
    /// its waves.
    /// </summary>
    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (BELRENEXSingletonBase<SceneService>.Instance != null)
        {
            BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded += Instance_OnSceneUnloaded;
        }

        if (DataContainerBase<CampaignDataContainer>.Instance != null)
        {
            currentStage = DataContainerBase<CampaignDataContainer>.Instance.SelectedCampaignStage;
        }
    }

    /// <summary>
    /// Runs on the first scene unload after enabling and then unsubscribes itself, passing 16 and 0
    /// to SetTimeAfterCampaign.
    /// </summary>
    private void Instance_OnSceneUnloaded(Scene scene)
    {
        if (BELRENEXSingletonBase<SceneService>.Instance != null)
        {
            BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded -= Instance_OnSceneUnloaded;
            DataContainerBase<TimeDataContainer>.Instance.SetTimeAfterCampaign(16, 0);
        }
    }

    private void OnDisable()
    {
        Instance = null;

        if (inputManager != null)
        {
            inputManager.DeInit();
        }
    }

    private void OnDestroy()
    {
        BELRENEXSingletonBase<AssetService>.Instance.ClearAssetBundleCache(AssetBundleConstants.CAMPAIGN_SPRITES);
    }

    /*******************************************
     * ====== Wave Logic ======
    *******************************************/
    public void NextWave(bool incrementWaveIndex = true)
    {
        ChangeState(CampaignStates.TRANSISTIONING);

        RemoveCurrentWave();

        if (incrementWaveIndex)
        {
            m_CurrentWaveIndex += 1;
        }

        m_CampaignUIController.SetWave(CurrentWave);

        // A wave's own BGM wins. Otherwise the boss or normal battle track is chosen by HasBoss.
        if(!string.IsNullOrEmpty(currentStage.waves[m_CurrentWaveIndex].bgm))
        {
            BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(currentStage.waves[m_CurrentWaveIndex].bgm, true, true);
        }
        else
        {
            if(currentStage.waves[m_CurrentWaveIndex].HasBoss())
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("BGMBattleBoss", true, true);
            }
            else
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("BGMBattleNormal", true, true);
            }
        }

        if (currentStage.waves[m_CurrentWaveIndex].HasBoss())
        {
            m_CampaignUIController.WarningTransitionController.StartTransition(() =>
            {
                InitilizeWave();
            });
        }
        else
        {
            InitilizeWave();
        }
    }

    /// <summary>
    /// Non-null enemies not already in battleCharacters are activated and registered. Every slot i
    /// is then set to wave entry i, so a null entry empties its slot. The banner transition runs
    /// before the enemies slide in.
    /// </summary>
    private void InitilizeWave()
    {
        List<CampaignCharacterController> charas = waves[m_CurrentWaveIndex];

        for (int i = 0; i < charas.Count; i++)
        {
            if (!battleCharacters.Contains(charas[i]) && charas[i] != null)
            {
                charas[i].gameObject.SetActive(true);
                InitializeMob(charas[i]);
            }

            enemyPositions[i].AssignedCharacterController = charas[i];
        }

        PlayWaveTransition((param) =>
        {
            JumpInEnemies(charas);
        });
    }

    /// <summary>
    /// Adds the character to battleCharacters, gives it a health bar and subscribes the damage,
    /// heal and death handlers. The death handler removes itself when it fires.
    /// </summary>
    public void InitializeMob(CampaignCharacterController character)
    {
        battleCharacters.Add(character);

        m_CampaignUIController.InstantiateHealthBar(character, true);

        character.InitializeBehavior();
        character.DamageReceivedEvent += OnCharacterDamagedHandler;
        character.HealedEvent += OnCharacterHealedHandler;
        character.OnDeathEvent += OnEnemyKilledHandler;
    }

    /// <summary>
    /// Below maximum charge, both limit break mode and the full-charge flag reset. At maximum, the
    /// notification sound plays only on the first change that reaches it, and only when the squire
    /// has the skill.
    /// </summary>
    public void OnChargeChangedHandler()
    {
        if(squire.CharacterData.Charge < squire.CharacterData.MaxCharge)
        {
            limitBreakMode = false;
            fullCharge = false;
        }
        else
        {
            if(!fullCharge && hasLimitBreakSkill)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("LimitBreakNotifSFX-Test4", true);

                fullCharge = true;
            }
        }
    }

    /// <summary>
    /// param[0] is the damaged character and param[1] is the damage as an int. Only enemy damage is
    /// tallied. For example, an enemy hit for 30 and then 20 ends the turn with a total of 50.
    /// </summary>
    private void OnCharacterDamagedHandler(object[] param)
    {
        CampaignCharacterController chara = param[0] as CampaignCharacterController;

        int damage = (int)param[1];

        m_CampaignUIController.SpawnInfoParticle(chara, damage.ToString(), Color.red, 2, 0.1f);

        if (chara.BattleSide == BattleSide.ENEMY)
        {
            if (damageRecievedThisTurnDict.ContainsKey(chara))
            {
                damageRecievedThisTurnDict[chara] += damage;
            }
            else
            {
                damageRecievedThisTurnDict.Add(chara, damage);
            }

            if (!turnEnemiesDamaged.Contains(chara))
            {
                turnEnemiesDamaged.Add(chara);
            }
        }
    }

    /// <summary>
    /// param[1] is the heal amount. Knight heals also report to the heal achievement whether HP is
    /// now at or above max HP.
    /// </summary>
    private void OnCharacterHealedHandler(object[] param)
    {
        CampaignCharacterController chara = param[0] as CampaignCharacterController;

        int healAmount = (int)param[1];

        m_CampaignUIController.SpawnInfoParticle(chara, healAmount.ToString(), Color.green, 3);

        if (chara == knight)
        {
            campaignAchievementManager.TryUnlockAchievementHealTurn(healAmount, knight.CharacterData.HP >= knight.CharacterData.MaxHP);
            banterSystem.PlayGenericBanter("healed");
        }
    }

    /// <summary>
    /// The handler unsubscribes first, so one death is handled once. Mob IDs 17, 19 and 21 set the
    /// VN flags named in each case, and every enemy death drops gold pots and reports the kill
    /// achievement.
    /// </summary>
    private void OnEnemyKilledHandler(object[] param)
    {
        CampaignCharacterController chara = param[0] as CampaignCharacterController;
        chara.OnDeathEvent -= OnEnemyKilledHandler;

        if (chara.BattleSide == BattleSide.ENEMY)
        {
            switch(chara.CharacterData.MobID)
            {
                case 17:
                {
                    DataContainerBase<VNDataManager>.Instance.SetData("SlimeBossDefeated", true);

                    break;
                }

                case 19:
                {
                    DataContainerBase<VNDataManager>.Instance.SetData("WolfBossDefeated", true);

                    break;
                }

                case 21:
                {
                    DataContainerBase<VNDataManager>.Instance.SetData("BanditBossDefeated", true);

                    break;
                }
            }

            SpawnGoldPot(chara);

            campaignAchievementManager.UnlockAchievement69Kills();
        }
    }

    private void SpawnGoldPot(CampaignCharacterController chara)
    {
        // A gold value that rounds to 0 drops nothing. A negative value matches no band and drops
        // one pot.
        int goldRecieved = Mathf.RoundToInt(chara.CharacterData.Gold);

        if(goldRecieved == 0)
        {
            return;
        }

        int potCount = 1;

        int randomMin = 1;
        int randomMax = 1;

        if (goldRecieved > 0 && goldRecieved <= 1000)
        {
            randomMin = 1;
            randomMax = 1;
        }
        else if (goldRecieved > 1000 && goldRecieved <= 2000)
        {
            randomMin = 1;
            randomMax = 2;
        }
        else if (goldRecieved > 2000 && goldRecieved <= 4000)
        {
            randomMin = 2;
            randomMax = 4;
        }
        else if (goldRecieved > 4000 && goldRecieved <= 6000)
        {
            randomMin = 3;
            randomMax = 4;
        }
        else if (goldRecieved > 6000)
        {
            randomMin = 4;
            randomMax = 5;
        }

        // Integer Random.Range excludes its maximum. For example, 3000 gold uses 2..4 and gives 2
        // or 3 pots, and anything over 6000 uses 4..5 and always gives 4.
        if (randomMax > 1)
        {
            potCount = UnityEngine.Random.Range(randomMin, randomMax);
        }

        // The division is integer division before rounding, so remainders are dropped. For
        // example, 3001 gold in 2 pots gives 1500 per pot.
        int splitGold = Mathf.RoundToInt(goldRecieved / potCount);

        for (int i = 0; i < potCount; i++)
        {
            GoldPot goldpot = new GoldPot();
            goldpot.gold = splitGold;
            goldpots.Add(goldpot);

            // Each pot spawns at the enemy's position moved by -1 on z. goldpots and
            // goldpotGameObjects grow together, so the same index refers to the same pot in both
            // lists.
            GameObject goldpotGameObject = Instantiate(goldPotTemplate, chara.transform.position + new Vector3(0, 0, -1), Quaternion.identity);
            GoldPotAnimationController animationController = goldpotGameObject.GetComponent<GoldPotAnimationController>();
            animationController.Init();
            goldpot.goldPotAnimationController = animationController;
            goldpotGameObjects.Add(goldpotGameObject);
        }
    }

    private void OnCharacterCriticalhitHandler(object[] param)
    {
        CampaignCharacterController chara = param[0] as CampaignCharacterController;

        if(chara == knight)
        {
            banterSystem.PlayGenericBanter("knight_critical_hit");
        }
        else if(chara == squire)
        {
            banterSystem.PlayGenericBanter("squire_critical_hit");
        }
    }

    private void OnLowHPReachedHandler(object[] param)
    {
        banterSystem.PlayGenericBanter("low_hp");
    }

    /// <summary>
    /// The first wave shows BATTLE / START!, and later waves show WAVE and the one-based number.
    /// </summary>
    private void PlayWaveTransition(BELRENEXAction callback = null)
    {
        string message1 = "";
        string message2 = "";

        if (m_CurrentWaveIndex > 0)
        {
            message1 = "WAVE";
            message2 = CurrentWave.ToString();
        }
        else
        {
            message1 = "BATTLE";
            message2 = "START!";
        }

        m_CampaignUIController.WaveTransitionController.StartTransition(message1, message2, callback);
    }

    public void JumpInEnemies(List<CampaignCharacterController> characters, BELRENEXAction callback = null)
    {
        StartCoroutine(JumpingInEnemies(characters, callback));
    }

    /// <summary>
    /// Slides each enemy 25 units left over about a third of a second, with lerp rising by three
    /// times the frame time until it reaches 1. It then picks the wave's opening dialogue. When a
    /// dialogue is played, control passes to the player only when sayDialogue signals its end.
    /// </summary>
    private IEnumerator JumpingInEnemies(List<CampaignCharacterController> enemies, BELRENEXAction callback = null)
    {
        float lerp = 0.0f;

        List<Vector3> initialPositions = new List<Vector3>();
        List<Vector3> targetPositions = new List<Vector3>();

        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != null)
            {
                initialPositions.Add(enemies[i].transform.position);
                targetPositions.Add(enemies[i].transform.position + new Vector3(-25, 0, 0));
            }
            else
            {
                // Null entries get placeholder positions so indexes stay aligned with the enemy
                // list.
                initialPositions.Add(Vector3.zero);
                targetPositions.Add(Vector3.zero);
            }
        }

        while (lerp < 1)
        {
            lerp += (Time.deltaTime * 3);
            lerp = Mathf.Clamp(lerp, 0, 1);

            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] != null)
                {
                    enemies[i].transform.position = Vector3.Lerp(initialPositions[i], targetPositions[i], lerp);
                }
            }

            yield return null;
        }

        // The opening is chosen in this order: the stage "start" story on wave 1, "start" plus the
        // wave number on later waves, then a boss encounter story on boss waves. Each Play call
        // only runs after its IsPlayable check passes, and its result decides whether to wait for
        // the dialogue to end.
        if (CurrentWave == 1 && banterSystem.IsStoryDialoguePlayable("start")
            && banterSystem.PlayStageStoryDialogue("start"))
        {
            sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;
        }

        else if (CurrentWave > 1 && banterSystem.IsStoryDialoguePlayable("start" + CurrentWave)
            && banterSystem.PlayStageStoryDialogue("start" + CurrentWave))
        {
            sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;
        }

        else if (banterSystem.IsStoryDialoguePlayable("boss_encounter")
            && currentStage.waves[m_CurrentWaveIndex].HasBoss()
            && banterSystem.PlayStageStoryDialogue("boss_encounter"))
        {
            sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;
        }

        else
        {
            bool playedSpecialDialogue = false;

            List<int> wolfUntilBossSummonMobIDs = new List<int>() { 8, 9 };

            List<int> slimeUntiBossSummonMobIDs = new List<int>() { 5, 6, 7 };

            List<int> wolfHealerUntilSummonMobIDs = new List<int>() { 10, 11 };

            // Only the first enemy that matches an unseen first-appearance flag is tried. The loop
            // breaks whether or not that dialogue plays, and a failed play falls through to the
            // generic banter below.
            foreach (CampaignCharacterController chara in enemies)
            {
                if (chara != null)
                {
                    campaignAchievementManager.UnlockAchievementMeetVaretear(chara.CharacterData.MobID);

                    if(slimeUntiBossSummonMobIDs.Contains(chara.CharacterData.MobID) &&
                        !DataContainerBase<VNDataManager>.Instance.GetBool("tank_slime_first_appearance"))
                    {
                        Debug.Log("tank_slime_first_appearance");
                        playedSpecialDialogue = banterSystem.PlaySpecialDialogue("tank_slime_first_appearance");

                        if(!playedSpecialDialogue)
                        {
                            break;
                        }

                        sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;

                        break;
                    }

                    else if(wolfUntilBossSummonMobIDs.Contains(chara.CharacterData.MobID) &&
                        !DataContainerBase<VNDataManager>.Instance.GetBool("wolf_first_appearance"))
                    {
                        Debug.Log("wolf_first_appearance");
                        playedSpecialDialogue = banterSystem.PlaySpecialDialogue("wolf_first_appearance");

                        if (!playedSpecialDialogue)
                        {
                            break;
                        }

                        sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;

                        break;
                    }

                    else if(wolfHealerUntilSummonMobIDs.Contains(chara.CharacterData.MobID) &&
                        !DataContainerBase<VNDataManager>.Instance.GetBool("healer_wolf_first_appearance"))
                    {
                        Debug.Log("healer_wolf_first_appearance");
                        playedSpecialDialogue = banterSystem.PlaySpecialDialogue("healer_wolf_first_appearance");

                        if (!playedSpecialDialogue)
                        {
                            break;
                        }

                        sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;

                        break;
                    }

                    else if(chara.CharacterData.MobID == 12
                        && !DataContainerBase<VNDataManager>.Instance.GetBool("healer_wolf++_first_appearance"))
                    {
                        Debug.Log("healer_wolf++_first_appearance");
                        playedSpecialDialogue = banterSystem.PlaySpecialDialogue("healer_wolf++_first_appearance");

                        if (!playedSpecialDialogue)
                        {
                            break;
                        }

                        sayDialogue.OnCampaignDialogueEnded += OnJumpingEnemiesDone;

                        break;
                    }
                }
            }

            if(!playedSpecialDialogue)
            {
                bool banterPlayed = false;

                // Generic banter is keyed on the first slot's enemy type, then "level_start" on
                // wave 1, then "wave_start". This path hands control over at once, whether or not
                // any banter played.
                if (enemies[0] != null)
                {
                    switch (enemies[0].m_enemyType)
                    {
                        case EnemyType.Slime:
                            {
                                banterPlayed = banterSystem.PlayGenericBanter("slime");
                                break;
                            }

                        case EnemyType.Wolf:
                            {
                                banterPlayed = banterSystem.PlayGenericBanter("wolf");
                                break;
                            }

                        case EnemyType.Bandit:
                            {
                                banterPlayed = banterSystem.PlayGenericBanter("bandit");
                                break;
                            }
                    }

                    if (!banterPlayed)
                    {
                        if (CurrentWave == 1)
                        {
                            banterPlayed = banterSystem.PlayGenericBanter("level_start");
                        }

                        if (!banterPlayed)
                        {
                            banterPlayed = banterSystem.PlayGenericBanter("wave_start");
                        }
                    }
                }

                OnJumpingEnemiesDone();
            }
        }

        // Fires at the end of the slide-in for every path, even while a story dialogue is still
        // waiting for its end.
        OnWaveStartEvent?.Invoke(enemies);

        callback?.Invoke();
    }

    /// <summary>
    /// Unsubscribes itself so the same dialogue end is not handled twice, then gives control to the
    /// player.
    /// </summary>
    private void OnJumpingEnemiesDone()
    {
        sayDialogue.OnCampaignDialogueEnded -= OnJumpingEnemiesDone;
        ChangeState(CampaignStates.SELECTING_ACTION);
    }

    /// <summary>
    /// Needs at least one skill button, because the first and last buttons set the navigation
    /// bounds.
    /// </summary>
    private void SetupManager()
    {
        List<GameObject> skillButtonObjs = m_CampaignUIController.SkillButtonObjs;

        ObriTroUtilities.SetupListNavUpDown(ref skillButtonObjs);

        NavStartProfile navMapStart = new NavStartProfile(m_CampaignUIController.SkillButtons[0].Button, m_CampaignUIController.SkillButtons[m_CampaignUIController.SkillButtons.Count - 1].Button, m_CampaignUIController.SkillButtons[0].Button, m_CampaignUIController.SkillButtons[m_CampaignUIController.SkillButtons.Count - 1].Button);
        inputManager.navProfile = navMapStart;

        inputManager.Init(skillButtonObjs, true);

        inputManagerInit = true;
    }

    /// <summary>
    /// Turning controls on shows the limit break panel only when the squire has the skill and is
    /// fully charged. It rebuilds the input list with the limit break button first when that panel
    /// is visible, and reselects the last picked skill. Turning them off shows the transition
    /// block, hides the panel and releases input.
    /// </summary>
    public void SetControlsActive(bool active)
    {
        isControlsActive = active;

        if (active)
        {
            if (!inputManagerInit)
            {
                SetupManager();
            }

            m_CampaignUIController.SetTransitionBlockActive(false);

            if (hasLimitBreakSkill && squire.CharacterData.Charge >= squire.CharacterData.MaxCharge)
            {
                m_CampaignUIController.LimitBreakPanel.SetActive(true);
            }
            else
            {
                m_CampaignUIController.LimitBreakPanel.SetActive(false);
            }

            if(squire == null)
            {
                return;
            }

            if(inputManager != null)
            {
                List<GameObject> skillButtonObjs = new List<GameObject>();

                // activeInHierarchy is false if any parent is inactive, not only the panel itself.
                if (m_CampaignUIController.LimitBreakPanel.activeInHierarchy)
                {
                    skillButtonObjs.Add(m_CampaignUIController.LimitBreakButton.gameObject);
                }

                skillButtonObjs.AddRange(m_CampaignUIController.SkillButtonObjs);

                if (m_CampaignUIController.LimitBreakPanel.activeInHierarchy)
                {
                    ObriTroUtilities.SetupListNavUpDown(ref skillButtonObjs);
                }

                inputManager.Init(skillButtonObjs, true);

                if (selectedActionIndex >= 0)
                {
                    StartCoroutine(m_CampaignUIController.SelectButton(m_CampaignUIController.SkillButtons[selectedActionIndex].Button));
                }
            }
        }
        else 
        {
            m_CampaignUIController.SetTransitionBlockActive(true);
            m_CampaignUIController.LimitBreakPanel.SetActive(false);

            if (inputManager != null)
            {
                inputManager.DeInit();
            }
        }
    }

    /// <summary>
    /// Only living enemies in enemy slots are taken out of battleCharacters and destroyed. The
    /// slots keep their references until InitilizeWave reassigns them.
    /// </summary>
    public void RemoveCurrentWave()
    {
        List<CampaignCharacterController> enemyUnits = GetCharactersOfSide(BattleSide.ENEMY);

        for (int i = 0; i < enemyUnits.Count; i++)
        {
            int tempI = i;
            battleCharacters.RemoveAll(x => x == enemyUnits[tempI]);
        }

        for (int i = 0; i < enemyUnits.Count; i++)
        {
            if (enemyUnits[i] != null)
            {
                Destroy(enemyUnits[i].gameObject);
            }
        }

        enemyUnits.Clear();

        OnWaveDeletedEvent?.Invoke();
    }

    /// <summary>
    /// Adds loot to the running gold total, reports the loot achievement with the barrier state and
    /// refreshes the gold display.
    /// </summary>
    public void AddGold(int amount, bool targetHasBarrier)
    {
        m_CurrentRecievedGold += amount;

        campaignAchievementManager.TryUnlockAchievementLootTurn(amount, targetHasBarrier);

        m_CampaignUIController.SetGold(m_CurrentRecievedGold);
    }

    /// <summary>
    /// Drives the action queue. An empty enemy side ends the wave once no pending actions remain. A
    /// dead knight or squire ends it as a loss. A current action is run and reports back through
    /// EndActionHandler. Otherwise the next actor is popped, and an empty queue closes the turn.
    /// The enemy check comes first, so when both sides fall the wave counts as cleared.
    /// </summary>
    public void ProcessNextAction()
    {
        m_CampaignUIController.HideReport();

        if (CheckIfAllInSideIsDead(BattleSide.ENEMY))
        {
            if (characterTurnSequence.Count > 0)
            {
                characterTurnSequence.Clear();
            }

            OnActionsQueueClearedEvent?.Invoke();

            // With pending actions left, EndWave waits for RemovePendingAction to call back in.
            if (pendingActions.Count == 0)
            {
                EndWave(false);
            }
        }
        else if (squire.CharacterData.IsDead || knight.CharacterData.IsDead)
        {
            if (characterTurnSequence.Count > 0)
            {
                characterTurnSequence.Clear();
            }

            OnActionsQueueClearedEvent?.Invoke();

            EndWave(true);
        }
        else if (m_CurrentAction != null)
        {
            m_CurrentAction.OnActionCompleteEvent.AddListener(EndActionHandler);
            OnAssignCurrentAction?.Invoke(m_CurrentAction);

            if(m_CurrentAction is HealAction && m_CurrentAction.Source == squire)
            {
                banterSystem.PlayGenericBanter("healing");
            }

            if(m_CurrentAction is CheerAction)
            {
                cheerUsed = true;
            }

            m_CurrentAction.Do();
        }
        else
        {
            if (characterTurnSequence.Count > 0)
            {
                // A null action from a dead source leaves m_CurrentAction null, so the recursive
                // call moves on to the next actor.
                m_CurrentAction = characterTurnSequence[0].GetAction();
                characterTurnSequence.Remove(characterTurnSequence[0]);

                if (m_CurrentAction == null)
                {
                    Debug.Log("source is dead");
                    m_CurrentAction = null;
                }

                ProcessNextAction();
            }
            else
            {
                // The turn closes only when no pending actions remain. OnActionsQueueClearedEvent
                // fires either way.
                if(pendingActions.Count == 0)
                {
                    EndTurnUpdate();
                    ChangeState(CampaignStates.SELECTING_ACTION);

                    OnTurnEndEvent?.Invoke();
                }

                OnActionsQueueClearedEvent?.Invoke();
            }
        }
    }

    /// <summary>
    /// Duplicates are ignored, so one action counts only once.
    /// </summary>
    public void AddPendingAction(CampaignAction action)
    {
        if (!pendingActions.Contains(action))
        {
            pendingActions.Add(action);
        }
    }

    public void RemovePendingAction(CampaignAction action)
    {
        if (pendingActions.Contains(action))
        {
            pendingActions.Remove(action);

            // Restarts the queue only if nothing else is running or queued. Otherwise the running
            // flow reaches this state by itself.
            if (CurrentAction == null && characterTurnSequence.Count == 0 && pendingActions.Count == 0)
            {
                Debug.Log("Test2");
                ProcessNextAction();
            }
        }
    }

    /// <summary>
    /// For each battle character, in order: apply regeneration using the effect's value1, shorten
    /// every status by one turn, lower cooldowns by one down to 0, and run the mob behavior's own
    /// end-of-turn step. A cooldown of 2 becomes 1 and then 0 over two turns.
    /// </summary>
    private void EndTurnUpdate()
    {
        Debug.Log("EndTurnUpdate " + battleCharacters.Count);

        foreach (CampaignCharacterController character in battleCharacters)
        {
            StatusEffectObject regenEffect = character.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Regeneration);

            if (regenEffect != null)
            {
                character.Heal((int)regenEffect.value1);
            }

            //End of Turn Updates
            character.CharacterData.CharacterActiveStatusEffects.DecreaseAllStatusDurations(1);

            foreach (CampaignAction action in character.actions)
            {
                if (action.CurrentCooldown > 0)
                {
                    action.CurrentCooldown -= 1;
                }
            }

            character.mobBehavior.EndTurnUpdate();
        }

        // The damage achievement gets the largest total taken by a single enemy, not the sum over
        // all enemies.
        if (damageRecievedThisTurnDict.Count > 0)
        {
            int highestDamage = 0;

            foreach (KeyValuePair<CampaignCharacterController, int> recievedDamage in damageRecievedThisTurnDict)
            {
                if (highestDamage < recievedDamage.Value)
                {
                    highestDamage = recievedDamage.Value;
                }
            }

            campaignAchievementManager.TryUnlockAchievementDamageTurn(highestDamage);
        }

        if (cheerUsed)
        {
            campaignAchievementManager.UnlockAchievementCheeredOnOneEnemy(turnEnemiesDamaged.Count);
        }

        // The per-turn tallies are cleared after the achievements read them.
        damageRecievedThisTurnDict.Clear();
        turnEnemiesDamaged.Clear();

        UpdateUI();        
    }

    /// <summary>
    /// Needs SkillButtons to line up one-to-one with squire.actions. In limit break mode, ready
    /// actions show their limit break name if they have one, and actions that are not ready show a
    /// cooldown count when the cooldown is above 0.
    /// </summary>
    public void UpdateUI()
    {
        if (limitBreakMode)
        {
            m_CampaignUIController.LimitBreakButton.SetText("Cancel");
            m_CampaignUIController.LimitBreakButton.IsLimitBreak(false);
        }
        else
        {
            m_CampaignUIController.LimitBreakButton.SetText("LIMIT BREAK");
            m_CampaignUIController.LimitBreakButton.IsLimitBreak(true);
        }

        for (int i = 0; i < squire.actions.Count; i++)
        {
            if (squire.actions[i].IsReady(limitBreakMode))
            {
                m_CampaignUIController.SkillButtons[i].IsInteractable = true;
                m_CampaignUIController.SkillButtons[i].IsLimitBreak(limitBreakMode);

                if(limitBreakMode && !string.IsNullOrEmpty(squire.actions[i].LimitBreakName))
                {
                    m_CampaignUIController.SkillButtons[i].SetText(squire.actions[i].LimitBreakName);
                }
                else
                {
                    m_CampaignUIController.SkillButtons[i].SetText(squire.actions[i].Name);
                }
            }
            else
            {
                m_CampaignUIController.SkillButtons[i].IsInteractable = false;
                m_CampaignUIController.SkillButtons[i].IsLimitBreak(false);
                m_CampaignUIController.SkillButtons[i].SetText(squire.actions[i].Name);

                if (squire.actions[i].CurrentCooldown > 0)
                {
                    m_CampaignUIController.SkillButtons[i].SetCooldownText(squire.actions[i].CurrentCooldown);
                }
            }
        }

        m_CampaignUIController.UpdateAllStatusIcons();
    }

    /// <summary>
    /// Toggles limit break mode only while the player is choosing. The squire's sprite switches
    /// between charge and idle to match.
    /// </summary>
    private void OnLimitBreakButtonPressedHandler()
    {
        if (m_CampaignState != CampaignStates.SELECTING_ACTION)
        {
            return;
        }

        if (limitBreakMode)
        {
            limitBreakMode = false;
        }
        else
        {
            limitBreakMode = true;
        }

        if(limitBreakMode)
        {
            squire.UIController.ChangeState(CampaignSpriteStates.CHARGE, false);
        }
        else
        {
            squire.UIController.ChangeState(CampaignSpriteStates.IDLE, false);
        }

        OnAnyButtonPressedEvent?.Invoke();

        UpdateUI();
    }

    /// <summary>
    /// param[0] is the finished action. For loot actions param[1] is an optional bool that reports
    /// a barrier break. The one-second delay starts first, but the coroutine yields before its
    /// callback, so the banter flags below are already set when ProcessNextAction runs.
    /// </summary>
    private void EndActionHandler(object[] param)
    {
        CampaignAction action = param[0] as CampaignAction;

        action.OnActionCompleteEvent.RemoveListener(EndActionHandler);

        DelayAction(1f, () =>
        {
            m_CurrentAction = null;
            ProcessNextAction();
        });

        if(action is LootAction)
        {
            if(param[1] != null && (bool)param[1])
            {
                campaignAchievementManager.UnlockAchievementBarrierBreak();
            }
        }
        else if(action is SummonAction)
        {
            // Summons by mob IDs 17 or 18, 19 or 20, and 21 or 22 request the matching boss summon
            // banter on the next return to the player.
            if (action.Source.CharacterData.MobID == 17 ||
                action.Source.CharacterData.MobID == 18)
            {
                slimeBossSummonBanter = true;
            }
            else if (action.Source.CharacterData.MobID == 19 ||
                action.Source.CharacterData.MobID == 20)
            {
                wolfBossSummonBanter = true;
            }

            else if(action.Source.CharacterData.MobID == 21 ||
                action.Source.CharacterData.MobID == 22)
            {
                banditBossSummonBanter = true;
            }
        }

        else if(action is BarrierAction)
        {
            if(!DataContainerBase<VNDataManager>.Instance.GetBool("first_barrier"))
            {
                barrierUsed = true;
            }
        }
    }

    private void DelayAction(float delayTime, UnityAction callback)
    {
        StartCoroutine(DelayActionCoroutine(delayTime, callback));
    }

    /// <summary>
    /// Counts scaled frame time, so the wait follows Time.timeScale. A delay of 0 or less invokes
    /// the callback at once, inside StartCoroutine.
    /// </summary>
    private IEnumerator DelayActionCoroutine(float delayTime, UnityAction callback)
    {
        float count = 0;

        while (count < delayTime)
        {
            count += Time.deltaTime;

            yield return null;
        }

        callback.Invoke();
    }

    /// <summary>
    /// On player death the gold is reset and no end-of-turn update runs, the state becomes END, and
    /// the forced "level_failed" banter runs before the exit. Otherwise the turn is closed, and the
    /// campaign either moves to the next wave or, after the last wave, marks victory and exits
    /// after an "end" story or "level_cleared" banter.
    /// </summary>
    public void EndWave(bool playerDead)
    {
        Debug.Log("EndWave");

        m_CampaignUIController.HideReport();

        OnTurnEndEvent?.Invoke();

        if(playerDead)
        {
            ResetGold();
        }
        else
        {
            EndTurnUpdate();
        }

        if (CurrentWave < currentStage.waves.Count || playerDead)
        {
            if(playerDead)
            {
                isVictory = false;

                ChangeState(CampaignStates.END);

                if(banterSystem.PlayGenericBanter("level_failed", true))
                {
                    sayDialogue.OnCampaignDialogueEnded += OnEndDialogueDone;
                }
                else
                {
                    ExitCampaign();
                }
                
                return;
            }

            banterSystem.PlayGenericBanter("wave_cleared");

            OnWaveClearedEvent?.Invoke();

            NextWave();
        }
        else
        {
            isVictory = true;

            if (banterSystem.IsStoryDialoguePlayable("end"))
            {
                banterSystem.PlayStageStoryDialogue("end");
                sayDialogue.OnCampaignDialogueEnded += OnEndDialogueDone;
            }
            else if (banterSystem.PlayGenericBanter("level_cleared", true))
            {
                sayDialogue.OnCampaignDialogueEnded += OnEndDialogueDone;
            }
            else
            {
                ExitCampaign();
            }
        }
    }

    /// <summary>
    /// Unsubscribes itself so the exit runs once per dialogue.
    /// </summary>
    private void OnEndDialogueDone()
    {
        sayDialogue.OnCampaignDialogueEnded -= OnEndDialogueDone;

        Debug.Log("DialogEnd");

        ExitCampaign();
    }

    /// <summary>
    /// Raises the player's cleared-stage count only on victory and only when this stage index is
    /// higher. The result stores fixed gold plus looted gold: on victory the full amount and the
    /// stage items, on defeat the defeat gold and half the loot by integer division (75 becomes
    /// 37). The scene then changes to the debug map, to a possible event scene, or to the default
    /// VN scene.
    /// </summary>
    private void ExitCampaign()
    {
        Debug.Log("CampaignExit");

        if(GameUtility.GetGamePlayer() != null && 
            DataContainerBase<CampaignDataContainer>.Instance.selectedCampaignStageIndex > GameUtility.GetGamePlayer().CampaignClearedStages &&
            isVictory)
        {
            GameUtility.GetGamePlayer().CampaignClearedStages = DataContainerBase<CampaignDataContainer>.Instance.selectedCampaignStageIndex;
        }

        CampaignResult campaignResult = new CampaignResult();
        campaignResult.stageID = DataContainerBase<CampaignDataContainer>.Instance.selectedCampaignStageIndex;
        campaignResult.waveCleared = CurrentWave;
        campaignResult.isVictory = isVictory;

        if(isVictory)
        {
            campaignResult.fixedGold = currentStage.victoryGold;
            campaignResult.goldLooted = m_CurrentRecievedGold;

            for (int i = 0; i < currentStage.items.Count; i++)
            {
                ItemObject itemObject = new ItemObject(currentStage.items[i].itemID, currentStage.items[i].quantity);
                campaignResult.items.Add(itemObject);
            }

            campaignAchievementManager.UnlockAchievementStageClear(DataContainerBase<CampaignDataContainer>.Instance.selectedCampaignStageIndex);
        }
        else
        {
            campaignResult.fixedGold = currentStage.defeatGold;
            campaignResult.goldLooted = m_CurrentRecievedGold / 2;

            campaignAchievementManager.UnlockAchievementFirstCampaignLose();
            campaignAchievementManager.UnlockAchievementAccumulatedLoses();
        }

        DataContainerBase<CampaignDataContainer>.Instance.campaignResult = campaignResult;

        DataContainerBase<EventScenesManager>.Instance.GetPossibleEndCampaignScenes();

        if (debugMode)
        {
            BELRENEXSingletonBase<SceneService>.Instance.LoadScene("campaignMapTestScene");
        }
        else
        {
            DataContainerBase<TimeDataContainer>.Instance.SetDateTime(16, 0);

            if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes)
            {
                // When every possible scene is generic, a random one plays. Otherwise the top-most
                // event plays.
                if(DataContainerBase<EventScenesManager>.Instance.AllGenericCampaignScenes)
                {
                    DataContainerBase<EventScenesManager>.Instance.PlayRandomScenes();
                }
                else
                {
                    DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent();
                }                   
                
                return;
            }

            BuildEndCampaignDefaultEndScene();
        }
    }

    /// <summary>
    /// Builds a dynamic VN scene from an empty list of entries and loads the VN scene.
    /// </summary>
    public void BuildEndCampaignDefaultEndScene()
    {
        List<string> campaignDynamicScene = new List<string>();

        DataContainerBase<VNDataManager>.Instance.GenerateDynamicScene(campaignDynamicScene.ToArray());

        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
    }

    /// <summary>
    /// Returns the living characters in that side's slots, in slot order, leaving out skipCharacter
    /// if given. A side other than PLAYER or ENEMY gives an empty list.
    /// </summary>
    public List<CampaignCharacterController> GetCharactersOfSide(BattleSide side, CampaignCharacterController skipCharacter = null)
    {
        List<CampaignCharacterController> unitsFound = new List<CampaignCharacterController>();

        List<FieldPosition> positionsToCheck = new List<FieldPosition>();

        switch (side)
        {
            case BattleSide.PLAYER:
            {
                positionsToCheck = alliedPositions;
                break;
            }

            case BattleSide.ENEMY:
            {
                positionsToCheck = enemyPositions;
                break;
            }
        }

        foreach (FieldPosition fieldPos in positionsToCheck)
        {
            if (fieldPos.AssignedCharacterController != null && fieldPos.AssignedCharacterController.IsAlive)
            {
                if (skipCharacter == null || fieldPos.AssignedCharacterController != skipCharacter)
                {
                    unitsFound.Add(fieldPos.AssignedCharacterController);
                }
            }
        }

        return unitsFound;
    }

    /// <summary>
    /// List.Find returns null when no battle character has the entity ID.
    /// </summary>
    public CampaignCharacterController FindCharacter(int entityID)
    {
        return battleCharacters.Find(x => x.EntityID == entityID);
    }

    /// <summary>
    /// Stores the state, runs its entry work, then raises OnCampaignStateChangedEvent. Entering
    /// SELECTING_ACTION enables controls, and outside debug mode it may start limit break tutorial
    /// 1 (full charge, first time) or tutorial 2 (limit break just used, tutorial 1 done).
    /// RESOLVING_ACTIONS disables controls and starts the queue after half a second.
    /// </summary>
    public void ChangeState(CampaignStates state)
    {
        m_CampaignState = state;

        switch (state)
        {
            case CampaignStates.SELECTING_ACTION:
            {
                m_CampaignUIController.ShowReport(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("selectActionText"));
                SetControlsActive(true);

                bool bantred = false;

                if (!debugMode)
                {
                    if (hasLimitBreakSkill && squire.CharacterData.Charge >= squire.CharacterData.MaxCharge
                        && !DataContainerBase<VNDataManager>.Instance.GetBool("campaign_limit_break_tutorial_1")
                        && limitBreakTutorial != null)
                    {
                        Debug.Log("tut");
                        limitBreakTutorial.StartTutorial1();

                        bantred = true;
                    }

                    else if(limitBreakUsed &&
                        DataContainerBase<VNDataManager>.Instance.GetBool("campaign_limit_break_tutorial_1") &&
                        !DataContainerBase<VNDataManager>.Instance.GetBool("campaign_limit_break_tutorial_2") && limitBreakTutorial != null)
                    {
                        limitBreakTutorial.StartTutorial2();

                        bantred = true;
                    }
                }

                // Only one special banter plays per turn: bandit first attack, then slime, wolf
                // and bandit boss summons, then first barrier. A played banter blocks controls
                // until SpecialBanterEnded.
                if(!bantred)
                {
                    bool banterPlayed = false;

                    if (banditFirstAttackBanter)
                    {
                        Debug.Log("bandit_first_attack");
                        banterPlayed = banterSystem.PlaySpecialDialogue("bandit_first_attack");
                    }
                    else if (slimeBossSummonBanter)
                    {
                        Debug.Log("slime_boss_summon");
                        banterPlayed = banterSystem.PlaySpecialDialogue("slime_boss_summon");
                    }
                    else if (wolfBossSummonBanter)
                    {
                        Debug.Log("wolf_boss_summon");
                        banterPlayed = banterSystem.PlaySpecialDialogue("wolf_boss_summon");
                    }
                    else if (banditBossSummonBanter)
                    {
                        Debug.Log("bandit_boss_summon");
                        banterPlayed = banterSystem.PlaySpecialDialogue("bandit_boss_summon");
                    }
                    else if(barrierUsed)
                    {
                        Debug.Log("first_barrier");
                        banterPlayed = banterSystem.PlaySpecialDialogue("first_barrier");
                    }

                    if (banterPlayed)
                    {
                        SetControlsActive(false);
                        sayDialogue.OnCampaignDialogueEnded += SpecialBanterEnded;
                    }
                }

                // All one-shot flags clear here, including ones that lost to a higher-priority
                // banter this turn.
                limitBreakUsed = false;

                banditFirstAttackBanter = false;
                slimeBossSummonBanter = false;
                wolfBossSummonBanter = false;
                banditBossSummonBanter = false;
                barrierUsed = false;

                cheerUsed = false;

                break;
            }
            case CampaignStates.RESOLVING_ACTIONS:
            {
                SetControlsActive(false);

                DelayAction(.5f, () =>
                {
                    ProcessNextAction();
                });

                break;
            }
            case CampaignStates.TRANSISTIONING:
            {
                SetControlsActive(false);

                break;
            }
            case CampaignStates.END:
            {
                break;
            }
        }

        OnCampaignStateChangedEvent?.Invoke();
    }

    /// <summary>
    /// Unsubscribes itself and gives controls back after the special banter ends.
    /// </summary>
    public void SpecialBanterEnded()
    {
        sayDialogue.OnCampaignDialogueEnded -= SpecialBanterEnded;

        SetControlsActive(true);
    }

    /// <summary>
    /// Ignored outside SELECTING_ACTION. The action takes the current limit break mode, and the
    /// squire is queued first unless the action is Cheer. GetTurnSequence adds the rest before the
    /// state moves to resolving.
    /// </summary>
    public void SelectAction(int index)
    {
        if (m_CampaignState != CampaignStates.SELECTING_ACTION)
        {
            return;
        }

        selectedAction = squire.actions[index];
        selectedAction.limitBreakMode = limitBreakMode;
        selectedActionIndex = index;

        limitBreakUsed = limitBreakMode;

        if(limitBreakUsed)
        {
            campaignAchievementManager.UnlockAchievementUseLimitBreak(index);
        }

        if(!(selectedAction is CheerAction))
        {
            characterTurnSequence.Add(squire);
        }

        GetTurnSequence();

        OnPlayerActionSelectedEvent?.Invoke(index);
        OnAnyButtonPressedEvent?.Invoke();

        idleTime = 0;

        ChangeState(CampaignStates.RESOLVING_ACTIONS);
    }

    /// <summary>
    /// Living enemies are added in slot order, a cheering squire after them, and the knight always
    /// last. For example, with two enemies and an attack the order is squire, enemy 0, enemy 1,
    /// knight. With Cheer it is enemy 0, enemy 1, squire, knight.
    /// </summary>
    private void GetTurnSequence()
    {
        for (int i = 0; i < enemyPositions.Count; i++)
        {
            if (enemyPositions[i].AssignedCharacterController != null && enemyPositions[i].AssignedCharacterController.IsAlive)
            {
                characterTurnSequence.Add(enemyPositions[i].AssignedCharacterController);
            }
        }

        if(selectedAction is CheerAction)
        {
            characterTurnSequence.Add(squire);
        }

        characterTurnSequence.Add(knight);
    }

    /// <summary>
    /// Returns the controller's own list objects, so changes made by callers affect the battle
    /// state.
    /// </summary>
    public List<FieldPosition> GetSidePositions(BattleSide side)
    {
        switch (side)
        {
            case BattleSide.PLAYER:
                return alliedPositions;
            case BattleSide.ENEMY:
                return enemyPositions;
            default:
                return null;
        }
    }

    /// <summary>
    /// GetCharactersOfSide already leaves out dead characters, so this is true exactly when that
    /// side has no living character in its slots.
    /// </summary>
    public bool CheckIfAllInSideIsDead(BattleSide side)
    {
        bool areDead = true;

        List<CampaignCharacterController> characters = GetCharactersOfSide(side);

        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].IsAlive)
            {
                areDead = false;
            }
        }

        return areDead;
    }

    public void ResetGold()
    {
        m_CurrentRecievedGold = 0;
        m_CampaignUIController.SetGold(m_CurrentRecievedGold);
    }

    /// <summary>
    /// Returns the dialogue component so callers can subscribe to OnCampaignDialogueEnded.
    /// </summary>
    public CampaignSayDialogue SayDialogue(Queue<CampaignSayParams> config, bool userInput = true, bool autoPlay = false, bool forcePlay = false)
    {
        sayDialogue.InitAndPlayText(config, userInput, autoPlay, forcePlay);

        return sayDialogue;
    }

    private void OnWaveTransitionDone()
    {
        OnWaveTransitionDoneEvent?.Invoke();
    }

    public CampaignUIController CampaignUIController { get { return m_CampaignUIController; } }

    /// <summary>
    /// param[2] is the attacker. A hit on the knight by any listed bandit mob ID requests the
    /// bandit first-attack banter, unless the VN flag shows it has been seen.
    /// </summary>
    public void KnightHurtHandler(object[] param)
    {
        CampaignCharacterController enemy = param[2] as CampaignCharacterController;

        List<int> bandits = new List<int>() { 13, 14, 15, 23, 24, 25, 27, 28, 29 };

        if (enemy != null && bandits.Contains(enemy.CharacterData.MobID)
            && !DataContainerBase<VNDataManager>.Instance.GetBool("bandit_first_attack"))
        {
            banditFirstAttackBanter = true;
        }
    }

    /// <summary>
    /// Plays loot banter and raises OnLootEvent.
    /// </summary>
    public void OnLoot()
    {
        banterSystem.PlayGenericBanter("loot");

        OnLootEvent?.Invoke();
    }

    public void OnIdle()
    {
        OnIdleEvent?.Invoke();
    }
}
