/*
 * Summons mobs into empty or dead slots on the source's side once the ABILITY animation reaches
 * its effect frame. MobIDs parses m_Attribute into a mode and a list of mob IDs, and SpawnMobs
 * reads them, so MobIDs must have run before the effect frame. SpawnMobs runs as a coroutine on
 * CampaignController, spawns one mob at a time and waits for each load. It then fades all new mobs
 * in over 2 seconds before ending the action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SummonAction : CampaignAction
{
    /// <summary>
    /// In mode 0, slot i gets mobIDs[i]; in mode 1, every free slot gets mobIDs[0]. Set by MobIDs.
    /// </summary>
    private int mode;
    /// <summary>
    /// Cached parse of m_Attribute; null until MobIDs first runs.
    /// </summary>
    private int[] mobIDs;
    
    public SummonAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute) : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute) {}

    public override void Do()
    {
        base.Do();
        PrintActionString();
        
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ABILITY);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
    }

    void OnEffectHandler()
    {
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectHandler);
        // The coroutine is started on CampaignController, so it runs on that object.
        CampaignController.Instance.StartCoroutine(SpawnMobs());
    }

    IEnumerator SpawnMobs()
    {
       
        List<FieldPosition> positions = CampaignController.Instance.GetSidePositions(m_Source.BattleSide);
        List<CampaignCharacterController> mobs = new List<CampaignCharacterController>();
        
        if(mode==0)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                // A slot is free when it has no character or its character is dead.
                if (positions[i].AssignedCharacterController == null || !positions[i].AssignedCharacterController.IsAlive)
                {
                    // In mode 0, slots past the end of mobIDs stay empty.
                    if (i < mobIDs.Length)
                    {
                        LoadingMobTask task = CampaignController.Instance.mobSpawner.SpawnAtSlot(positions[i], m_Source.BattleSide, i, mobIDs[i]);
                    
                        // Waits frame by frame for each load, so slots are filled one after
                        // another in order.
                        while (!task.isDone)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                        mobs.Add(task.campaignCharacterController);
                        // Each new mob is kept in mobs for the fade and is assigned to its slot
                        // before InitializeMob runs.
                        positions[i].AssignedCharacterController = task.campaignCharacterController;  
                        CampaignController.Instance.InitializeMob(task.campaignCharacterController);
                    }
                }
            }
        }
        else if(mode==1)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                if (positions[i].AssignedCharacterController == null || !positions[i].AssignedCharacterController.IsAlive)
                {
                    LoadingMobTask task = CampaignController.Instance.mobSpawner.SpawnAtSlot(positions[i], m_Source.BattleSide, i, mobIDs[0]);
                
                    while (!task.isDone)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    mobs.Add(task.campaignCharacterController);
                    positions[i].AssignedCharacterController = task.campaignCharacterController;  
                    CampaignController.Instance.InitializeMob(task.campaignCharacterController);
                }
            }
        }

        // test color to set alpha to 0
        foreach (CampaignCharacterController l in mobs)
        {
            // New mobs start fully transparent and shifted 25 units left, with a summon particle
            // and sound for each.
            Color oldColor = l.characterSpriteController.characterSpriteRenderer.color;
            l.characterSpriteController.characterSpriteRenderer.color = new Color(oldColor.r, oldColor.g, oldColor.b, 0);
            l.transform.position += new UnityEngine.Vector3(-25f,0,0);
            l.characterSpriteController.SpawnParticle("fxSummon", -1, false);
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_QTE_powerup");
        }
        
        float fadeTimer = 0;
        // Alpha rises as fadeTimer / 2, so 1 second in gives 0.5.
        while (fadeTimer < 2)
        {
            fadeTimer += Time.deltaTime;
            foreach (CampaignCharacterController l in mobs)
            {
                Color oldColor = l.characterSpriteController.characterSpriteRenderer.color;
                l.characterSpriteController.characterSpriteRenderer.color = new Color(oldColor.r, oldColor.g, oldColor.b, fadeTimer /2);
            }
            yield return null;
        }
       
        // End runs only after the fade loop, about 2 seconds after the last mob loads.
        End();
    }

    public int[] MobIDs()
    {
        Debug.Log(m_Attribute);
        // Parsed only once; later calls return the cached array. The format is mode/id,id,..., so
        // "1/5,7" gives mode 1 and IDs {5, 7}.
        if (mobIDs == null)
        {
            string[] mainSplit = m_Attribute.Split('/');
            Debug.Log(mainSplit.Length);
            // A mode that fails to parse becomes 0.
            Int32.TryParse(mainSplit[0], out mode);
            string[] split = mainSplit[1].Split(',');
            Debug.Log(split.Length);
            mobIDs = new int[split.Length];
            
            for (int i = 0; i < split.Length; i++)
            {
                int n = -1;
                Int32.TryParse(split[i], out n);
                // TryParse writes 0 on failure, so bad entries become 0; an entry of -1 is skipped
                // and also stays 0.
                if (n != -1)
                {
                    mobIDs[i] = n;
                }
            }
        }
        
        return mobIDs;
    }

    public override bool IsReady(bool isLimitBreak = false)
    {
        return base.IsReady(isLimitBreak);
    }
}
