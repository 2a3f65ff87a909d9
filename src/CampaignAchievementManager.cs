/*
 * Maps campaign events to achievement unlocks, identified by ID strings. Several checks apply only
 * on NORMAL difficulty. The loss and kill totals are kept in the game player's data and go up by
 * one on each call. Every path ends in `UnlockAchievement`, which forwards to the achievement
 * service or logs an error if there is none. The class keeps no state of its own.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class CampaignAchievementManager
{
    public void UnlockAchievementFirstCampaignAttempt()
    {
        UnlockAchievement("77");
    }

    public void UnlockAchievementFirstCampaignLose()
    {
        UnlockAchievement("78");
    }

    /// <summary>
    /// Only stages 4, 9, 14 and 15 unlock anything, and only on NORMAL difficulty. Any other stage
    /// number does nothing.
    /// </summary>
    public void UnlockAchievementStageClear(int stage)
    {
        if (DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty == DIFFICULTIES.NORMAL)
        {
            switch (stage)
            {
                case 4:
                    UnlockAchievement("79");
                    break;
                case 9:
                    UnlockAchievement("80");
                    break;
                case 14:
                    UnlockAchievement("81");
                    break;
                case 15:
                    UnlockAchievement("82");
                    break;
            }
        }
    }

    /// <summary>
    /// The skill indexes 0 to 3 map to IDs that are not in ascending order. Any other index is
    /// ignored.
    /// </summary>
    public void UnlockAchievementUseLimitBreak(int skill)
    {
        switch (skill)
        {
            case 0:
                UnlockAchievement("91");
                break;
            case 1:
                UnlockAchievement("90");
                break;
            case 2:
                UnlockAchievement("88");
                break;
            case 3:
                UnlockAchievement("89");
                break;
        }
    }

    public void UnlockAchievementBarrierBreak()
    {
        UnlockAchievement("92");
    }

    /// <summary>
    /// Heal and HP full
    /// </summary>
    /// <param name="heal"> Amount of heal for a turn</param>
    /// <param name="fullHP">Atleast one heal is completely full</param>
    public void TryUnlockAchievementHealTurn(int heal, bool fullHP)
    {
        if (DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty == DIFFICULTIES.NORMAL)
        {
            if (heal >= 60)
            {
                UnlockAchievement("94");
            }
        }

        if (fullHP)
        {
            UnlockAchievement("100");
        }
    }

    /// <summary>
    /// An amount of 10000 or more unlocks only on NORMAL. Exactly 0 without a barrier unlocks on
    /// any difficulty. Amounts from 1 to 9999 unlock nothing.
    /// </summary>
    public void TryUnlockAchievementLootTurn(int amount, bool hasBarrier = false)
    {
        if (amount >= 10000)
        {
            if (DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty == DIFFICULTIES.NORMAL)
            {
                UnlockAchievement("95");
            }
        }
        else if (amount == 0 && !hasBarrier)
        {
            UnlockAchievement("99");
        }
    }
    
    public void TryUnlockAchievementDamageTurn(int damage)
    {
        if (DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty == DIFFICULTIES.NORMAL)
        {
            if (damage >= 200)
            {
                Debug.Log("Achievement unlock 96");
                UnlockAchievement("96");
            }
        }
    }

    /// <summary>
    /// Reads the stored total (0 if none), adds one, writes it back, and unlocks once the total
    /// reaches 10. For example, a stored 9 becomes 10 and unlocks. The cast expects the stored
    /// value to be a boxed int. With no game player, nothing is counted.
    /// </summary>
    public void UnlockAchievementAccumulatedLoses()
    {
        int amount = 0;
        if (GameUtility.GetGamePlayer() != null)
        {
            object value = GameUtility.GetGamePlayer().GetData("campaignTotalLoses");
            if (value != null)
            {
                amount = (int)value;
            }

            amount++;
            GameUtility.GetGamePlayer().SetData("campaignTotalLoses", amount);
            if (amount >= 10)
            {
                UnlockAchievement("97");
            }
        }
    }

    /// <summary>
    /// Uses the same read-increment-store pattern as the loss counter, with its own key and a
    /// threshold of 69.
    /// </summary>
    public void UnlockAchievement69Kills()
    {
        int amount = 0;
        if (GameUtility.GetGamePlayer() != null)
        {
            object value = GameUtility.GetGamePlayer().GetData("campaignTotalKills");
            if (value != null)
            {
                amount = (int)value;
            }

            amount++;
            GameUtility.GetGamePlayer().SetData("campaignTotalKills", amount);
            if (amount >= 69)
            {
                UnlockAchievement("98");
            }
        }
    }

    /// <summary>
    /// Unlocks only when exactly one enemy is present. Zero or several enemies unlock nothing.
    /// </summary>
    public void UnlockAchievementCheeredOnOneEnemy(int enemies)
    {
        if (enemies == 1)
        {
            UnlockAchievement("101");
        }
    }

    /// <summary>
    /// Unlocks only for mob IDs 21 and 22.
    /// </summary>
    public void UnlockAchievementMeetVaretear(int mobid)
    {
        if (mobid == 21 || mobid == 22)
        {
            UnlockAchievement("87");
        }
    }

    public void UnlockAchievement(string id)
    {
        if (BELRENEXSingletonBase<AchievementService>.Instance != null)
        {
            BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(id);
        }
        else
        {
            Debug.LogError("No achievement service found");
        }
    }
}
