/*
 * Loads the game's item definitions at startup by deserializing the "ItemData" XML text asset from
 * the text-files bundle, and exposes them through a static Instance. Only the first instance to
 * run Start loads the data; later ones return early. GetItemData returns null until loading has
 * happened.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class ItemDataLoader : MonoBehaviour
{

    public static ItemDataLoader Instance;
    private ItemData itemData;

    // Use this for initialization
    void Start()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = this;
        InitializeItemData();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitializeItemData()
    {
        // XmlSerializer maps the XML elements onto the ItemData type, so the asset's structure
        // must match that type.
        XmlSerializer deserializer = new XmlSerializer(typeof(ItemData));
        TextAsset text = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "ItemData");
        Debug.Log(text != null);
        var textReader = new StringReader(text.text);
        Debug.Log("Test1");
        itemData = (ItemData)deserializer.Deserialize(textReader);
        Debug.Log("ItemData Loaded");
    }

    public ItemData GetItemData()
    {
        return itemData;
    }
}
