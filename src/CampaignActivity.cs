/*
 * Destroys its own component on Awake; its Do does nothing.
 */
using UnityEngine;

public class CampaignActivity : TownActivityBase
{
    private void Awake()
    {
        DestroyImmediate(this);        
    }

    public override void Do()
    {
    }
}
