/*
 * Builds campaign battle mobs from parsed mob data and reports progress through small task objects
 * that callers poll. SpawnWave runs a coroutine that spawns one mob per field position in order,
 * waits on each LoadingMobTask before starting the next, and publishes the whole list at the end.
 * Each SpawnAtSlot overload resolves a Mob and starts SpawnAtSlotAsync. That coroutine
 * instantiates the mob prefab and its sprite-animation prefab, fills in stats, actions, behaviour
 * and hit type, then loads or reuses the animation sprites. Skill-set and action XML are parsed
 * lazily on first use and kept for the spawner's lifetime, as is a sprite cache keyed by the mob's
 * sprite name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using ObriTro;

[Serializable]
public class CampaignSpawner : MonoBehaviour
{
    /// <summary>
    /// Parsed skill-set and action catalogs, loaded on the first spawn and reused by every later
    /// spawn from this spawner.
    /// </summary>
    private SkillSetData skillSetData;
    private RPGActions rpgActions;
    
    
    
    /// <summary>
    /// Given to each spawned controller as its EntityID and incremented after each spawn, so IDs
    /// are unique within one spawner; a mob with id 0 returns early and uses no ID.
    /// </summary>
    private int nextSpawnEntityID = 0;

    private BELRENEXAction spawnWaveCallback;
    
    /// <summary>
    /// Returns at once; callers poll task.isDone and read campaignCharacterControllers only after
    /// it turns true.
    /// </summary>
    public LoadingWaveTask SpawnWave(List<FieldPosition> fieldPositions, EnemyWave enemyWave)
    {
        LoadingWaveTask task = new LoadingWaveTask();
        StartCoroutine(SpawnWaveAsync(fieldPositions, enemyWave, task));
        return task;
    }

    /// <summary>
    /// The result list has one entry per field position, in order, with null where nothing spawned.
    /// </summary>
    private IEnumerator SpawnWaveAsync(List<FieldPosition> fieldPositions, EnemyWave enemyWave, LoadingWaveTask task)
    {
        List<CampaignCharacterController> enemies = new List<CampaignCharacterController>();
        for (int i = 0; i < fieldPositions.Count; i++)
        {
            // Positions beyond the wave's units get no spawn. For example, 3 positions and 2 units
            // give [mob0, mob1, null]. A null task, or a task whose controller is null, also
            // leaves that slot null.
            LoadingMobTask loadTask = i < enemyWave.units.Count ? SpawnAtSlot(fieldPositions[i], BattleSide.ENEMY, i, enemyWave.units[i]) : null;
            CampaignCharacterController newEnemy = null;
            if (loadTask != null)
            {
                // Waiting here loads slots one at a time. Each mob's sprites are therefore cached
                // before the next mob with the same sprite looks them up.
                while (!loadTask.isDone)
                {
                    yield return null;
                }
                newEnemy = loadTask.campaignCharacterController;
            }
            
            enemies.Add(newEnemy);
        }

        task.campaignCharacterControllers = enemies;
        task.isDone = true;
    }

    /// <summary>
    /// Spawns the given Mob directly, with its HP shown.
    /// </summary>
    public LoadingMobTask SpawnAtSlot(FieldPosition fieldPosition, BattleSide side, int slotNum, Mob unit)
    {
        LoadingMobTask task = new LoadingMobTask();
        StartCoroutine(SpawnAtSlotAsync(fieldPosition, side, slotNum, unit, false, task));
        return task;
    }

    /// <summary>
    /// Looks the mob up by ID in the campaign map data and returns null, starting nothing, when no
    /// mob matches.
    /// </summary>
    public LoadingMobTask SpawnAtSlot(FieldPosition fieldPosition, BattleSide side, int slotNum, int mobID)
    {
        Mob mob = ObriTro.GameLoader.Instance.CampaignMapDataParser.GetMob(mobID);

        if (mob == null)
            return null;

        LoadingMobTask task = new LoadingMobTask();
        StartCoroutine(SpawnAtSlotAsync(fieldPosition, side, slotNum, mob, false, task));

        return task;
    }

    /// <summary>
    /// Resolves the unit's mobID like the int overload; the unit's hideHP flag counts only when it
    /// equals 1.
    /// </summary>
    public LoadingMobTask SpawnAtSlot(FieldPosition fieldPosition, BattleSide side, int slotNum, Unit unit)
    {
        Mob mob = ObriTro.GameLoader.Instance.CampaignMapDataParser.GetMob(unit.mobID);

        if (mob == null)
            return null;
        LoadingMobTask task = new LoadingMobTask();
        bool hideHP = unit.hideHP == 1;
        StartCoroutine(SpawnAtSlotAsync(fieldPosition, side, slotNum, mob, hideHP, task));

        return task;
    }

    /// <summary>
    /// Sprite cache keyed by the mob's sprite name. Each entry holds one dictionary per
    /// AnimationSpriteLoader, in the loader order of the first mob that loaded it.
    /// </summary>
    Dictionary<string, List<Dictionary<string, Sprite>>> mobLoadedSprites = new Dictionary<string, List<Dictionary<string, Sprite>>>();

    private Dictionary<int, bool> mobLoadingStatuses = new Dictionary<int, bool>();

    IEnumerator SpawnAtSlotAsync(FieldPosition fieldPosition, BattleSide side, int slotNum, Mob mob, bool hideHP, LoadingMobTask task)
    {
        // A mob with id 0 stands for an empty slot: the task finishes at once with a null
        // controller, and no object is created.
        if(mob.id == 0)
        {
            task.campaignCharacterController = null;
            task.isDone = true;
            yield break;
        }

        GameObject pref = AssetService.Instance.GetRegularAsset<GameObject>("CampaignPrefabs/Mob");
        if (pref == null)
            Debug.Log("Null");

        // The prefab is created as a child of the slot; its position and scale are adjusted below.
        GameObject newMob = Instantiate(pref, fieldPosition.Slot);

        newMob.name = mob.name;

        CampaignCharacterController campaignCharacterController = newMob.GetComponent<CampaignCharacterController>();
        campaignCharacterController.EntityID = nextSpawnEntityID;
        campaignCharacterController.BattleSide = side;
        campaignCharacterController.hideHP = hideHP;

        GameObject sprite = AssetService.Instance.GetRegularAsset<GameObject>("CampaignPrefabs/MobSpriteAnimations/" + mob.sprite + "AnimationTest");
        campaignCharacterController.characterSpriteController = (Instantiate(sprite, newMob.transform)).GetComponent<CharacterSpriteController>();
        campaignCharacterController.characterSpriteController.characterController = campaignCharacterController;

        campaignCharacterController.characterSpriteController.transform.localScale = new Vector3(mob.spriteScale, mob.spriteScale, 1.0f);
        campaignCharacterController.characterSpriteController.voiceData = mob.voiceData;
        campaignCharacterController.characterSpriteController.ActivatePlusLevelParticle(mob.plusLevel);

        campaignCharacterController.fieldPosition = fieldPosition;

        // Enemies start 25 world units to the right of their slot. SetParent keeps world position
        // by default, so the offset survives the reparent that follows.
        if (side == BattleSide.ENEMY)
            newMob.transform.position = fieldPosition.Slot.position + new Vector3(25.0f, 0.0f, 0.0f);

        newMob.transform.SetParent(fieldPosition.Slot);

        // Scale is reset to 1 after parenting so the mob matches the slot's own scale.
        newMob.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        newMob.name = mob.name;

        nextSpawnEntityID++;

        // Stats are copied from the mob record; MobID is set afterwards because the constructor
        // takes no id.
        campaignCharacterController.CharacterData = new CampaignCharacterData(
                                                                mob.name,
                                                                mob.altName,
                                                                mob.attack, mob.baseHP,
                                                                mob.str, mob.intel, mob.cha,
                                                                mob.speed, mob.gold);
        campaignCharacterController.CharacterData.MobID = mob.id;

        // Enemy types other than Slime, Wolf and Bandit leave m_enemyType at whatever the
        // controller already holds.
        switch (mob.enemyType)
        {
            case "Slime":
                campaignCharacterController.m_enemyType = EnemyType.Slime;
                break;
            case "Wolf":
                campaignCharacterController.m_enemyType = EnemyType.Wolf;
                break;
            case "Bandit":
                campaignCharacterController.m_enemyType = EnemyType.Bandit;
                break;
            default:
                break;
        }

        // Both catalogs are loaded here, before the skill-set lookup that depends on them.
        if(skillSetData == null)
            LoadSkillSetData();
        if (rpgActions == null)
            LoadRPGActions();
        
        // The first skill set whose key equals mob.skillSet is used; with no match the mob gets no
        // actions and no selectActionChance.
        SkillSet skillSet = skillSetData.skillsets.Find(x => x.key == mob.skillSet);

        if(skillSet != null)
        {
            campaignCharacterController.selectActionChance = skillSet.selectChance;

            // Each skill-set action is built only when its key also exists in the action catalog
            // and is one of the seven keys handled below; any other key is skipped.
            foreach (SkillSetAction ssAction in skillSet.actions)
            {
                RPGAction rpgAction = rpgActions.actions.Find(x => x.key == ssAction.key);
                if (rpgAction != null)
                {
                    LocalizationService ls = LocalizationService.Instance;

                    CampaignAction campaignAction = null;
                    switch (ssAction.key)
                    {
                        case "Attack":
                            // Display texts are localisation keys formed by prefixing the catalog
                            // name with NORMAL_, LIMIT_ and ACTION_, while the description passes
                            // through unlocalised. Every action type receives the same skill-set
                            // timing and weighting values.
                            campaignAction = new AttackAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Taunt":
                            campaignAction = new TauntAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Heal":
                            campaignAction = new HealAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Loot":
                            campaignAction = new LootAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Cheer":
                            campaignAction = new CheerAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Barrier":
                            campaignAction = new BarrierAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        case "Summon":
                            campaignAction = new SummonAction(ls.GetXMLLocalizedText("NORMAL_" + rpgAction.name),
                                                            ls.GetXMLLocalizedText("LIMIT_" + rpgAction.name),
                                                            rpgAction.description, ls.GetXMLLocalizedText("ACTION_" + rpgAction.name),
                                                          ssAction.cooldown, ssAction.initialCooldown, ssAction.chargeIncrease,
                                                          ssAction.initialWeight, ssAction.weightIncrease, ssAction.resetWeight, ssAction.attribute);
                            break;
                        default:
                            break;
                    }

                    // Source links the action back to the mob that owns it before it joins the
                    // mob's action list.
                    if(campaignAction != null)
                    {
                        campaignAction.Source = campaignCharacterController;
                        campaignCharacterController.actions.Add(campaignAction);
                    }
                }
            }
        }
        


        // Unrecognised behaviour strings fall back to NormalBehavior, so mobBehavior is always set
        // before Initialize.
        switch (mob.behavior)
        {
            case "PlayerControl":
                campaignCharacterController.mobBehavior = new PlayerControlBehavior();
                break;
            case "Normal":
                campaignCharacterController.mobBehavior = new NormalBehavior();
                break;
            case "Healer":
                campaignCharacterController.mobBehavior = new HealerBehaviour();
                break;
            case "Boss1":
                campaignCharacterController.mobBehavior = new Boss1Behavior();
                break;
            case "Boss2":
                campaignCharacterController.mobBehavior = new Boss2Behavior();
                break;
            case "Boss3":
                campaignCharacterController.mobBehavior = new Boss3Behavior();
                break;
            default:
                campaignCharacterController.mobBehavior = new NormalBehavior();
                break;
        }
        
        campaignCharacterController.mobBehavior.Initialize(campaignCharacterController);

        // Attack types other than the four listed map to HitType.None.
        HitType hitType = HitType.None;

        switch (mob.attackType)
        {
            case "Slash":
                hitType = HitType.Slash;
                break;
            case "Bite":
                hitType = HitType.Bite;
                break;
            case "LightPound":
                hitType = HitType.LightPound;
                break;
            case "HeavyPound":
                hitType = HitType.HeavyPound;
                break;
            default:
                hitType = HitType.None;
                break;
        }
        campaignCharacterController.m_hitType = hitType;

        // The controller is exposed before sprites load, but isDone is set only at the end, so
        // callers must wait for it.
        task.campaignCharacterController = campaignCharacterController;

        // When the sprite is cached, the cached dictionary at each index is assigned to the loader
        // at that index; this relies on the prefab having at least as many loaders as the cached
        // list.
        if (mobLoadedSprites.ContainsKey(mob.sprite))
        {
            for (int i = 0; i < mobLoadedSprites[mob.sprite].Count; i++)
            {
                campaignCharacterController.characterSpriteController.AnimationSpriteLoaders[i].LoadedSprites = mobLoadedSprites[mob.sprite][i];
            }
        }
        else
        {
            Debug.LogError("LOADING SPRITE: " + mob.sprite);
            List<Dictionary<string, Sprite>> spritesOfLoaders = new List<Dictionary<string, Sprite>>();
            foreach (AnimationSpriteLoader loader in campaignCharacterController.characterSpriteController.AnimationSpriteLoaders)
            {
                // Loaders run one after another. Each one waits at end of frame until its
                // completion callback sets doneLoading, and its sprites are then collected in
                // order.
                bool doneLoading = false;
                loader.LoadSprites((object[] param) =>
                {
                    doneLoading = true;
                });

                while (!doneLoading)
                {
                    yield return new WaitForEndOfFrame();
                }

                spritesOfLoaders.Add(loader.LoadedSprites);
            }

            // The cache entry is added only after every loader has finished, so later spawns see a
            // complete list.
            mobLoadedSprites.Add(mob.sprite, spritesOfLoaders);
        }

        task.isDone = true;
    }

    private void LoadAssetComplete(object[] param)
    {
        
    }

    /// <summary>
    /// Tries an external XML file first and falls back to the bundled TextAsset. If neither exists,
    /// skillSetData is left unchanged.
    /// </summary>
    public void LoadSkillSetData()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SkillSetData));
        StringReader reader = null;
        string xmlData = AssetService.Instance.TryLoadXMLExternally("Campaign/SkillSetData");
        if (string.IsNullOrEmpty(xmlData))
        {
            TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "SkillSetData", false);
            if (textAsset == null)
                return;
            reader = new StringReader(textAsset.text);
        }
        else
        {
            reader = new StringReader(xmlData);
        }

        this.skillSetData = (SkillSetData)serializer.Deserialize(reader);
    }

    /// <summary>
    /// Same external-then-bundled loading as LoadSkillSetData, for the action catalog; rpgActions
    /// is left unchanged when neither source exists.
    /// </summary>
    public void LoadRPGActions()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(RPGActions));
        StringReader reader = null;
        string xmlData = AssetService.Instance.TryLoadXMLExternally("Campaign/RPGActions");
        if (string.IsNullOrEmpty(xmlData))
        {
            TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "RPGActions", false);
            if (textAsset == null)
                return;
            reader = new StringReader(textAsset.text);
        }
        else
        {
            reader = new StringReader(xmlData);
        }

        this.rpgActions = (RPGActions)serializer.Deserialize(reader);
    }
}

/// <summary>
/// Polling handle for SpawnWave; the list is assigned before isDone is set.
/// </summary>
public class LoadingWaveTask
{
    public bool isDone;
    public List<CampaignCharacterController> campaignCharacterControllers;
}

/// <summary>
/// Polling handle for one spawn; isDone is set last, and the controller may be null for an empty
/// slot.
/// </summary>
public class LoadingMobTask
{
    public bool isDone;
    public CampaignCharacterController campaignCharacterController;
}
