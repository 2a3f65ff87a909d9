using UnityEngine;
using ObriTro;
using ObriTro.AndroidNative;

public class RestActivity : TownActivityBase
{
    public override void Do()
    {
        BELRENEXSingletonBase<TownController>.Instance.EndDay();
    }
}
