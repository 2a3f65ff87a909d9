using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>Popup/CampaignMapCanvas, which the outskirts' campaign button opens: CampaignMap on its canvas, the map
    /// (its canvas group slides it in), the fifteen stage nodes (each a button on its image with its number's text,
    /// hidden), the home button, the holder of Hugh (a split character) and the mask that blocks the map while he talks,
    /// the input manager (Esc goes home). The code wires the nodes and the home button; the town's say dialogue talks.</summary>
    private static GameObject CampaignMapPopup()
    {
        GameObject prefab = Host.Prefab("CampaignMapCanvas");
        prefab.AddComponent<Canvas>();
        var map = prefab.AddComponent<CampaignMap>();
        GameObject mapObject = Child(prefab, "Map");
        Set(map, "m_Map", mapObject);
        Set(map, "m_CanpaignMapCanvasGroup", mapObject.AddComponent<CanvasGroup>());
        Nodes(map, mapObject);
        Set(map, "m_HomeButton", Child(mapObject, "Home").AddComponent<Button>());
        Set(map, "m_BlockingMaskImage", Child(prefab, "BlockingMask").AddComponent<Image>());
        Set(map, "m_SplitCharacterHolder", Child(prefab, "CharacterHolder").transform);
        Set(map, "m_InputManager", Child(prefab, "InputManager").AddComponent<InputManager>());
        Set(map, "characterObject", Hugh());
        return prefab;
    }

    /// <summary>The fifteen stage nodes: each a button on its image, with its number's text (hidden).</summary>
    private static void Nodes(CampaignMap map, GameObject mapObject)
    {
        var nodes = new List<Button>();
        for (int i = 1; i <= 15; i++)
        {
            GameObject node = Child(mapObject, "Node" + i);
            var button = node.AddComponent<Button>();
            button.targetGraphic = node.AddComponent<Image>();
            Child(node, "Number").AddComponent<Text>().gameObject.SetActive(false);
            nodes.Add(button);
        }
        Set(map, "m_NodeButtons", nodes);
    }

    /// <summary>Hugh as a split character: his expressions' config and his body.</summary>
    private static GameObject Hugh()
    {
        GameObject prefab = Host.Prefab("Hugh");
        prefab.AddComponent<CanvasGroup>();
        var hugh = prefab.AddComponent<SplitCharacter>();
        hugh.NameText = "Hugh";
        hugh.CharacterPartRoot = "hugh";
        hugh.configFile = Resources.Load<TextAsset>("SceneData/HughExpressions");
        GameObject bodyRoot = Child(prefab, "BodyRoot");
        Set(hugh, "bodyObject", bodyRoot);
        var body = Child(bodyRoot, "Body").AddComponent<CharacterPart>();
        body.name = "Body";
        body.partHolder = body.gameObject.AddComponent<Image>();
        body.partSprites = new[] { new PartSprite("Hugh_Body") };
        hugh.characterParts.Add(body);
        return prefab;
    }

    /// <summary>campaignMapTestScene: the services, the data containers and the campaign map in its debug mode, which
    /// loads the campaign data itself, with the map and its nodes (every stage's open), its canvas group, blocking
    /// mask, home button, colour preview and the toggle of the battle's debug background.</summary>
    private static void CampaignMapTest()
    {
        Services();
        if (LEDataContainerManager.Instance == null) DataContainers();
        GameObject canvas = Inactive("CampaignMapCanvas");
        canvas.AddComponent<Canvas>();
        var map = canvas.AddComponent<CampaignMap>();
        map.debugMode = true;
        map.previewImage = Child(canvas, "Preview").AddComponent<Image>();
        GameObject mapObject = Child(canvas, "Map");
        Set(map, "m_Map", mapObject);
        Set(map, "m_CanpaignMapCanvasGroup", mapObject.AddComponent<CanvasGroup>());
        Set(map, "m_BlockingMaskImage", Child(canvas, "BlockingMask").AddComponent<Image>());
        Set(map, "m_HomeButton", Child(canvas, "Home").AddComponent<Button>());
        Nodes(map, mapObject);
        map.colorBGToggle = Child(canvas, "ColorBG").AddComponent<Toggle>();
        canvas.SetActive(true);
    }
}
