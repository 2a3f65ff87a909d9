/*
 * Ends a visual-novel scene as a Fungus command. OnEnter stops skip and auto modes, then runs a
 * series of builders that push end-of-scene notifications onto one shared stack. These cover stat
 * thresholds, birthdays, unlocked topics, relationship gains, campaign or gold results and
 * received items. If notifications exist and no target scene is set, the screen fades in on a
 * black background and the notifications are popped one by one. Each one receives PopNotifStack as
 * its callback. When the stack is empty, a fade-out runs and its handler ends the scene. Otherwise
 * the scene ends through the fade-out, or at once during instant skip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Fungus;
using ObriTro;

/// <summary>
/// We redefine public class without using namespace
/// </summary>
[CommandInfo("VN Manager", "End Scene", "Ends the scene and transitions to another one")]
public class EndScene : Fungus.Command
{
    /// <summary>
    /// Pushed by every builder and popped by PopNotifStack, so notifications display in reverse
    /// push order.
    /// </summary>
    Stack<EndSceneNotif> notifStack = new Stack<EndSceneNotif>();

    private bool shouldShowRelationshipChanges = false;
    public override void OnEnter()
    {
        // Read before any builder runs, because BuildGoldRecievedNotif later resets
        // totalGoldReceived to 0, and the campaign path first adds the squire cut to it.
        int gold = VNManager.Instance.totalGoldReceived;

        Debug.Log("Ending scene now");

        // Skip and auto modes are switched off so the notification dialogues wait for the player.
        if (VNManager.Instance.IsSkipping == true)
        {
            VNManager.Instance.ToggleSkip();
        }

        if (VNManager.Instance.IsAutoMode == true)
        {
            VNManager.Instance.ToggleAutoNext();
        }

        VNManager.Instance.VN_Status = VN_STATUSES.ENDIING;

        // The buttons panel is hidden only when the default say dialog carries this component.
        LoveEsquireSayDialogue sayDialogue = VNManager.Instance.DefaultSayDialog.GetComponent<LoveEsquireSayDialogue>();
        if(sayDialogue != null)
        {
            sayDialogue.SetButtonsPanelActive(false);
        }

        // Because of the stack, the display order is the reverse of this build order: items first,
        // then campaign or gold results, relationships, topics, birthdays, and limit-break notices
        // last.
        BuildLimitBreakNotifs();
        BuildBirthdayNotifs();
        BuildUnlockTopicsNotif();
        BuildRelationshipNotifs();

        // The campaign path calls BuildGoldRecievedNotif itself after adding the squire share, so
        // exactly one of the two gold paths runs.
        if(DataContainerBase<CampaignDataContainer>.Instance.campaignResult != null)
        {
            BuildCampaignEndNotif();
        }
        else
        {
            BuildGoldRecievedNotif();
        }

        BuildItemRecievedNotifs();

        // This must come after BuildItemRecievedNotifs, which still reads campaignResult for
        // reward items. Clearing it keeps the next scene from reporting the same campaign again.
        DataContainerBase<CampaignDataContainer>.Instance.campaignResult = null;
        // The same condition decides below whether notifications are shown. When a target scene is
        // set, built notifications are never popped.
        bool shouldTransition = notifStack.Count > 0 && DataContainerBase<VNDataManager>.Instance.HasTargetSceneData == false;
        SplitCharacterController.Instance.RemoveAllCharacters(0f);
        

        // The black background sits behind the notification dialogues. Instance_OnFadeInDone
        // starts popping the stack once the fade-in finishes.
        if (notifStack.Count > 0 && DataContainerBase<VNDataManager>.Instance.HasTargetSceneData == false)
        {
            BackgroundManager.Instance.SwapBackground("Black");
            TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
        }

        // Subscribed in every case. The branches below unsubscribe it when they fade in directly
        // or end the scene themselves.
        TransitionHandler.Instance.OnFadeOutDone += Instance_OnFadeOutDone;

        AnalyticsService.Instance.EndVNScene(DataContainerBase<VNDataManager>.Instance.SceneToLoad, gold, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold);

        // After an end-scene time change, the flag is reset so it fires once, and the say UI is
        // hidden.
        if (DataContainerBase<TimeDataContainer>.Instance.JustDidEndSceneTimeChange == true)
        {
            DataContainerBase<TimeDataContainer>.Instance.JustDidEndSceneTimeChange = false;
            VNManager.Instance.DefaultSayDialog.GetComponent<LoveEsquireSayDialogue>().PublicHideUI();

            if (notifStack.Count > 0 && DataContainerBase<VNDataManager>.Instance.HasTargetSceneData == false)
            {
                // The fade-out is skipped here, and the notifications start from a fade-in. The
                // fade-out handler comes back later through PopNotifStack when the stack empties.
                TransitionHandler.Instance.OnFadeOutDone -= Instance_OnFadeOutDone;
                TransitionHandler.Instance.FadeInScene();
            }
            else
            {
                // With nothing to show, the time menu fades out, and its callback calls the
                // fade-out handler by hand, which ends the scene.
                GameMenuUITime.Instance.Fade(false, (object[] param) =>
                {
                    GameMenuUITime.Instance.SetRenderMode(false);
                    Instance_OnFadeOutDone();
                });
            }
        }
        else
        {
            // Instant skip bypasses the fade. It is switched off, and then either the
            // notifications start or the scene ends immediately.
            if(VNManager.Instance.IsInstantSkip)
            {
                TransitionHandler.Instance.OnFadeOutDone -= Instance_OnFadeOutDone;

                if (VNManager.Instance.IsInstantSkip == true)
                {
                    VNManager.Instance.ToggleInstaSkip();
                }

                if (notifStack.Count > 0 && DataContainerBase<VNDataManager>.Instance.HasTargetSceneData == false)
                {
                    TransitionHandler.Instance.FadeInScene();
                }
                else
                {
                    VNManager.Instance.EndVNScene();
                }
            }
            else
            {
                // The flag passed is true only when notifications will follow the fade.
                TransitionHandler.Instance.FadeOutScene(shouldTransition);
            }
        }
        
    }

    /// <summary>
    /// Removes itself first so that it runs once per subscription. It ends the VN scene only when
    /// there is nothing to show or a target scene is set. Otherwise the notifications proceed
    /// through the fade-in path.
    /// </summary>
    void Instance_OnFadeOutDone()
    {
        TransitionHandler.Instance.OnFadeOutDone -= Instance_OnFadeOutDone;

        if (notifStack.Count <= 0 || DataContainerBase<VNDataManager>.Instance.HasTargetSceneData)
        {
            VNManager.Instance.EndVNScene();
        }

    }

    /// <summary>
    /// Runs once per subscription. It shows the first notification and switches the time menu's
    /// render mode off.
    /// </summary>
    void Instance_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
        PopNotifStack();
        GameMenuUITime.Instance.SetRenderMode(false);
    }

    /// <summary>
    /// Each notification calls back here, so every call advances the chain by one. On an empty
    /// stack it re-subscribes the fade-out handler and fades out with false, and that handler ends
    /// the scene because the count is now 0.
    /// </summary>
    private void PopNotifStack()
    {
        if(notifStack.Count > 0)
        {
            notifStack.Pop().DisplayDialogue();

        }
        else
        {
            TransitionHandler.Instance.OnFadeOutDone += Instance_OnFadeOutDone;
            TransitionHandler.Instance.FadeOutScene(false);
        }
    }

    /// <summary>
    /// Reward items come from the campaign result and are added to the inventory. Items received
    /// during the scene produce a notification only and are not added here. Both use the localized
    /// "obtainedText" format with the item's name looked up by ID.
    /// </summary>
    private void BuildItemRecievedNotifs()
    {
        ItemData itemDataContainer = ObriTro.GameLoader.Instance.ItemData;
        List<ItemObject> rewardItems = new List<ItemObject>();
        
        if(DataContainerBase<CampaignDataContainer>.Instance.campaignResult != null)
        {
            CampaignResult campResult = DataContainerBase<CampaignDataContainer>.Instance.campaignResult;
            if(campResult.items != null)
            {
                rewardItems = campResult.items;
            }
        }

        List<ItemObject> lorebookItems = new List<ItemObject>();
        lorebookItems = DataContainerBase<VNDataManager>.Instance.ItemsRecieved;

        // Each reward item is added to the inventory before its notification is pushed, so the
        // inventory already holds it when the message appears.
        for(int i = 0; i < rewardItems.Count; i++)
        {
            DataContainerBase<InventoryDataContainer>.Instance.AddItem(rewardItems[i]);
            string itemRecievedText = string.Format(
               LocalizationService.Instance.GetLocalizedText("obtainedText"),
                    itemDataContainer.GetItemWithID(rewardItems[i].ItemID).name);

            ItemRecievedNotif endSceneItem = new ItemRecievedNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", itemRecievedText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(endSceneItem);
        }

        // These are pushed after the reward items, so they display before them.
        for(int i = 0; i < lorebookItems.Count; i++)
        {
            string itemRecievedText = string.Format(
               LocalizationService.Instance.GetLocalizedText("obtainedText"),
                    itemDataContainer.GetItemWithID(lorebookItems[i].ItemID).name);

            ItemRecievedNotif endSceneItem = new ItemRecievedNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", itemRecievedText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(endSceneItem);
        }


        // The lists are cleared so the items are not reported again. This assumes the container
        // and the campaign result hand out their own lists rather than copies.
        rewardItems.Clear();
        lorebookItems.Clear();

    }

    /// <summary>
    /// Pushes a gold notification only for a nonzero amount. Adding the gold, resetting
    /// totalGoldReceived and updating the accumulated total run in every case, including a zero
    /// amount.
    /// </summary>
    void BuildGoldRecievedNotif()
    {
        int goldReceived = VNManager.Instance.totalGoldReceived;
        if(goldReceived != 0)
        {
            string goldObtainedText = string.Format(
                LocalizationService.Instance.GetLocalizedText("goldObtainedText"),
                goldReceived);

            GoldRecievedNotif endSceneGold = new GoldRecievedNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", goldObtainedText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(endSceneGold);
        }
       


        // The amount is credited here and then zeroed, so a second call in the same scene adds
        // nothing.
        DataContainerBase<PlayerDataContainer>.Instance.AddGold(goldReceived);

        VNManager.Instance.totalGoldReceived = 0;



        // The running total is stored under "totalAccumulatedLootedGold" on the game player. When
        // no player exists it stays 0, and the achievement check below cannot pass.
        int totalAccumulatedGold = 0;
        if (GameUtility.GetGamePlayer() != null)
        {
            object totalGoldLooted = GameUtility.GetGamePlayer().GetData("totalAccumulatedLootedGold");
            if (totalGoldLooted != null)
            {
                totalAccumulatedGold = (int)totalGoldLooted;
            }

            totalAccumulatedGold += goldReceived;

            GameUtility.GetGamePlayer().SetData("totalAccumulatedLootedGold", totalAccumulatedGold);
        }

        if (AchievementService.Instance != null)
        {
            // The check needs more than 15000 accumulated gold on NORMAL difficulty. It unlocks
            // only when not already unlocked and when the achievement data is found; otherwise it
            // only logs.
            if (totalAccumulatedGold > 15000 && LEDataContainerManager.Instance.CurrentDifficulty == DIFFICULTIES.NORMAL)
            {
                if (!GameUtility.GetGameData().isAchievementUnlocked("93"))
                {
                    Achievement achievement = AchievementService.Instance.GetAchievementData("93");
                    if (achievement != null)
                    {
                        GameUtility.GetGameData().SetAchievementUnlocked("93");
                        PopupService.Instance.ShowNotifPanelPopup(LocalizationService.Instance.GetLocalizedText("achieveUnlockedText"), achievement.name, achievement.image);
                    }
                    else
                    {
                        Debug.LogError("Achievement data with id: 93 is not found");
                    }
                }
                else
                {
                    Debug.Log("Achievement is already unlocked");
                }
            }
        }
    }

    /// <summary>
    /// Splits the campaign's fixed and looted gold into shares and credits the player with only the
    /// squire share. It then pushes the breakdown notifications. They display as: stage cleared
    /// (victory only), totals, dues and taxes, knight and squire cuts, then gold received.
    /// </summary>
    void BuildCampaignEndNotif()
    {
        CampaignResult camResult = DataContainerBase<CampaignDataContainer>.Instance.campaignResult;

        string misClearText = "";

        if(camResult.isVictory)
        {
            misClearText = string.Format(LocalizationService.Instance.GetLocalizedText("stageClearedText"), camResult.stageID);
            SoundService.Instance.PlaySFX("VictorySFX", true);
        }
        else
        {
            SoundService.Instance.PlaySFX("LoseSFX", true);
        }

        // The shares are computed in float and truncated to int one at a time, so their sum can
        // fall short of the truncated total.
        float fixed_gold = camResult.fixedGold;
        float loot_gold = camResult.goldLooted;
        float total_gold = fixed_gold + loot_gold;


        float percentageKings = total_gold * CampaignResult.KING_DUE;
       
        float percentageTax = total_gold * CampaignResult.INCOME_TAX;
        float percentageWelfare = total_gold * CampaignResult.WELLFARE;
        float percentageHughs = total_gold * CampaignResult.KNIGHT_CUT;
        float percentageSquires = total_gold * CampaignResult.SQUIRE_CUT;
        int int_total = (int)(total_gold);
        int int_kingsRation = (int)(percentageKings);
        int int_tax = (int)(percentageTax);
        int int_welfare = (int)(percentageWelfare);
        int int_hughs = (int)(percentageHughs);
        int int_squires = (int)(percentageSquires);
        // The leftover from truncation goes to the king's share. For example, with a total of 1000
        // and truncated shares summing to 997, int_extraBit is 3, and the king's share grows by 3.
        int int_extraBit = int_total - (int_tax + int_welfare + int_hughs + int_squires + int_kingsRation);
        int_kingsRation += int_extraBit;

        // Only the squire cut reaches the player. It is added to totalGoldReceived, which
        // BuildGoldRecievedNotif then credits and resets.
        VNManager.Instance.totalGoldReceived += int_squires;
        BuildGoldRecievedNotif();

        string mercenaryHughsText = string.Format(
                   LocalizationService.Instance.GetLocalizedText("hughsCutText"), CampaignResult.KNIGHT_CUT.ToString("P"), int_hughs);

        string mercenarySquiresText = string.Format(
                   LocalizationService.Instance.GetLocalizedText("squiresCutText"), CampaignResult.SQUIRE_CUT.ToString("P"), int_squires);

        string goldTextMercenary = mercenaryHughsText + "\n" + mercenarySquiresText;

        EndSceneNotif endGoldMercenary = new EndSceneNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", goldTextMercenary,
                new UnityEngine.Events.UnityAction(PopNotifStack));

        // This is pushed after the gold-received notification, so it displays before it.
        notifStack.Push(endGoldMercenary);

        string kingsRationText = string.Format(
                    LocalizationService.Instance.GetLocalizedText("kingsDuesText"), CampaignResult.KING_DUE.ToString("P"), int_kingsRation);

        string incomeTaxText = string.Format(
            LocalizationService.Instance.GetLocalizedText("incomeTaxText"), CampaignResult.INCOME_TAX.ToString("P"), int_tax);

        string welfareSystemText = string.Format(
            LocalizationService.Instance.GetLocalizedText("welfareSystemText"), CampaignResult.WELLFARE.ToString("P"), int_welfare);

        string goldText = kingsRationText + "\n" + incomeTaxText + "\n" + welfareSystemText;

        EndSceneNotif endGoldShare = new EndSceneNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", goldText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

        notifStack.Push(endGoldShare);

        // The fixed gold is labelled as a mission-clear reward on victory and as a welfare bonus
        // otherwise, with the lowercased localized gold word appended.
        string baseBonusText = camResult.isVictory ? LocalizationService.Instance.GetLocalizedText("misClearRewardText"): LocalizationService.Instance.GetLocalizedText("welfSystemBonusText");

        baseBonusText = baseBonusText + " " + (int)fixed_gold + " " + LocalizationService.Instance.GetLocalizedText("goldText").ToLower();

        string goldLootText = string.Format(
                    LocalizationService.Instance.GetLocalizedText("goldLootText"), (int)loot_gold);

       

        string totalText = string.Format(
            LocalizationService.Instance.GetLocalizedText("totalGoldText"), (int)total_gold);

        string goldText3 = baseBonusText + "\n" + goldLootText + "\n" + totalText;

        EndSceneNotif endGoldTotal = new EndSceneNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", goldText3,
                new UnityEngine.Events.UnityAction(PopNotifStack));

        notifStack.Push(endGoldTotal);

        AnalyticsService.Instance.CampaignEnd(camResult.stageID, DataContainerBase<PlayerDataContainer>.Instance.StrValue, 
            DataContainerBase<PlayerDataContainer>.Instance.IntValue, DataContainerBase<PlayerDataContainer>.Instance.ChaValue, 
            int_squires, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold, camResult.waveCleared, camResult.isVictory ? 1 : 0);


        // misClearText is set only on victory, so defeats get no stage-cleared line. Pushed last,
        // this notification displays first.
        if (!string.IsNullOrEmpty(misClearText))
        {
            EndSceneNotif endMisClear = new EndSceneNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", misClearText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(endMisClear);
        }
    }

    /// <summary>
    /// Pushes one notification per unlocked topic, naming the girl found through the topic's girl
    /// ID. The list is then cleared, which empties the manager's list if it is returned by
    /// reference.
    /// </summary>
    void BuildUnlockTopicsNotif()
    {
        List<TopicGirlTopics> topics = DataContainerBase<VNDataManager>.Instance.unlockedTopics;

        for (int i = 0; i < topics.Count; i++)
        {
            string unlockTopicText = string.Format(
                LocalizationService.Instance.GetLocalizedText("newTopicsUnlockText"), DataContainerBase<GirlsDataContainer>.Instance.GetGirl((Girls)topics[i].grillID).girlData.CharacterName);

            UnlockTopicNotif unlockTopicNotif = new UnlockTopicNotif(BELRENEXCommandConverter.GetCharacter("", true),
                "", unlockTopicText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(unlockTopicNotif);
        }

        topics.Clear();
    }

    /// <summary>
    /// Pops relationship changes from VNManager until it returns null. For each girl it may push an
    /// arc notification and then always a relationship notification. Since the relationship
    /// notification is pushed second, it displays before the arc one.
    /// </summary>
    void BuildRelationshipNotifs()
    {
        VNGirlRelationshipContainer girlRelData = null;

        do
        {
            girlRelData = VNManager.Instance.GetAndPopRelationshipChangedGirl();

            if (girlRelData != null)
            {
                GirlData girlData = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(girlRelData.girl).girlData;

                // A CharacterName of "Amelie" is shown through the localized "Amy" text, while the
                // speaking character is still looked up by CharacterName.
                string girlName = girlData.CharacterName.Equals("Amelie") ? LocalizationService.Instance.GetLocalizedText("Amy") : girlData.CharacterName;

                string relLocalizeText = LocalizationService.Instance.GetXMLLocalizedText(girlName);

                Fungus.Character character = BELRENEXCommandConverter.GetCharacter(girlData.CharacterName, true);



                string relText = "";


                string girlArcString = GirlData.GetArcScenesVar(girlRelData.girl);


                // An arc notice is pushed when the highest arc is ahead of the highest animated
                // arc. For arc Four, the girl's arc-scene variable must also parse to at least 3.
                // int.Parse requires that variable to hold an integer string.
                if(girlData.GetHighestAnimatedArc() < girlData.GetHighestArc() && girlData.GetHighestArc() == GirlData.ArcNumber.Four && int.Parse(DataContainerBase<VNDataManager>.Instance.GetData(girlArcString)) >= 3)
                {
                    relText = relLocalizeText + " " + LocalizationService.Instance.GetLocalizedText("feltCloserText");
                    ArcSceneNotif ArcNotif = new ArcSceneNotif(character, girlName, relText, new UnityEngine.Events.UnityAction(PopNotifStack));
                    notifStack.Push(ArcNotif);
                }
                else if(girlData.GetHighestAnimatedArc() < girlData.GetHighestArc() && girlData.GetHighestArc() != GirlData.ArcNumber.Four)
                {
                    relText = relLocalizeText + " " + LocalizationService.Instance.GetLocalizedText("feltCloserText");
                    ArcSceneNotif ArcNotif = new ArcSceneNotif(character, girlName, relText, new UnityEngine.Events.UnityAction(PopNotifStack));
                    notifStack.Push(ArcNotif);
                }
                

                // relText is rebuilt here, so the arc text above does not carry into this
                // notification.
                relText = string.Format(LocalizationService.Instance.GetLocalizedText("relIncreasedText"),
                            relLocalizeText, girlRelData.value) + " \n";


                // A bonus line is appended only when the bonus is positive.
                int bonusRel = GirlsDataContainer.GetGirlBonusRelationship(girlRelData.girl, girlRelData.value);

                if (bonusRel > 0)
                {
                    relText += string.Format(
                        LocalizationService.Instance.GetLocalizedText("addStatIncreaseText"), bonusRel);
                }

                EndSceneRelationshipNotif endScenegirlRel = new EndSceneRelationshipNotif(character,
                     girlName, relText, new UnityEngine.Events.UnityAction(PopNotifStack));

                AnalyticsService.Instance.RelationshipChange(DataContainerBase<VNDataManager>.Instance.SceneToLoad, girlRelData.girl.ToString(), girlRelData.value, bonusRel, (int)girlData.Affection);

                notifStack.Push(endScenegirlRel);
            }
        }
        while (girlRelData != null);
    }

    /// <summary>
    /// Drains the shared static queue, so each girl is announced once. Every dequeued entry becomes
    /// one notification.
    /// </summary>
    private void BuildBirthdayNotifs()
    {
        while(UnlockBirthdayCommand.GirlsToPrompt.Count > 0)
        {
            string info = UnlockBirthdayCommand.GenerateUnlockBirthdayString(UnlockBirthdayCommand.GirlsToPrompt.Dequeue());
            EndSceneNotif endScenegirlRel = new EndSceneNotif(BELRENEXCommandConverter.GetCharacter("", true),
                      "", info,
                      new UnityEngine.Events.UnityAction(PopNotifStack));

            notifStack.Push(endScenegirlRel);
        }
    }
    /// <summary>
    /// Each stat reaching 7 triggers its notice once. The matching VN flag is set to 1, and the
    /// flag is read as already notified on later scenes. Reaching 10 in a stat unlocks its
    /// achievement on every call, without a flag.
    /// </summary>
    void BuildLimitBreakNotifs()
    {
        string lbInt = "notif_int_levelseven";
        string lbStr = "notif_str_levelseven";
        string lbCha = "notif_cha_levelseven";

        string lbAll = "notif_all_seven";

        // Each flag is read before any of them is set in this method, so one call can push several
        // notices.
        bool shouldNotifyInt = !DataContainerBase<VNDataManager>.Instance.GetBool(lbInt);
        bool shouldNotifyStr = !DataContainerBase<VNDataManager>.Instance.GetBool(lbStr);
        bool shouldNotifyCha = !DataContainerBase<VNDataManager>.Instance.GetBool(lbCha);

        bool shouldNotifyAll = !DataContainerBase<VNDataManager>.Instance.GetBool(lbAll);

        PlayerDataContainer player = DataContainerBase<PlayerDataContainer>.Instance;

        LocalizationService localizeService = LocalizationService.Instance;


        Fungus.Character character = BELRENEXCommandConverter.GetCharacter("", true);

        // The combined notice needs all three stats at 7 or more. It is pushed first, so it
        // displays after the per-stat notices.
        if (player.StrValue >= 7 && player.IntValue >= 7 && player.ChaValue >= 7 && shouldNotifyAll)
        {
            AchievementService.Instance.UnlockAchievement(90);
            string all = LocalizationService.Instance.GetLocalizedText("unlockLBLoot");

            EndSceneNotif endSceneNotif = new EndSceneNotif(character,
                "", all,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            DataContainerBase<VNDataManager>.Instance.SetData(lbAll, 1);
            notifStack.Push(endSceneNotif);
        }

        if (player.StrValue >= 7 && shouldNotifyStr)
        {
            AchievementService.Instance.UnlockAchievement(91);
            string str = LocalizationService.Instance.GetLocalizedText("unlockLBTaunt");

            EndSceneNotif endSceneNotif = new EndSceneNotif(character,
                "", str,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            DataContainerBase<VNDataManager>.Instance.SetData(lbStr, 1);
            notifStack.Push(endSceneNotif);
        }

        if (player.IntValue >= 7 && shouldNotifyInt)
        {
            AchievementService.Instance.UnlockAchievement(88);
            string intText = LocalizationService.Instance.GetLocalizedText("unlockLBHeal");

            EndSceneNotif endSceneNotif = new EndSceneNotif(character,
                "", intText,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            DataContainerBase<VNDataManager>.Instance.SetData(lbInt, 1);
            notifStack.Push(endSceneNotif);
        }

        if (player.ChaValue >= 7 && shouldNotifyCha)
        {
            AchievementService.Instance.UnlockAchievement(89);
            string cha = LocalizationService.Instance.GetLocalizedText("unlockLBCheer");

            EndSceneNotif endSceneNotif = new EndSceneNotif(character,
                "", cha,
                new UnityEngine.Events.UnityAction(PopNotifStack));

            DataContainerBase<VNDataManager>.Instance.SetData(lbCha, 1);
            notifStack.Push(endSceneNotif);
        }

        // These thresholds only unlock achievements and push no notification.
        if(player.StrValue >= 10)
        {
            AchievementService.Instance.UnlockAchievement(85);
        }

        if (player.IntValue >= 10)
        {
            AchievementService.Instance.UnlockAchievement(84);
        }

        if (player.ChaValue >= 10)
        {
            AchievementService.Instance.UnlockAchievement(86);
        }

    }
}
