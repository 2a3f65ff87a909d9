/*
 * Performing this activity ends the day through the TownController singleton.
 */
using UnityEngine;
using ObriTro;

public class RestActivity : TownActivityBase
{
    public override void Do()
    {
        BELRENEXSingletonBase<TownController>.Instance.EndDay();
    }
}
