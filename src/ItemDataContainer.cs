using System.Collections.Generic;
using UnityEngine;

public class ItemDataContainer : DataContainerBase<ItemDataContainer>, IDataContainer
{
    public ItemData d;

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;
    }

    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        d = ObriTro.GameLoader.Instance.ItemData;
    }


    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
    }

    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        return base.ToDict();
    }


    void Update()
    {
        if (d == null)
        {
            d = ObriTro.GameLoader.Instance.ItemData;
        }
    }
}
